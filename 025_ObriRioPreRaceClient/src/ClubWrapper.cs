/*
 * Holds a club name and a person name for display: ToString returns just the club, or the club, a
 * space and the person when ShowName is set. ShowName starts false.
 */
using ObriRio.DrameTra;

namespace ObriRio.PreRaceClient
{
    class ClubWrapper
    {
        public string Club
        {
            get { return _clubName; }
            set { _clubName = value; }
        }

        public bool ShowName
        {
            get { return _showName; }
            set { _showName = value; }
        }

        private string _personName = "";
        private string _clubName = "";
        private bool _showName;

        public ClubWrapper(string clubName, string personName)
        {
            _personName = personName;
            _clubName = clubName;
        }

        public override string ToString()
        {
            // With club "OK" and person "Ann", this gives "OK Ann" when ShowName is true and "OK"
            // otherwise.
            if (_showName)
            {
                return _clubName + " " + _personName;
            }
            else
            {
                return _clubName;
            }
        }
    }
}
