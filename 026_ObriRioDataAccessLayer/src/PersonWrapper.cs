namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Wraps one person including his results, used in split check result manipulation
    /// </summary>
    public class PersonWrapper
    {
        /// <summary>
        /// Both the array and the Person are held as given, so changes made through the wrapper
        /// affect the caller's objects.
        /// </summary>
        private Results[] results;
        private Person person;

        public Results[] Results
        {
            get
            {
                return results;
            }
        }

        public Person Person
        {
            get
            {
                return person;
            }
        }

        /// <summary>
        /// The arrays and the person are stored by reference, not copied.
        /// </summary>
        public PersonWrapper(Person p, Results[] results)
        {
            this.person = p;
            this.results = results;
        }
    }
}
