using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This object can be passed from the server to the client. It tells
    /// information about persons that dont have result to show
    /// etc.
    /// </summary>
    [Serializable]
    public class OpenPerson
    {
        // person
        private Person person;

        // the time that would be the final result for this person
        // if the person would finnish here
        private int time;

        public Person Person { get { return this.person; } }

        /// <summary>
        /// The time that this person would have if
        /// he/she would finnish on this time
        /// </summary>
        public int TimeWouldBe { get {return this.time;} }

        /// <summary>
        /// Create an object
        /// </summary>
        /// <param name="p"></param>
        /// <param name="time"></param>
        public OpenPerson(Person p, int time) {
            this.person = new Person(p);
            this.time = time;
        }

        #region objectOverrides

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Not comparable
            if (System.DBNull.Value.Equals(obj) || !(obj is OpenPerson))
            {
                return false;
            }

            Person p = ((OpenPerson)obj).Person;

            // Make actual comparison
            return this.person.Equals(p);
        }

        public static bool operator ==(OpenPerson person1, OpenPerson person2)
        {
            // Same object or both null
            if ((object)person1 == null && (object)person2 != null)
            {
                return false;
            }

            if ((object)person1 != null && (object)person2 == null)
            {
                return false;
            }

            if ((object)person1 == null && (object)person2 == null)
            {
                return true;
            }

            // Make actual comparison
            return person1.Equals(person2);
        }

        public static bool operator !=(OpenPerson person1, OpenPerson person2)
        {

            if ((object)person1 == null && (object)person2 != null)
            {
                return true;
            }

            if ((object)person1 != null && (object)person2 == null)
            {
                return true;
            }

            if ((object)person1 == null && (object)person2 == null)
            {
                return false;
            }

            // Make actual comparison
            return !person1.Equals(person2);
        }

        #endregion
    }
}
