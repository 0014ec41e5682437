/*
 * Compares teams in one of three fixed orders chosen when the sorter is built through a factory
 * method: club name then team number, competition number then club name, or club name then
 * category rank then team number. Compare dispatches on the stored sort type to the matching
 * helper.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
    public class TeamSorter : System.Collections.Generic.IComparer<Team>
    {
        private enum SortTypes
        {
            EAlphabetical,
            ECompetitionNumber,
            ECategory
        }

        private System.Collections.Generic.Dictionary<int, Category> cats;
        private SortTypes sortType;

        /// <summary>
        /// The private constructor leaves creation to the factories, and each of them sets the sort
        /// type.
        /// </summary>
        private TeamSorter(){}

        public static TeamSorter CreateAlphabeticalSorter()
        {
            return new TeamSorter{ sortType = SortTypes.EAlphabetical };
        }

        public static TeamSorter CreateCompetitionNumberSorter()
        {
            return new TeamSorter { sortType = SortTypes.ECompetitionNumber };
        }

        /// <summary>
        /// The dictionary must hold the category id of every team that is compared against a team
        /// of the same club in another category, or the lookup in CompareCategory throws
        /// KeyNotFoundException.
        /// </summary>
        public static TeamSorter CreateCategorySorter(System.Collections.Generic.Dictionary<int, Category> categories)
        {
            return new TeamSorter { sortType = SortTypes.ECategory, cats = categories };
        }
		
        public int Compare(Team x, Team y)
        {
            switch(sortType)
            {
                case SortTypes.EAlphabetical:
                    return CompareAlphabetical(x, y);

                case SortTypes.ECompetitionNumber:
                    return CompareCompetitionNumber(x, y);

                case SortTypes.ECategory:
                    return CompareCategory(x, y);

                default:
                    return 0;
            }
        }

        private int CompareAlphabetical(Team x, Team y)
        {
            if (x.ClubName == y.ClubName)
            {
                return x.TeamNo.CompareTo(y.TeamNo);
            }
            return x.ClubName.CompareTo(y.ClubName);
        }

        private int CompareCompetitionNumber(Team x, Team y)
        {
            if (x.CompNo == y.CompNo)
            {
                return x.ClubName.CompareTo(y.ClubName);
            }
            return x.CompNo.CompareTo(y.CompNo);
        }

        private int CompareCategory(Team x, Team y)
        {
            if (x.ClubName != y.ClubName)
            {
                return x.ClubName.CompareTo(y.ClubName);
            }
            if (x.CategoryId == y.CategoryId)
            {
                return x.TeamNo.CompareTo(y.TeamNo);
            }
            // Teams of the same club in different categories are ranked by each category's
            // OrderNumber, so two categories with equal OrderNumber compare as equal whatever
            // their team numbers.
            Category c1 = cats[x.CategoryId];
            Category c2 = cats[y.CategoryId];
            return c1.OrderNumber.CompareTo(c2.OrderNumber);
        }
    }
}
