namespace ObriRio.RaceClient.Profiles;

partial class ProfileSelectionForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileSelectionForm));
        this.listBoxProfiles = new System.Windows.Forms.ListBox();
        this.buttonOk = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // listBoxProfiles
        // 
        this.listBoxProfiles.FormattingEnabled = true;
        resources.ApplyResources(this.listBoxProfiles, "listBoxProfiles");
        this.listBoxProfiles.Name = "listBoxProfiles";
        // 
        // buttonOk
        // 
        resources.ApplyResources(this.buttonOk, "buttonOk");
        this.buttonOk.Name = "buttonOk";
        this.buttonOk.UseVisualStyleBackColor = true;
        this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
        // 
        // ProfileSelectionForm
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.buttonOk);
        this.Controls.Add(this.listBoxProfiles);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ProfileSelectionForm";
        this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.ListBox listBoxProfiles;
    private System.Windows.Forms.Button buttonOk;
}
