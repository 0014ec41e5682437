/*
 * Settings holding one option: whether existing courses are overridden.
 */
namespace ObriRio.PreRaceClient.Engines
{
    public class IofReaderSettings
    {
        public bool OverrideExistingCourses { get; set; }
    }
}
