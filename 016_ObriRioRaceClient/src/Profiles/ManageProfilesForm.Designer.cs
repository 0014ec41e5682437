namespace ObriRio.RaceClient.Profiles;

partial class ManageProfilesForm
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageProfilesForm));
        this.listBoxProfiles = new System.Windows.Forms.ListBox();
        this.buttonRemove = new System.Windows.Forms.Button();
        this.buttonAdd = new System.Windows.Forms.Button();
        this.buttonClose = new System.Windows.Forms.Button();
        this.labelNewProfileName = new System.Windows.Forms.Label();
        this.textBoxNewProfileName = new System.Windows.Forms.TextBox();
        this.SuspendLayout();
        // 
        // listBoxProfiles
        // 
        this.listBoxProfiles.FormattingEnabled = true;
        resources.ApplyResources(this.listBoxProfiles, "listBoxProfiles");
        this.listBoxProfiles.Name = "listBoxProfiles";
        // 
        // buttonRemove
        // 
        resources.ApplyResources(this.buttonRemove, "buttonRemove");
        this.buttonRemove.Name = "buttonRemove";
        this.buttonRemove.UseVisualStyleBackColor = true;
        this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
        // 
        // buttonAdd
        // 
        resources.ApplyResources(this.buttonAdd, "buttonAdd");
        this.buttonAdd.Name = "buttonAdd";
        this.buttonAdd.UseVisualStyleBackColor = true;
        this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
        // 
        // buttonClose
        // 
        resources.ApplyResources(this.buttonClose, "buttonClose");
        this.buttonClose.Name = "buttonClose";
        this.buttonClose.UseVisualStyleBackColor = true;
        this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
        // 
        // labelNewProfileName
        // 
        resources.ApplyResources(this.labelNewProfileName, "labelNewProfileName");
        this.labelNewProfileName.Name = "labelNewProfileName";
        // 
        // textBoxNewProfileName
        // 
        resources.ApplyResources(this.textBoxNewProfileName, "textBoxNewProfileName");
        this.textBoxNewProfileName.Name = "textBoxNewProfileName";
        // 
        // ManageProfilesForm
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.textBoxNewProfileName);
        this.Controls.Add(this.labelNewProfileName);
        this.Controls.Add(this.buttonClose);
        this.Controls.Add(this.buttonAdd);
        this.Controls.Add(this.buttonRemove);
        this.Controls.Add(this.listBoxProfiles);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ManageProfilesForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ListBox listBoxProfiles;
    private System.Windows.Forms.Button buttonRemove;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Label labelNewProfileName;
    private System.Windows.Forms.TextBox textBoxNewProfileName;
}
