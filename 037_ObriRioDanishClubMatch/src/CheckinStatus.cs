// Written for this part: the check-in statuses MatchHandler.CalculatePoints selects runners by; no file declared them.
using ObriRio.DataAccessLayer;

namespace ObriRio.DanishClubMatch
{
    /// <summary>
    /// PERSON_DAY.CHECKINGSTATUS values counted in a club match. OK is Person.CHECKING_STATUS_OK.
    /// The project stores no checking status for a late runner (statuses are 0 to 5, lateness is
    /// kept apart in LATEREGISTERED), so Late takes a value no row holds and only OK runners count.
    /// </summary>
    internal enum CheckinStatus
    {
        OK = Person.CHECKING_STATUS_OK,
        Late = -1
    }
}
