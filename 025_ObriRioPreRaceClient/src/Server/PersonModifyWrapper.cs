/*
 * Carries one person change in one of three forms, each made by its own constructor: a card and
 * details edit, a category move, or a whole new Person. UpdateLocalDb tells them apart by checking
 * person first, then categoryChange. Fields that the chosen constructor does not set keep their
 * defaults (0, null or false), except oldCatId, which starts at -1.
 */
using ObriRio.DataAccessLayer;
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class PersonModifyWrapper
    {
        public int oldSubCatId;
        public int newCatId;
        public int newSubCatId;
        public Person person;
        public int personId;
        public int card;
        public int newCard;
        public int newCompNo;
        public int newLicense;
        public bool loanCard;
        public int outside;
        public string newName;
        public string newClub;
        /// <summary>
        /// A negative value becomes no start time through LocalDbUpdater.GetStartTime.
        /// </summary>
        public int startTimeInSeconds;
        public int newCourseId;
        public bool categoryChange;
        public int oldCatId = -1;
        public PersonModifyWrapper(int personId, int card, int newCard, bool loanCard, int outside, int newCompNo, int newLicense, string newName, string newClub, int startTimeInSeconds)
        {
            this.personId = personId;
            this.card = card;
            this.newCard = newCard;
            this.loanCard = loanCard;
            this.outside = outside;
            this.newCompNo = newCompNo;
            this.newLicense = newLicense;
            this.newName = newName;
            this.newClub = newClub;
            this.startTimeInSeconds = startTimeInSeconds;
        }
        /// <summary>
        /// noModify is stored as categoryChange. Passing false sends the wrapper down the card edit
        /// path, with card and newCard both 0.
        /// </summary>
        public PersonModifyWrapper(int personId, int oldCatId,int oldSubCatId, int newCatId, int newSubCatId, int newCourseId, bool noModify)
        {
            this.personId = personId;
            this.oldCatId = oldCatId;
            this.oldSubCatId = oldSubCatId;
            this.newCatId = newCatId;
            this.newSubCatId = newSubCatId;
            this.newCourseId = newCourseId;
            this.categoryChange = noModify;
        }
        public PersonModifyWrapper(Person p)
        {
            this.person = p;
        }
    }
}
