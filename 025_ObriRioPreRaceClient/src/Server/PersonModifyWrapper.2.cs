/*
 * Bundles a change to one person: one constructor fills card, number, license, name, club and
 * start time, another fills a category move, and the third wraps a whole Person. Each constructor
 * sets only its own group of fields, so all others keep their defaults of zero, false or null,
 * except oldCatId, which stays -1 unless the category-move constructor sets it.
 */
using System;
using ObriRio.DataAccessLayer;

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

        public PersonModifyWrapper(int personId, int oldCatId, int oldSubCatId, int newCatId, int newSubCatId, int newCourseId, bool noModify)
        {
            this.personId = personId;
            this.oldCatId = oldCatId;
            this.oldSubCatId = oldSubCatId;
            this.newCatId = newCatId;
            this.newSubCatId = newSubCatId;
            this.newCourseId = newCourseId;
            // The noModify argument is stored in categoryChange exactly as passed, without
            // inversion.
            this.categoryChange = noModify;
        }

        public PersonModifyWrapper(Person p)
        {
            this.person = p;
        }
    }
}
