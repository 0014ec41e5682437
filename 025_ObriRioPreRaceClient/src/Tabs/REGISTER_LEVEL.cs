/*
 * Named user rights levels compared against UserRightsLevel; LEVEL_2_SERVICE (2) is the level
 * from which the live service status is shown (the older CompetitionTab compared with 2).
 */
namespace ObriRio.PreRaceClient.Tabs
{
    public static class REGISTER_LEVEL
    {
        public const int LEVEL_2_SERVICE = 2;
    }
}
