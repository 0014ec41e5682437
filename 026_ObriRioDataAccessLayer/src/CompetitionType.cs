/*
 * Names for the stored Competition.CompetitionType and CompetitionSubType values that callers test.
 * CompetitionType is 1 for a single-day and 2 for a multi-day individual event, 3 for relay or
 * group orienteering; subtype 1 marks group orienteering (see NewRaceForm in the pre-race client).
 */
namespace ObriRio.DataAccessLayer
{
    public enum CompetitionType
    {
        Relay = 3
    }

    public enum CompetitionSubType
    {
        GroupEvent = 1
    }
}
