/*
 * Stores profiles as pairs of XML files in a Profiles folder under the startup path. One file
 * holds the settings under a random name, and a profile_ file holds the serialized Profile that
 * points to it. The default profile is not stored there: GetProfiles yields it first, pointing at
 * RaceClient.exe.xml beside the executable, followed by each profile_ file that deserializes.
 * Delete and rename find the stored profile by its name, not its path, and refuse the default
 * profile. ResetProfilesIfVersionUpdated runs the settings version check over each profile it is
 * given.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using ObriRio.RaceClient.Settings;
using ObriRio.UtilityClasses;
using ObriRio.UtilityClasses.Profiles;

namespace ObriRio.RaceClient.Profiles;

public class ProfilesService : IProfilesService
{
    private readonly ILanguageProvider _language;

    public ProfilesService(ILanguageProvider language)
    {
        _language = language;
    }

    public Profile CreateProfile(string profileName)
    {
        var profilesDirectory = CreateProfilesDirectoryIfNotExists();
        // The same random name is used for both files, for example X.xml for the settings and
        // profile_X.xml for the profile record; the profile name is not checked for duplicates.
        var profileFileName = Path.GetRandomFileName();
        var profile = new Profile
        {
            IsDefaultProfile = false,
            ProfileFilePath = profilesDirectory + profileFileName + ".xml",
            ProfileName = profileName,
        };

        // Create a profile file that contains the active profile name.
        // The settings file will saved in the profile file path
        var settings = new ObriRio.SettingsHandler.Settings(false, profile.ProfileFilePath);
        settings.GetSection("version").SetEntryValue("version", "4.9.2.2025");
        var general = settings.GetSection("general");
        general.SetEntryValue("appName", profileName);
        // The profile_ prefix is what GetProfiles, DeleteProfile and RenameProfile search for, so
        // a profile saved without it is never listed.
        profile.Serialize(profilesDirectory + "profile_" + profileFileName + ".xml");
        return profile;
    }

    public bool DeleteProfile(Profile profileToBeDeleted)
    {
        // Check if default
        if (profileToBeDeleted.IsDefaultProfile)
        {
            return false;
        }

        var profilesDirectory = CreateProfilesDirectoryIfNotExists();

        var allProfileFiles = Directory.GetFiles(profilesDirectory, "profile_*.xml");

        foreach (var profileFile in allProfileFiles)
        {
            // Deserialize all available profiles
            var profile = Profile.Deserialize(profileFile);
            // Matching is by name, so if two profiles share a name, the first match that
            // Directory.GetFiles lists is the one deleted.
            if (profile != null && profile.ProfileName == profileToBeDeleted.ProfileName)
            {
                try
                {
                    // Remove from file system including settings file 
                    File.Delete(profile.ProfileFilePath);
                    File.Delete(profileFile);
                    return true;
                }
                catch
                {
                    // An I/O or permission error leaves the files in place and reports failure.
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The default profile is yielded before the directory is touched, so the folder is created and
    /// read only when enumeration continues past it; each enumeration rereads the disk.
    /// </summary>
    public IEnumerable<Profile> GetProfiles()
    {
        // Add default profile
        yield return new Profile
        {
            IsDefaultProfile = true,
            ProfileFilePath = Application.StartupPath + "\\RaceClient.exe.xml",
            ProfileName = _language.GetString("DEFAULT_PROFILE_NAME.Text"),
        };

        var profilesDirectory = CreateProfilesDirectoryIfNotExists();

        var allProfileFiles = Directory.GetFiles(profilesDirectory, "profile_*.xml");

        foreach (var profileFile in allProfileFiles)
        {
            var profile = Profile.Deserialize(profileFile);
            // Files that do not deserialize are skipped rather than failing the whole list.
            if (profile != null)
            {
                yield return profile;
            }
        }
    }

    public bool RenameProfile(Profile profileToBeRenamed, string newName)
    {
        // Check if default
        if (profileToBeRenamed.IsDefaultProfile)
        {
            return false;
        }

        var profilesDirectory = CreateProfilesDirectoryIfNotExists();

        var allProfileFiles = Directory.GetFiles(profilesDirectory, "profile_*.xml");

        foreach (var profileFile in allProfileFiles)
        {
            // Deserialize all available profiles
            var profile = Profile.Deserialize(profileFile);
            // Same name-based lookup as DeleteProfile; only the profile record is rewritten, and
            // the settings file and its path stay unchanged.
            if (profile != null && profile.ProfileName == profileToBeRenamed.ProfileName)
            {
                try
                {
                    profile.ProfileName = newName;
                    profile.Serialize(profileFile);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        return false;
    }

    public void ResetProfilesIfVersionUpdated(IList<Profile> profiles)
    {
        foreach (var profile in profiles)
        {
            // Each profile's settings are loaded from its own path, so the default profile is
            // checked too when it is in the list.
            var settings = new ObriRio.SettingsHandler.Settings(false, profile.ProfileFilePath);
            SettingsHelper.ResetSettingIfRequired(settings, profile.ProfileFilePath, profile.ProfileName);
        }
    }

    private string CreateProfilesDirectoryIfNotExists()
    {
        // The trailing backslash lets callers append file names directly; CreateDirectory does
        // nothing if the folder already exists.
        var profilesDirectory = Application.StartupPath + "\\Profiles\\";
        Directory.CreateDirectory(profilesDirectory);
        return profilesDirectory;
    }
}
