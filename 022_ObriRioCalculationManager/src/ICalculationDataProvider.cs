/*
 * Supplies a course's control points, keyed by an integer, and a category looked up by its id.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager
{
	public interface ICalculationDataProvider
	{
		SortedList<int, Controlpoint> GetControlpoints(int courseId);
		Category GetCategory(int categoryId);
	}
}
