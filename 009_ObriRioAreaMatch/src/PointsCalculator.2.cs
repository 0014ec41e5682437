/*
 * Scores the area match. For each match category, Calculate pools every area's scoring
 * competitors, sorts them by time and gives shared positions to equal times. It turns positions
 * one to nine into points that are stored on the competitor and added to the area's totals and
 * place counts. The areas are then sorted by points and place counts and given their own positions
 * the same way. Totals are only added to, so it runs once on freshly read areas.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.AreaMatch
{
    public class PointsCalculator
    {
        public void Calculate(List<Area> areas, List<DataAccessLayer.Category> matchCategories)
        {
            foreach (DataAccessLayer.Category cat in matchCategories)
            {
                this.CalculateCategoryResults(cat, areas);
            }
            areas.Sort(AreaResultsComparer);
            ResolvePositions(areas);
        }

      

        /// <summary>
        /// Uses only BestCompetitors, so an area without that category contributes nothing to it.
        /// </summary>
        private void CalculateCategoryResults(DataAccessLayer.Category cat, List<Area> areas)
        {
            /// Wrap so we get persons, points and areas sorted
            List<PersonAreaWrapper> categoryResults = new List<PersonAreaWrapper>();
            foreach (Area a in areas)
            {
                if (a.BestCompetitors.ContainsKey(cat))
                {
                    foreach (PersonPointsWrapper p in a.BestCompetitors[cat])
                    {
                        categoryResults.Add(new PersonAreaWrapper(p, a));
                    }
                }
            }
            // Ascending ResultTime, so the fastest is first; BestCompetitors holds only positive
            // times, which ResolvePositions relies on to detect the first entry.
            categoryResults.Sort(delegate(PersonAreaWrapper x, PersonAreaWrapper y) 
            { return x.Person.Person.ResultTime.CompareTo(y.Person.Person.ResultTime); });
            ResolvePositions(categoryResults);
            CalculatePoints(categoryResults);
        }

        /// <summary>
        /// Give positions to items in the list
        /// </summary>
        /// <param name="categoryResults"></param>
        private void ResolvePositions(List<PersonAreaWrapper> categoryResults)
        {
            // countBack is the position shared by the current run of equal times, and
            // timeOfPrevious 0 marks that nothing has been seen yet. E.g. times 100, 100, 120 give
            // positions 1, 1, 3.
            int countBack = 1;
            int actualPosition = 1;
            int timeOfPrevious = 0;
            foreach (PersonAreaWrapper waw in categoryResults)
            {
                if (timeOfPrevious == 0) // First
                {
                    waw.Person.Position = 1;
                    timeOfPrevious = waw.Person.Person.ResultTime;
                    actualPosition += 1;
                }
                else if (waw.Person.Person.ResultTime == timeOfPrevious)
                {
                    // A tie takes the shared position while actualPosition still advances, so the
                    // next different time skips the tied places.
                    waw.Person.Position = countBack;
                    actualPosition += 1;
                }
                else
                {
                    waw.Person.Position = actualPosition;
                    countBack = actualPosition;
                    timeOfPrevious = waw.Person.Person.ResultTime;
                    actualPosition += 1;
                }
            }
        }

        /// <summary>
        /// Give positions to items in the list
        /// </summary>
        /// <param name="areas"></param>
        private void ResolvePositions(List<Area> areas)
        {
            // Same counting as for competitors, but a tie needs equal points and equal first,
            // second and third counts; the list must already be sorted by AreaResultsComparer so
            // tied areas are adjacent. E.g. 30, 30, 25 points with equal counts give 1, 1, 3.
            int countBack = 1;
            int actualPosition = 1;
            Area prev = null;

            foreach (Area a in areas)
            {
                if (prev == null)
                {
                    a.Position = 1;
                    actualPosition += 1;
                }
                else if (a.Points == prev.Points
                    && a.FirstPositions == prev.FirstPositions
                    && a.SecondPositions == prev.SecondPositions
                    && a.ThirdPositions == prev.ThirdPositions)
                {
                    a.Position = countBack;
                    actualPosition += 1;
                }
                else
                {
                    a.Position = actualPosition;
                    countBack = actualPosition;
                    actualPosition += 1;
                }
                prev = a;
            }
        }

        /// <summary>
        /// Match race points for best three of each category for all areas
        /// </summary>
        /// <param name="categoryResults"></param>
        private void CalculatePoints(List<PersonAreaWrapper> categoryResults)
        {
            foreach (PersonAreaWrapper p in categoryResults)
            {
                AddPoints(p);
            }
        }


        private void AddPoints(PersonAreaWrapper paw)
        {
            // Points per position are 10, 8, 7, 6, 5, 4, 3, 2, 1; a position above 9 leaves both
            // the area and the person unchanged, so Person.Points stays as it was.
            switch (paw.Person.Position)
            {
                case 1:
                    paw.Area.Points += 10;
                    // Only the first three positions feed the place counts used as tie-breaks, and
                    // tied competitors each count, e.g. two sharing first both add to
                    // FirstPositions.
                    paw.Area.FirstPositions += 1;
                    paw.Person.Points = 10;
                    break;
                case 2:
                    paw.Area.Points += 8;
                    paw.Area.SecondPositions += 1;
                    paw.Person.Points = 8;
                    break;
                case 3:
                    paw.Area.Points += 7;
                    paw.Area.ThirdPositions += 1;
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
        /// Sorts areas by Points descending, then by more first, second and third places; the
        /// negated CompareTo gives the descending order, e.g. 40 against 35 points returns -1 so
        /// the 40 comes first. Name order settles complete ties.
        /// </summary>
        private static int AreaResultsComparer(Area x, Area y)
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
                        {
                            return -x.ThirdPositions.CompareTo(y.ThirdPositions);
                        }
                    }
                    else
                    {
                        return -x.SecondPositions.CompareTo(y.SecondPositions);
                    }
                }
                else
                {
                    return -x.FirstPositions.CompareTo(y.FirstPositions);
                }
            }
            return -x.Points.CompareTo(y.Points);
        }
        
    }
}
