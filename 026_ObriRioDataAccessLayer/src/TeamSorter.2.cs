/*
 * Compares teams in one of three orders, fixed when a sorter is built through its factory methods;
 * the private constructor makes those the only way in. Alphabetical orders by club name, then team
 * number. Competition number orders by that number, then club name. Category orders by club name,
 * then team number within one category, otherwise by the categories' OrderNumber.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
	public class TeamSorter : IComparer<Team>
	{
		private enum SortTypes
		{
			EAlphabetical,
			ECompetitionNumber,
			ECategory
		}
		
		private SortTypes sortType;		
		/// <summary>
		/// Set only by CreateCategorySorter; it must hold every CategoryId compared, or the lookup
		/// below throws.
		/// </summary>
		private Dictionary<Int32,Category> cats;
		
		private TeamSorter()
		{			
			
		}
		
		public static TeamSorter CreateAlphabeticalSorter()
		{
			TeamSorter sorter = new TeamSorter();
			sorter.sortType = SortTypes.EAlphabetical;
			return sorter;
		}
		
		public static TeamSorter CreateCompetitionNumberSorter()
		{
			var sorter = new TeamSorter();
			sorter.sortType = SortTypes.ECompetitionNumber;
			return sorter;
		}
		
		public static TeamSorter CreateCategorySorter(Dictionary<Int32,Category> categories)
		{
			var sorter = new TeamSorter();
			sorter.sortType = SortTypes.ECategory;
			sorter.cats = categories;
			return sorter;
		}
		
		#region IComparer implementations
		public int Compare(Team x, Team y)
		{
			switch(sortType)
			{
				case SortTypes.EAlphabetical:
					return CompareAlphabetical(x,y);
				case SortTypes.ECompetitionNumber:
					return CompareCompetitionNumber(x,y);
				case SortTypes.ECategory:
					return CompareCategory(x,y);
				default:
					return 0;
			}
		}
		#endregion IComparer implementations
		
		#region IComparer methods
		private int CompareAlphabetical(Team x, Team y)
		{
			if(x.ClubName == y.ClubName){
				return x.TeamNo.CompareTo(y.TeamNo);
			}
			return x.ClubName.CompareTo(y.ClubName);
		}
		
		private int CompareCompetitionNumber(Team x, Team y)
		{
			if(x.CompNo == y.CompNo)
			{
				return x.ClubName.CompareTo(y.ClubName);
			}
			
			return x.CompNo.CompareTo(y.CompNo);
		}
		
		private int CompareCategory(Team x, Team y)
		{		
			if(x.ClubName != y.ClubName )
			{
				return x.ClubName.CompareTo(y.ClubName);
			}
			
			//same category and name -> sort by team no
			if(x.CategoryId == y.CategoryId)
			{
				return x.TeamNo.CompareTo(y.TeamNo);
			}
			
			// Example: same club, categories 3 and 5 with OrderNumber 2 and 1, so the category 5
			// team sorts first.
			var catX = cats[x.CategoryId];
			var catY = cats[y.CategoryId];
				
			return catX.OrderNumber.CompareTo(catY.OrderNumber);
		}
		#endregion IComparer methods
	}
}
