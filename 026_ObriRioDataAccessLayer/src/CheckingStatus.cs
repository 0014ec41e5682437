/*
 * The checking status values of a competitor (PERSON_DATA.CHECKINGSTATUS) under the names that
 * result lists and printers use; the values are Person's CHECKING_STATUS_ constants.
 */
namespace ObriRio.DataAccessLayer
{
    public static class CheckingStatus
    {
        public const int Open = Person.CHECKING_STATUS_NOT_SET,
            OK = Person.CHECKING_STATUS_OK,
            Disqualified = Person.CHECKING_STATUS_DISQ,
            NoFinish = Person.CHECKING_STATUS_DNF,
            DisqProposal = Person.CHECKING_STATUS_DISQ_PROPOSAL,
            NoStart = Person.CHECKING_STATUS_NOT_STARTED;
    }
}
