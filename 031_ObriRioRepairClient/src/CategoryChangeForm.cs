/*
 * Lets the operator pick a target category, subcategory and course for a competitor, taking the
 * choices from the local competition data and handing them back through three read-only
 * properties. The constructor fills the category list and selects its first entry, which fires the
 * category handler. That handler either loads the subcategory list, whose own first selection
 * fires the subcategory handler and may load courses, or goes straight to the courses of the
 * category's single subcategory. A subcategory or course combo is shown only when it has more than
 * one choice. The caller reads the properties after the dialog returns OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using ObriRio.DataAccessLayer;
namespace ObriRio.RepairClient
{
	/// <summary>
	/// Summary description for CategoryChangeForm.
	/// </summary>
	public class CategoryChangeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelNewCategory;
		private System.Windows.Forms.ComboBox comboBoxNewCategory;
		private System.Windows.Forms.Label labelNewSubCategory;
		private System.Windows.Forms.ComboBox comboBoxNewSubcategory;
		private System.Windows.Forms.ComboBox comboBoxNewCourse;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelNewCourse;
		private int currentCatId = 0;
        private int currentSubCatId = 0;
        private int currentCourseId = 0;

		/// <summary>
		/// Filled only by buttonOk_Click from the combos' current selections; each stays null when
		/// its combo has no selection or the dialog is not confirmed.
		/// </summary>
		private Category newCategory = null;
        private SubCategory newSubCategory = null;
        private Course newCourse = null;

        private LocalCompetitionData localDb;

        public Category NewCategory
        {
            get { return newCategory; }
        }

        public SubCategory NewSubCategory
        {
            get { return newSubCategory; }
        }

        public Course NewCourse
        {
            get { return newCourse; }
        }

        private System.ComponentModel.IContainer components;

		public CategoryChangeForm(int currentCatId, int currentSubCatId, int currentCourseId, LocalCompetitionData localDb)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Starts as Cancel and only buttonOk_Click sets OK, so the caller can test
            // DialogResult before reading the New* properties.
            this.DialogResult = DialogResult.Cancel;

            this.currentCatId = currentCatId;
            this.currentSubCatId = currentSubCatId;
            this.currentCourseId = currentCourseId;

            this.localDb = localDb;

            // Must run after InitializeComponent, because it fills combos whose
            // SelectedIndexChanged handlers are wired there.
            LoadForm();
		}

        private void LoadForm()
        {
            foreach (Category category in localDb.categories.Values)
            {
                comboBoxNewCategory.Items.Add(category);
            }

            #region select first category
            if (comboBoxNewCategory.Items.Count > 0)
            {
                // Setting index 0 raises comboBoxNewCategory_SelectedIndexChanged, which builds
                // the lower lists for the first category.
                comboBoxNewCategory.SelectedIndex = 0;
            }
            else
            {
                // With no categories there is nothing to pick, so OK cannot be pressed.
                this.buttonOk.Enabled = false;
            }
            #endregion
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryChangeForm));
            this.labelNewCategory = new System.Windows.Forms.Label();
            this.comboBoxNewCategory = new System.Windows.Forms.ComboBox();
            this.labelNewSubCategory = new System.Windows.Forms.Label();
            this.comboBoxNewSubcategory = new System.Windows.Forms.ComboBox();
            this.labelNewCourse = new System.Windows.Forms.Label();
            this.comboBoxNewCourse = new System.Windows.Forms.ComboBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelNewCategory
            // 
            resources.ApplyResources(this.labelNewCategory, "labelNewCategory");
            this.labelNewCategory.MinimumSize = new System.Drawing.Size(180, 0);
            this.labelNewCategory.Name = "labelNewCategory";
            // 
            // comboBoxNewCategory
            // 
            this.comboBoxNewCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNewCategory.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxNewCategory, "comboBoxNewCategory");
            this.comboBoxNewCategory.Name = "comboBoxNewCategory";
            this.comboBoxNewCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxNewCategory_SelectedIndexChanged);
            // 
            // labelNewSubCategory
            // 
            resources.ApplyResources(this.labelNewSubCategory, "labelNewSubCategory");
            this.labelNewSubCategory.MinimumSize = new System.Drawing.Size(180, 0);
            this.labelNewSubCategory.Name = "labelNewSubCategory";
            // 
            // comboBoxNewSubcategory
            // 
            this.comboBoxNewSubcategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNewSubcategory.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxNewSubcategory, "comboBoxNewSubcategory");
            this.comboBoxNewSubcategory.Name = "comboBoxNewSubcategory";
            this.comboBoxNewSubcategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxNewSubcategory_SelectedIndexChanged);
            // 
            // labelNewCourse
            // 
            resources.ApplyResources(this.labelNewCourse, "labelNewCourse");
            this.labelNewCourse.MinimumSize = new System.Drawing.Size(180, 0);
            this.labelNewCourse.Name = "labelNewCourse";
            // 
            // comboBoxNewCourse
            // 
            this.comboBoxNewCourse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNewCourse.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxNewCourse, "comboBoxNewCourse");
            this.comboBoxNewCourse.Name = "comboBoxNewCourse";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // CategoryChangeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.comboBoxNewCourse);
            this.Controls.Add(this.labelNewCourse);
            this.Controls.Add(this.comboBoxNewSubcategory);
            this.Controls.Add(this.labelNewSubCategory);
            this.Controls.Add(this.comboBoxNewCategory);
            this.Controls.Add(this.labelNewCategory);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CategoryChangeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

        /// <summary>
        /// Reads each combo whether or not it is visible; a combo at SelectedIndex -1 leaves its
        /// property null.
        /// </summary>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            if (comboBoxNewCategory.SelectedIndex >= 0)
            {
                this.newCategory = (Category)comboBoxNewCategory.SelectedItem;
            }

            if (comboBoxNewSubcategory.SelectedIndex >= 0)
            {
                this.newSubCategory = (SubCategory)comboBoxNewSubcategory.SelectedItem;
            }

            if (comboBoxNewCourse.SelectedIndex >= 0)
            {
                this.newCourse = (Course)comboBoxNewCourse.SelectedItem;
            }

            this.DialogResult = DialogResult.OK;

            this.Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rebuilds the course combo from courseIds and skips any id missing from localDb.courses.
        /// For example, ids 3 and 7 with only 7 known give one item, which is shown and selected.
        /// With no known ids or a null list, the combo and its label are hidden.
        /// </summary>
        private void LoadCourses(ArrayList courseIds)
        {
            comboBoxNewCourse.Items.Clear();

            if(courseIds != null)
            {                
                foreach (int courseId in courseIds)
                {
                    if (localDb.courses.ContainsKey(courseId))
                    {
                        comboBoxNewCourse.Items.Add(localDb.courses[courseId]);
                    }
                }
            }
            
            if(comboBoxNewCourse.Items.Count > 0)
            {
                labelNewCourse.Visible = true;
                comboBoxNewCourse.Visible = true;

                comboBoxNewCourse.SelectedIndex = 0;
            }
            else
            {
                labelNewCourse.Visible = false;
                comboBoxNewCourse.Visible = false;
            }
        }

        private void LoadSubCategories(SortedList<int, SubCategory> subCategories)
        {
            comboBoxNewSubcategory.Items.Clear();

            if (subCategories != null)
            {
                // Items follow the SortedList's key order.
                foreach (SubCategory subCategory in subCategories.Values)
                {
                    comboBoxNewSubcategory.Items.Add(subCategory);
                }
            }

            if (comboBoxNewSubcategory.Items.Count > 0)
            {
                labelNewSubCategory.Visible = true;
                comboBoxNewSubcategory.Visible = true;

                // This raises comboBoxNewSubcategory_SelectedIndexChanged, which decides whether
                // courses are offered for the first subcategory.
                comboBoxNewSubcategory.SelectedIndex = 0;
            }
            else
            {
                labelNewSubCategory.Visible = false;
                comboBoxNewSubcategory.Visible = false;
            }
        }

        private void comboBoxNewCategory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // At -1 nothing is selected, so there is no item to cast.
            if (comboBoxNewCategory.SelectedIndex < 0)
            {
                return;
            }

            Category category = (Category)comboBoxNewCategory.SelectedItem;            
            // With several subcategories the course row is hidden here and is shown again by the
            // subcategory handler only if the first subcategory has several courses.
            if (category.SubCategories.Count > 1)
            {
                labelNewCourse.Visible = false;
                comboBoxNewCourse.Visible = false;

                LoadSubCategories(category.SubCategories);
            }
            else
            {
                // Reached with zero or one subcategory; Values[0] is read without a check, so a
                // category is expected to hold at least one.
                SubCategory subCategory = category.SubCategories.Values[0];
                if (subCategory.CourseIdList.Count > 1)
                {
                    labelNewSubCategory.Visible = false;
                    comboBoxNewSubcategory.Visible = false;

                    LoadCourses(subCategory.CourseIdList);
                }
                else
                {
                    // A single subcategory with at most one course leaves nothing to choose, so
                    // both lower rows are hidden.
                    labelNewSubCategory.Visible = false;
                    labelNewCourse.Visible = false;
                    comboBoxNewSubcategory.Visible = false;
                    comboBoxNewCourse.Visible = false;
                }
            }
            

        }

        private void comboBoxNewSubcategory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboBoxNewSubcategory.SelectedIndex < 0)
            {
                return;
            }

            SubCategory subCategory = (SubCategory)comboBoxNewSubcategory.SelectedItem;
            // Courses are offered only when there are at least two; with one or none, the course
            // row is hidden.
            if (subCategory.CourseIdList.Count > 1)
            {
                LoadCourses(subCategory.CourseIdList);
            }
            else
            {
                labelNewCourse.Visible = false;
                comboBoxNewCourse.Visible = false;
            }
        }
	}
}
