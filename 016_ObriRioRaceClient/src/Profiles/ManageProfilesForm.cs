/*
 * Dialog that lists, adds and removes profiles through IProfilesService, with the list box holding
 * Profile objects. Removing shows a refusal message for the default profile and for the profile
 * whose file path matches the active RaceClientProfile. Otherwise the service deletes it, and the
 * list reselects the first entry. Adding creates a profile from a non-blank name in the text box
 * and selects it.
 */
using System;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.UtilityClasses.Profiles;

namespace ObriRio.RaceClient.Profiles;

public partial class ManageProfilesForm : Form
{
    private readonly IProfilesService _profileService;
    private readonly ILanguageProvider _language;

    public ManageProfilesForm(IProfilesService profileService, ILanguageProvider language)
    {
        InitializeComponent();
        _profileService = profileService;
        _language = language;

        foreach (var profile in profileService.GetProfiles())
        {
            listBoxProfiles.Items.Add(profile);
        }

        // Assumes at least one profile; ProfilesService always yields the default profile first.
        listBoxProfiles.SelectedIndex = 0;
    }

    private void buttonRemove_Click(object sender, EventArgs e)
    {
        var nameOfProfileToBeDeleted = (Profile)listBoxProfiles.SelectedItem;
        if (nameOfProfileToBeDeleted.IsDefaultProfile)
        {
            Utilities.OkMessageBox(_language.GetString("CANNOT_DELETE_DEFAULT_PROFILE.Text"), MessageBoxIcon.Asterisk);
            return;
        }

        // Compared by file path, so the active profile is recognised even if its displayed name
        // differs.
        if (nameOfProfileToBeDeleted.ProfileFilePath == UtilityClasses.Profiles.Profiles.RaceClientProfile.ProfileFilePath)
        {
            Utilities.OkMessageBox(_language.GetString("CANNOT_DELETE_ACTIVE_PROFILE.Text"), MessageBoxIcon.Asterisk);
            return;
        }

        // The list changes only when the service reports success.
        if (_profileService.DeleteProfile(nameOfProfileToBeDeleted))
        {
            listBoxProfiles.Items.Remove(nameOfProfileToBeDeleted);
            listBoxProfiles.SelectedIndex = 0;
        }
    }

    private void buttonAdd_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(textBoxNewProfileName.Text))
        {
            return;
        }

        // A null result leaves the list and the typed name unchanged so the user can retry.
        var newProfile = _profileService.CreateProfile(textBoxNewProfileName.Text);
        if (newProfile != null)
        {
            listBoxProfiles.Items.Add(newProfile);
            listBoxProfiles.SelectedItem = newProfile;
            textBoxNewProfileName.Text = string.Empty;
        }
    }

    private void buttonClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }
}
