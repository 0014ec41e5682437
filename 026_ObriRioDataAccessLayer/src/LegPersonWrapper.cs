using System;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// A LEG_PERSON row being moved to another person, with the course that person gets on the
    /// current day (used by CompetitionDatabase.DoRepairClientModifyLegs).
    /// </summary>
    public class LegPersonWrapper : LegPerson
    {
        public int NewCourseId { get; set; }

        public LegPersonWrapper(LegPerson legPerson, int newCourseId) : base(legPerson)
        {
            NewCourseId = newCourseId;
        }
    }
}
