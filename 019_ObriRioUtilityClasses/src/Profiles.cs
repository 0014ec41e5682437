/*
 * The profile chosen at race client startup, kept for the whole program run.
 * Missing from the shipped sources; written from its callers in the race client.
 */
namespace ObriRio.UtilityClasses.Profiles
{
    public static class Profiles
    {
        public static Profile RaceClientProfile { get; set; }
    }
}
