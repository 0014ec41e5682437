/*
 * Result-checking states are stored as int. Only NOT_SET is given a value, 0, so the other members
 * number 1 to 5 in declaration order, and inserting a member renumbers every member after it.
 */
namespace ObriRioLive.API.Common
{
    public enum CheckingStatuses : int
    {
        NOT_SET = 0,
        OK,
        DISQ,
        DNF,
        DISQ_PROPOSAL,
        NOT_STARTED
    }
}
