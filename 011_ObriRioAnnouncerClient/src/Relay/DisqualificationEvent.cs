/*
 * Checking-status names used by the relay events tab, with the values of Person's
 * CHECKING_STATUS_* constants. PENDING is a result not checked yet and NOT_EXECUTED a leg that was
 * not run; such events are neither shown nor saved.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.AnnouncerClient.Relay
{
    public static class DisqualificationEvent
    {
        public enum Status
        {
            PENDING = Person.CHECKING_STATUS_NOT_SET,
            ACCEPTED = Person.CHECKING_STATUS_OK,
            DISQUALIFIED = Person.CHECKING_STATUS_DISQ,
            DNF = Person.CHECKING_STATUS_DNF,
            DISQUALIFICATION_PROPOSED = Person.CHECKING_STATUS_DISQ_PROPOSAL,
            NOT_EXECUTED = Person.CHECKING_STATUS_NOT_STARTED
        }
    }
}
