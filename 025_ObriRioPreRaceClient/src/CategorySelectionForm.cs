/*
 * Dialog that lists the given categories with check boxes; after OK, SelectedCategories holds the
 * checked ones in list order. Used by MainForm.GetCategoriesFromUser.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    public class CategorySelectionForm : Form
    {
        /// <summary>
        /// Positions in the check list match indices in this array, which SelectedCategories relies
        /// on.
        /// </summary>
        private readonly Category[] _categories;
        private CheckedListBox checkedListBoxCategories;
        private Button buttonOK;
        private Button buttonCancel;

        public CategorySelectionForm(Category[] categories)
        {
            // A null array is treated as empty, giving an empty list and an empty selection.
            _categories = categories ?? new Category[0];
            InitializeComponent();
            // Only names go into the list, all unchecked; duplicate names stay separate items
            // because lookup is by index.
            foreach (Category c in _categories)
                checkedListBoxCategories.Items.Add(c.Name, false);
        }

        /// <summary>
        /// The categories checked when OK was pressed.
        /// </summary>
        public Category[] SelectedCategories
        {
            get
            {
                List<Category> selected = new List<Category>();
                // CheckedIndices come in ascending order, so checking items 2 and then 0 gives
                // [category 0, category 2]; the current check state is read each time the property
                // is used.
                foreach (int index in checkedListBoxCategories.CheckedIndices)
                    selected.Add(_categories[index]);
                return selected.ToArray();
            }
        }

        private void InitializeComponent()
        {
            checkedListBoxCategories = new CheckedListBox { Name = "checkedListBoxCategories", Location = new Point(12, 12), Size = new Size(260, 300), CheckOnClick = true };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(116, 324), DialogResult = DialogResult.OK };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(197, 324), DialogResult = DialogResult.Cancel };
            Controls.Add(checkedListBoxCategories);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(284, 359);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CategorySelectionForm";
            Text = "Categories";
        }
    }
}
