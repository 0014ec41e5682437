/*
 * Decides whether stored settings need a reset: yes for the NOT_SET marker, or when
 * Utilities.IsOlderVersion ranks the version below 4.4.0.2017.
 */
using ObriRio.UtilityClasses;

namespace ObriRio.RaceClient.Settings;

public static class SettingsVersions
{
    public static bool RequireSettingsReset(string settingsVersion)
    {
        if (settingsVersion == "NOT_SET")
        {
            return true;
        }

        if (Utilities.IsOlderVersion(settingsVersion, "4.4.0.2017"))
        {
            return true;
        }

        return false;
    }
}
