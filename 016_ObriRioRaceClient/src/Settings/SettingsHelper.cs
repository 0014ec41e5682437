/*
 * Resets a settings store when its stored version is missing or too old, carrying over only a few
 * values. It reads the application name, IP address, port and visible tabs, then deletes the file
 * at settingsFilePath. It then writes those values, with a new version stamp, into a settings
 * object from CreateRaceClientSettings.
 */
using System.IO;

using ObriRio.SettingsHandler;

namespace ObriRio.RaceClient.Settings;

public static class SettingsHelper
{
    public static void ResetSettingIfRequired(ObriRio.SettingsHandler.Settings setting, string settingsFilePath, string profileName = "")
    {
        var settingsVersion = setting.GetSection("version")
            .GetEntryValue("version", "NOT_SET");
        if (SettingsVersions.RequireSettingsReset(settingsVersion))
        {
            var general = setting.GetSection("general");
            // Falls back to the profile name when no appName entry exists, so a profile without a
            // stored name keeps its profile name after the reset.
            var appName = general.GetEntryValue("appName", profileName);
            var ip = general.GetEntryValue("ip_address", "127.0.0.1");
            var port = general.GetEntryValue("port", "24242");

            var visibleTabs = setting.GetSection("tabs").GetEntryValue("visibleTabs", string.Empty);

            setting = null;
            try
            {
                File.Delete(settingsFilePath);
            }
            catch
            {
            }

            setting = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
            setting.GetSection("version").SetEntryValue("version", "4.9.2.2025");

            var general1 = setting.GetSection("general");
            general1.SetEntryValue("appName", appName);
            general1.SetEntryValue("ip_address", ip);
            general1.SetEntryValue("port", port);

            setting.GetSection("tabs").SetEntryValue("visibleTabs", visibleTabs);
        }
    }
}
