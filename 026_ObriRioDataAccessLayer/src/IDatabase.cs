/*
 * Declares the eleven data operations that callers use to read and change the competition, its
 * categories and subcategories, courses and control points, several of them scoped to the current
 * day.
 */
using System.Data.OleDb;
using System.Security.Cryptography;
using FirebirdSql.Data.FirebirdClient;

using ObriRio.UtilityClasses;
using System.Windows.Forms;

namespace ObriRio.DataAccessLayer
{
	public interface IDatabase
	{
		void AddControlpoint(Controlpoint controlpoint);
		Category GetCategoryByNameOfCurrentDay(string name);
		Controlpoint GetControlpoint(string controlCode);
		Course GetCourse(string name);
		void ModifyCategory(Category category);
		void AddCourse(Course course);
		void RemoveCourse(Course course);
		Competition GetCompetition();
		void AddCategory(Category category);
		void AddSubCategory(Category category, SubCategory subCategory);
		Category[] GetCategoriesOfCurrentDay();
	}
}
