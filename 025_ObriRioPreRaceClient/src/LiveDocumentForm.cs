using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    // ReSharper disable once UnusedMember.Global
    /// <summary>
    /// Dialog to enter the caption and the description of a live document.
    /// </summary>
    public class LiveDocumentForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Gets the caption of the document, entered by the user.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets the description of the document, entered by the user.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveDocumentForm" /> class.
        /// </summary>
        public LiveDocumentForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handler for the "Ok" button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance with the event information.</param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Both caption and description may not be empty
            if (textBoxCaption.Text.Trim() == "" || textBoxDescription.Text.Trim() == "")
            {
                // Returning without setting DialogResult keeps the dialog open so the user can fix
                // the input. Because of Trim, whitespace-only text counts as empty.
                return;
            }

            // Set output properties
            Caption = textBoxCaption.Text;
            // The untrimmed text is stored, so leading and trailing spaces are kept. Both
            // properties are only set when this check passes.
            Description = textBoxDescription.Text;

            // Set result and close the form
            DialogResult = DialogResult.OK;
            // DialogResult is set before Close so that the caller of ShowDialog receives OK.
            Close();
        }

        /// <summary>
        /// Event handler for the "Cancel" button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance with the event information.</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close form
            DialogResult = DialogResult.Cancel;
            // Caption and Description are not reset here, so a caller should read them only after
            // an OK result.
            Close();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless a component was added to the container, hence the
            // guard.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        // ReSharper disable once FunctionComplexityOverflow
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(LiveDocumentForm));
            buttonCancel = new Button();
            buttonOk = new Button();
            textBoxCaption = new TextBox();
            labelCaption = new Label();
            labelDescription = new Label();
            textBoxDescription = new TextBox();
            SuspendLayout();

            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;

            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;

            //
            // textBoxCaption
            //
            resources.ApplyResources(textBoxCaption, "textBoxCaption");
            textBoxCaption.Name = "textBoxCaption";

            //
            // labelCaption
            //
            resources.ApplyResources(labelCaption, "labelCaption");
            labelCaption.Name = "labelCaption";

            //
            // labelDescription
            //
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.Name = "labelDescription";

            //
            // textBoxDescription
            //
            resources.ApplyResources(textBoxDescription, "textBoxDescription");
            textBoxDescription.Name = "textBoxDescription";

            // 
            // LiveDocumentForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(textBoxDescription);
            Controls.Add(labelDescription);
            Controls.Add(labelCaption);
            Controls.Add(textBoxCaption);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LiveDocumentForm";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        // ReSharper disable InconsistentNaming
        private Button buttonCancel;
        private Button buttonOk;
        private TextBox textBoxCaption;
        private Label labelCaption;
        private Label labelDescription;
        private TextBox textBoxDescription;

        // ReSharper restore InconsistentNaming
    }
}
