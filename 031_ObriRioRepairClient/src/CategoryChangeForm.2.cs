/*
 * Modal dialog for choosing a new category from the local competition data, plus a subcategory and
 * course where there is more than one to pick from. The constructor fills the category list and
 * selects its first entry, which fires the selection handlers in a cascade that shows, fills or
 * hides the dependent lists. The chosen objects are captured only on OK and read back through the
 * three properties.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Collections;

using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient
{
	public class CategoryChangeForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label labelNewCategory;
		private System.Windows.Forms.ComboBox comboBoxNewCategory;
		private System.Windows.Forms.Label labelNewSubCategory;
		private System.Windows.Forms.ComboBox comboBoxNewSubcategory;
		private System.Windows.Forms.ComboBox comboBoxNewCourse;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelNewCourse;

		int currentCatId;
		int currentSubCatId;
		int currentCourseId;

		LocalCompetitionData localDb;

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
		#region access methods

		public ObriRio.DataAccessLayer.Category NewCategory
		{
			get
			{
				return newCategory;
			}
		}

		public ObriRio.DataAccessLayer.SubCategory NewSubCategory
		{
			get
			{
				return newSubCategory;
			}
		}

		public ObriRio.DataAccessLayer.Course NewCourse
		{
			get
			{
				return newCourse;
			}
		}
		#endregion

		/// <summary>
		/// Set only in buttonOk_Click; null after Cancel, or when the matching list was hidden or
		/// had no selection.
		/// </summary>
		Category newCategory;
		SubCategory newSubCategory;
		Course newCourse;

		public CategoryChangeForm(int currentCatId, int currentSubCatId, int currentCourseId,
			LocalCompetitionData localDb)
		{
			InitializeComponent();

			// Defaults to Cancel, so closing the dialog any way other than OK reports no change.
			DialogResult = DialogResult.Cancel;

			this.currentCatId = currentCatId;
			this.currentSubCatId = currentSubCatId;
			this.currentCourseId = currentCourseId;
			this.localDb = localDb;

			// Must run after InitializeComponent, because the SelectedIndexChanged handlers have
			// to be attached already for the cascade to fill the dependent lists.
			LoadForm();
		}

		void LoadForm()
		{
			//load categories

			foreach(Category category in localDb.categories.Values)
			{
				comboBoxNewCategory.Items.Add(category);
			}

			if(comboBoxNewCategory.Items.Count > 0)
			{
				comboBoxNewCategory.SelectedIndex = 0;
			}
			else
			{
				// With no categories there is nothing to choose, so OK is disabled.
				buttonOk.Enabled = false;
			}
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			if(comboBoxNewCategory.SelectedIndex >= 0)
			{
				newCategory = (Category)comboBoxNewCategory.SelectedItem;
			}
			
			// The Visible checks treat a hidden list as no choice, so a stale selection from a
			// list shown earlier is not returned.
			if(comboBoxNewSubcategory.Visible && comboBoxNewSubcategory.SelectedIndex >= 0)
			{
				newSubCategory = (SubCategory)comboBoxNewSubcategory.SelectedItem;
			}

			if(comboBoxNewCourse.Visible && comboBoxNewCourse.SelectedIndex >= 0)
			{
				newCourse = (Course)comboBoxNewCourse.SelectedItem;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Adds only the ids found in localDb.courses and skips unknown ones, then preselects the
		/// first course or hides the list when none remain.
		/// </summary>
		void LoadCourses(ArrayList courseIds)
		{
			comboBoxNewCourse.Items.Clear();

			if(courseIds != null)
			{
				foreach(int courseId in courseIds)
				{
					if(localDb.courses.ContainsKey(courseId))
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
	
		/// <summary>
		/// Setting SelectedIndex to 0 fires comboBoxNewSubcategory_SelectedIndexChanged, which
		/// loads that subcategory's courses.
		/// </summary>
		void LoadSubCategories(SortedList<int, SubCategory> subCategories)
		{
			comboBoxNewSubcategory.Items.Clear();

			if(subCategories != null)
			{
				foreach(SubCategory subCategory in subCategories.Values)
				{
					comboBoxNewSubcategory.Items.Add(subCategory);
				}
			}

			if(comboBoxNewSubcategory.Items.Count > 0)
			{
				labelNewSubCategory.Visible = true;
				comboBoxNewSubcategory.Visible = true;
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
			if(comboBoxNewCategory.SelectedIndex < 0)
			{
				return;
			}

			Category category = (Category)comboBoxNewCategory.SelectedItem;

			// A list is shown only when there are several entries: a category with 3 subcategories
			// shows that list and leaves courses to the subcategory handler, while one with a
			// single subcategory offers its courses only if there are 2 or more.
			if(category.SubCategories.Count > 1)
			{
				labelNewCourse.Visible = false;
				comboBoxNewCourse.Visible = false;
				LoadSubCategories(category.SubCategories);
			}
			else
			{
				SubCategory onlySubCategory = category.SubCategories.Values[0];

				if(onlySubCategory.CourseIdList.Count > 1)
				{
					labelNewSubCategory.Visible = false;
					comboBoxNewSubcategory.Visible = false;
					LoadCourses(onlySubCategory.CourseIdList);
				}
				else
				{
					labelNewSubCategory.Visible = false;
					labelNewCourse.Visible = false;
					comboBoxNewSubcategory.Visible = false;
					comboBoxNewCourse.Visible = false;
				}
			}
		}

		private void comboBoxNewSubcategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboBoxNewSubcategory.SelectedIndex < 0) return;

			SubCategory subCategory = (SubCategory)comboBoxNewSubcategory.SelectedItem;

			// With one course or none there is nothing to choose, so the course list is hidden.
			if(subCategory.CourseIdList.Count > 1)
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
