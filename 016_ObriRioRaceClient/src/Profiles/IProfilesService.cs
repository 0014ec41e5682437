/*
 * Declares profile operations: listing, creating, renaming and deleting profiles, and resetting a
 * given profile list after a version update.
 */
using ObriRio.UtilityClasses.Profiles;
using System.Collections.Generic;

namespace ObriRio.RaceClient.Profiles
{
    public interface IProfilesService
    {
        void ResetProfilesIfVersionUpdated(IList<Profile> profiles);
        bool DeleteProfile(Profile profile);
        Profile CreateProfile(string name);
        bool RenameProfile(Profile profile, string newName);
        IEnumerable<Profile> GetProfiles();
    }
}
