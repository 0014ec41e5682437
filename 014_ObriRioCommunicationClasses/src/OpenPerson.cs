/*
 * Serializable pairing of a Person with the time the person would have. Equality compares only the
 * wrapped persons and ignores the time. The == and != operators handle null on either side before
 * delegating to Equals.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class OpenPerson
    {
        private Person person;
        private int time;

        public Person Person
        {
            get { return person; }
        }


        public int TimeWouldBe
        {
            get { return time; }
        }


        public OpenPerson(Person p, int time)
        {
            // Wraps a new Person built from p rather than p itself, so the wrapped object is a
            // distinct instance.
            person = new Person(p);
            this.time = time;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // DBNull.Value is rejected first. Any other argument must be a non-null OpenPerson,
            // because it is cast and its Person is read.
            if (Object.Equals(System.DBNull.Value, obj))
                return false;

            return this.person.Equals(((OpenPerson)obj).Person);
        }

        public static bool operator ==(OpenPerson person1, OpenPerson person2)
        {
            // Casting to object compares references, so these null checks do not call back into
            // this overloaded operator.
            if ((object)person1 == null && (object)person2 != null)
                return false;

            if ((object)person1 != null && (object)person2 == null)
                return false;

            if ((object)person1 == null && (object)person2 == null)
                return true;

            return person1.Equals(person2);
        }

        public static bool operator !=(OpenPerson person1, OpenPerson person2)
        {
            if ((object)person1 == null && (object)person2 != null)
                return true;

            if ((object)person1 != null && (object)person2 == null)
                return true;

            if ((object)person1 == null && (object)person2 == null)
                return false;

            return !person1.Equals(person2);
        }

    }
}
