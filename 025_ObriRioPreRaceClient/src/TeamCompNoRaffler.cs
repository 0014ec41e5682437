/*
 * Assigns competitor numbers (CompNo) to the teams of every category and writes each changed team
 * back through the database. Execute loads all categories and, according to the raffle type chosen
 * in CreateRaffler, numbers teams in alphabetical or random order from each category's minimum
 * start number, or consecutively from 1 across all teams. The first two modes run CheckCategories
 * first. It gathers missing start numbers and overlapping ranges into a text for the observer, who
 * can stop the run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    public class TeamCompNoRaffler
    {
        public enum RaffleTypes
        {
            EClubsInAlphabeticalOrderWithinCategory,
            ERandomButKeepTeamOrderWithinCategory,
            EJustAddAscendingNumbersToAllTeams
        }

        private ILanguageProvider _language;
        private RaffleTypes _raffleType;

        private CompetitionDatabase _db;

        public static TeamCompNoRaffler CreateRaffler(
            RaffleTypes raffleType, CompetitionDatabase db, ILanguageProvider language)
        {
            return new TeamCompNoRaffler
                       {
                           _raffleType = raffleType,
                           _db = db,
                           _language = language,
                       };
        }

        /// <summary>
        /// Returns false when no categories come back or the observer declines after conflicts,
        /// otherwise true. A raffle type value outside the three cases falls through the switch and
        /// still returns true.
        /// </summary>
        public bool Execute(ITeamCompNoRafflerObserver observer)
        {
            var catArr = _db.GetAllCategories();
            if (catArr == null)
            {
                return false;
            }

            var categories = new List<Category>();
            categories.AddRange(catArr);

            switch (_raffleType)
            {
                case RaffleTypes.EClubsInAlphabeticalOrderWithinCategory:
                    if (CheckCategories(categories, observer))
                    {
                        ClubsInAlphabeticalOrderWithinCategory(categories);
                    }
                    else
                    {
                        return false;
                    }

                    break;

                case RaffleTypes.ERandomButKeepTeamOrderWithinCategory:
                    if (CheckCategories(categories, observer))
                    {
                        RandomButKeepTeamOrderWithinCategory(categories);
                    }
                    else
                    {
                        return false;
                    }
                    
                    break;

                // No check is run here, since numbering starts at 1 and ignores each category's
                // minimum start number.
                case RaffleTypes.EJustAddAscendingNumbersToAllTeams:
                    AscendingNumbersToAllTeams(categories);
                    break;
            }

            return true;
        }

        private void ClubsInAlphabeticalOrderWithinCategory(List<Category> categories)
        {
            foreach (var c in categories)
            {
                var teams = _db.GetTeams(c.Id, "");
                teams.Sort(TeamSorter.CreateAlphabeticalSorter());
                // Numbering starts at the first subcategory's minimum start number and steps by
                // one, so 4 teams with minimum 101 get 101 to 104.
                var startNo = c.SubCategories.Values[0].MinCompetitorStartNumber;
                foreach (var t in teams)
                {
                    t.CompNo = startNo;
                    _db.ModifyTeam(t);
                    startNo++;
                }
            }
        }

        private void RandomButKeepTeamOrderWithinCategory(List<Category> categories)
        {
            foreach (var c in categories)
            {
                var teams = _db.GetTeams(c.Id, "");
                var newOrdering = new List<Team>();
                // Each round draws one remaining team at random, which yields a random permutation
                // of the category's teams.
                while (teams.Count > 0)
                {
                    var pos = MainForm.random.Next(0, teams.Count);
                    newOrdering.Add(teams[pos]);
                    teams.RemoveAt(pos);
                }
                
                // Set back in this order to fix order of teams from the same club
                for (var i = 0; i < newOrdering.Count; i++)
                {
                    // Whenever a later team of the same club has a lower current CompNo, the two
                    // swap places, so each club keeps its old relative order within the slots it
                    // drew. Example: club teams with CompNo 7 and 3 drawn at positions 0 and 2
                    // swap, putting 3 first.
                    var first = newOrdering[i];
                    for (var j = i + 1; j < newOrdering.Count; j++)
                    {
                        var second = newOrdering[j];
                        if (second.ClubName == first.ClubName && second.CompNo < first.CompNo)
                        {
                            newOrdering[i] = second;
                            newOrdering[j] = first;
                            first = second;
                        }
                    }
                }

                // CompNo is overwritten only here, after the pass above has read the old values.
                var startNo = c.SubCategories.Values[0].MinCompetitorStartNumber;
                foreach (var t in newOrdering)
                {
                    t.CompNo = startNo;
                    _db.ModifyTeam(t);
                    startNo++;
                }
            }
        }

        private void AscendingNumbersToAllTeams(List<Category> categories)
        {
            // One counter spans all categories in the order GetAllCategories returns them, so
            // numbers never restart per category.
            var startNo = 1;
            foreach (var c in categories)
            {
                var teams = _db.GetTeams(c.Id, "");
                foreach (var t in teams)
                {
                    t.CompNo = startNo;
                    _db.ModifyTeam(t);
                    startNo++;
                }
            }
        }

        #region Category Conflict Checking

        /// <summary>
        /// Holds either a category's claimed number range or, through the second constructor, a
        /// pair of conflicting categories.
        /// </summary>
        public class CategoryWrapper
        {
            public int RangeStart { get; private set; }
            public int RangeEnd { get; private set; }
            public Category Category { get; private set; }
            public Category InRangeCategory { get; private set; }

            public CategoryWrapper(int rangeStart, int rangeEnd, Category cat)
            {
                RangeStart = rangeStart;
                RangeEnd = rangeEnd;
                Category = cat;
            }

            public CategoryWrapper(Category cat, Category inRangeCategory)
            {
                Category = cat;
                InRangeCategory = inRangeCategory;
            }

            public bool IsInRange(int rangeStart, int rangeEnd)
            {
                // Inclusive overlap test: start inside, end inside, or enclosing. Example: stored
                // 10..15 and new 15..20 overlap because 15 lies in both.
                if ((rangeStart >= RangeStart && rangeStart <= RangeEnd) || 
                    (rangeEnd >= RangeStart && rangeEnd <= RangeEnd) ||
                    (rangeStart <= RangeStart && rangeEnd >= RangeEnd))
                    {
                        return true;
                    }
                 return false;
            }
        }

        private bool CheckCategories(List<Category> categories, ITeamCompNoRafflerObserver observer)
        {
            var problemString = "";
            var missingStartNo = new List<Category>();
            var intersectingRange = new List<CategoryWrapper>();
            var ranges = new List<CategoryWrapper>();
            foreach (var c in categories)
            {
                // A category whose first subcategory has no start number of at least 1 is listed
                // as missing and skips the overlap check.
                if (c.SubCategories.Values[0].MinCompetitorStartNumber < 1)
                {
                    missingStartNo.Add(c);
                    continue;
                }
                var teams = _db.GetTeams(c.Id, "");
                var rangeStart = c.SubCategories.Values[0].MinCompetitorStartNumber;
                // The end is start plus team count, so 5 teams from 10 claim 10..15.
                var rangeEnd = rangeStart + teams.Count;
                var found = false;
                // A range is compared only with ranges already accepted. On the first hit the
                // category is recorded as conflicting and its range is not added, so later
                // categories are never checked against it.
                foreach (var cw in ranges)
                {
                    if (cw.IsInRange(rangeStart, rangeEnd))
                    {
                        intersectingRange.Add(new CategoryWrapper(c, cw.Category));
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    ranges.Add(new CategoryWrapper(rangeStart, rangeEnd, c));
                }

            }

            if (missingStartNo.Count > 0)
            {
                problemString = _language.GetString("MINCOMPNO_MISSING.Text") + Utilities.NewLine();
                foreach (var c in missingStartNo)
                {
                    problemString = problemString + c.Name + Utilities.NewLine();
                }
                problemString += Utilities.NewLine();
            }

            if (intersectingRange.Count > 0)
            {
                problemString = problemString + _language.GetString("MINCOMPNO_INCORRECT.Text") + Utilities.NewLine();
                foreach (var c in intersectingRange)
                {
                    problemString = problemString + c.Category.Name + " -> " + c.InRangeCategory.Name + Utilities.NewLine();
                }
                problemString += Utilities.NewLine();
            }

            // An empty text means no problem, and observer.Continue is only asked when there is
            // something to show.
            return (problemString == "") || observer.Continue(problemString);
        }
        #endregion
    }
}
