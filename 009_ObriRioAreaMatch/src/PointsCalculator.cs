/*
 * Scores the match. For each match class it pools the best finishers of every region, orders them
 * by time and gives places, sharing a place on equal times. Places 1 to 9 earn 10, 8, 7, 6, 5, 4,
 * 3, 2 and 1 points, credited to both the runner and the region, and places 1 to 3 also add to the
 * region's podium counts. The regions are then sorted by points, with podium counts breaking ties,
 * and given positions. Totals are added with +=, so Calculate expects regions whose Points and
 * podium counts are still zero.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;

namespace ObriRio.AreaMatch
{
    public class PointsCalculator
    {
        public void Calculate(List<Area> areas, List<Category> matchCategories)
        {
            foreach (Category cat in matchCategories)
            {
                CalculateCategoryResults(cat, areas);
            }
            // The sort has to come before ResolvePositions, because that method compares each
            // region only with the one just before it.
            areas.Sort(AreaResultsComparer);
            ResolvePositions(areas);
        }

        private void CalculateCategoryResults(Category cat, List<Area> areas)
        {
            List<PersonAreaWrapper> categoryResults = new List<PersonAreaWrapper>();

            foreach(Area a in areas)
            {
                if (a.BestCompetitors.ContainsKey(cat))
                {
                    foreach(PersonPointsWrapper ppw in a.BestCompetitors[cat])
                    {
                        categoryResults.Add(new PersonAreaWrapper(ppw, a));
                    }
                }
            }

            // Ascending by time. Every pooled wrapper has a positive ResultTime, because
            // ResolveBest kept only those.
            categoryResults.Sort((x, y) => { return x.Person.Person.ResultTime.CompareTo(y.Person.Person.ResultTime); });
            ResolvePositions(categoryResults);
            CalculatePoints(categoryResults);
        }

        /// <summary>
        /// Equal times share a place and the next different time skips ahead. For times 600, 600,
        /// 650: the first gets 1 and next becomes 2; the second is equal, gets 1 and next becomes
        /// 3; the third gets 3.
        /// </summary>
        private void ResolvePositions(List<PersonAreaWrapper> categoryResults)
        {
            int posWhenEquals = 1;
            int next = 1;
            int prevResult = 0;
            foreach (PersonAreaWrapper paw in categoryResults)
            {
                // prevResult 0 means that no runner has been placed yet. This works because every
                // pooled time is positive.
                if (prevResult == 0)
                {
                    paw.Person.Position = 1;
                    prevResult = paw.Person.Person.ResultTime;
                    next++;
                }
                else if (paw.Person.Person.ResultTime == prevResult)
                {
                    paw.Person.Position = posWhenEquals;
                    next++;
                }
                else
                {
                    paw.Person.Position = next;
                    posWhenEquals = next;
                    prevResult = paw.Person.Person.ResultTime;
                    next++;
                }
            }
        }

        /// <summary>
        /// Regions share a position only when points and all three podium counts are equal, even
        /// though the sort also orders by name. For A 50, B 50 with the same counts, and C 40, the
        /// positions are 1, 1, 3.
        /// </summary>
        private void ResolvePositions(List<Area> areas)
        {
            int posWhenEquals = 1;
            int next = 1;
            Area prevArea = null;
            foreach (Area a in areas)
            {
                if(prevArea == null)
                {
                    a.Position = 1;
                    next++;
                }
                else if (a.Points == prevArea.Points && a.FirstPositions == prevArea.FirstPositions &&
                    a.SecondPositions == prevArea.SecondPositions && a.ThirdPositions == prevArea.ThirdPositions)
                {
                    a.Position = posWhenEquals;
                    next++;
                }
                else
                {
                    a.Position = next;
                    posWhenEquals = next;
                    next++;
                }
                prevArea = a;
            }
        }

        private void CalculatePoints(List<PersonAreaWrapper> categoryResults)
        {
            foreach (PersonAreaWrapper paw in categoryResults)
            {
                AddPoints(paw);
            }
        }

        private void AddPoints(PersonAreaWrapper paw)
        {
            // Places above 9 earn nothing. A shared place pays each runner in full: two runners
            // tied at 1 each get 10 and each count as a first position, and place 2 is not given.
            switch (paw.Person.Position)
            {
                case 1:
                    paw.Area.Points += 10;
                    paw.Area.FirstPositions++;
                    paw.Person.Points = 10;
                    break;
                case 2:
                    paw.Area.Points += 8;
                    paw.Area.SecondPositions++;
                    paw.Person.Points = 8;
                    break;
                case 3:
                    paw.Area.Points += 7;
                    paw.Area.ThirdPositions++;
                    paw.Person.Points = 7;
                    break;
                case 4:
                    paw.Area.Points += 6;
                    paw.Person.Points = 6;
                    break;
                case 5:
                    paw.Area.Points += 5;
                    paw.Person.Points = 5;
                    break;
                case 6:
                    paw.Area.Points += 4;
                    paw.Person.Points = 4;
                    break;
                case 7:
                    paw.Area.Points += 3;
                    paw.Person.Points = 3;
                    break;
                case 8:
                    paw.Area.Points += 2;
                    paw.Person.Points = 2;
                    break;
                case 9:
                    paw.Area.Points += 1;
                    paw.Person.Points = 1;
                    break;
            }
        }

        /// <summary>
        /// Each comparison is negated so that higher points, then more first, second and third
        /// places, sort first. Only a full tie falls back to ascending name. A region with 50
        /// points and 2 wins comes before one with 50 points and 1 win.
        /// </summary>
        static private int AreaResultsComparer(Area x, Area y)
        {
            if (x.Points == y.Points)
            {
                if (x.FirstPositions == y.FirstPositions)
                {
                    if (x.SecondPositions == y.SecondPositions)
                    {
                        if (x.ThirdPositions == y.ThirdPositions)
                        {
                            return x.Name.CompareTo(y.Name);
                        }
                        else
                            return -x.ThirdPositions.CompareTo(y.ThirdPositions);
                    }
                    else
                        return -x.SecondPositions.CompareTo(y.SecondPositions);
                }
                else
                    return -x.FirstPositions.CompareTo(y.FirstPositions);
            }
            else
                return -x.Points.CompareTo(y.Points);
        }
    }
}
