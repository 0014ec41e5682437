/*
 * Names for the checking-status values (Person.CheckingStatus) that the announcer's updaters test.
 * The values are Person's CHECKING_STATUS_* constants: a finish with OK or Finished (a
 * disqualification proposal still carries a time) gets a time and a position, and a result still
 * without timing (not set) or checked as not started is not announced.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.AnnouncerClient
{
    public enum PersonRaceStatus
    {
        NoTiming = Person.CHECKING_STATUS_NOT_SET,
        OK = Person.CHECKING_STATUS_OK,
        Finished = Person.CHECKING_STATUS_DISQ_PROPOSAL,
        CheckedNoTime = Person.CHECKING_STATUS_NOT_STARTED
    }
}
