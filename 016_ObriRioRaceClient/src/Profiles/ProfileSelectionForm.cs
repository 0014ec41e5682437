/*
 * Dialog for picking a profile from IProfilesService.GetProfiles. SelectedProfile starts as the
 * first listed entry, so closing without OK still leaves that profile. OK stores the current
 * selection and sets DialogResult.OK.
 */
using System;
using System.Windows.Forms;

using ObriRio.UtilityClasses.Profiles;

namespace ObriRio.RaceClient.Profiles;

public partial class ProfileSelectionForm : Form
{
    public Profile SelectedProfile
    {
        get;
        private set;
    }


    public ProfileSelectionForm(IProfilesService profilesService)
    {
        InitializeComponent();

        foreach (var profile in profilesService.GetProfiles())
        {
            listBoxProfiles.Items.Add(profile);
        }

        listBoxProfiles.SelectedIndex = 0;
        SelectedProfile = (Profile)listBoxProfiles.SelectedItem;
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
        this.SelectedProfile = (Profile)listBoxProfiles.SelectedItem;
        this.DialogResult = DialogResult.OK;
        this.Close();
    }
}
