/*
 * Holds one region's start numbers and groups its runners by match class.
 * ReadPersonsAndResolveBest looks up each number among the runners already fetched and files each
 * runner under its class. It logs a Finnish message for a number that was not found or a class
 * outside the match. It then splits each class into its three best finishers and the rest.
 * PointsCalculator later writes points, positions and podium counts onto these objects.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;

namespace ObriRio.AreaMatch
{
    public class Area
    {
        public string Name { get; set; }
        public int Position { get; set; }
        public int Points { get; set; }
        public int FirstPositions { get; set; }
        public int SecondPositions { get; set; }
        public int ThirdPositions { get; set; }

        public List<int> CompetitionNumbers { get; set; }

        /// <summary>
        /// Until ResolveBest runs, this holds every matched runner of a class. Afterwards it holds
        /// at most three, each with a positive ResultTime. PointsCalculator scores these wrappers.
        /// </summary>
        public Dictionary<Category, List<PersonPointsWrapper>> BestCompetitors { get; set; }

        /// <summary>
        /// Runners not kept as best, ordered by name. They are new wrappers, so their Points and
        /// Position stay zero.
        /// </summary>
        public Dictionary<Category, List<PersonPointsWrapper>> RestCompetitors { get; set; }

        /// <summary>
        /// Every runner of the class, ordered by name, as new wrappers. Points given to the best
        /// wrappers do not show up here.
        /// </summary>
        public Dictionary<Category, List<PersonPointsWrapper>> AllCompetitors { get; set; }

        public Area()
        {
            CompetitionNumbers = new List<int>();
            BestCompetitors = new Dictionary<Category, List<PersonPointsWrapper>>();
            RestCompetitors = new Dictionary<Category, List<PersonPointsWrapper>>();
            AllCompetitors = new Dictionary<Category, List<PersonPointsWrapper>>();
        }

        public void ReadPersonsAndResolveBest(Dictionary<int,Person> personsByCompNo, Dictionary<int,Category> matchCategoriesById, List<string> Errors)
        {
            foreach(int number in CompetitionNumbers)
            {
                if (personsByCompNo.ContainsKey(number))
                {
                    var p = personsByCompNo[number];
                    if (matchCategoriesById.ContainsKey(p.CategoryId))
                    {
                        AddPerson(p, matchCategoriesById[p.CategoryId]);
                    }
                    else
                    {
                        Errors.Add(string.Format("Kilpailija {0} ei kuulu mihinkään alueottelusarjoista (H14, H13, H12, H10RR, D14, D13, D12, D10RR)", p));
                    }
                }
                else
                {
                    Errors.Add(string.Format("Kilpailusta ei löydy kilpailijaa kilpailunumerolla {0}", number));
                }
            }

            // ResolveBest uses Dictionary.Add on RestCompetitors and AllCompetitors, so a second
            // call on the same Area throws ArgumentException for a duplicate class key.
            ResolveBest();
        }

        private void AddPerson(Person p, Category cat)
        {
            if (BestCompetitors.ContainsKey(cat))
            {
                BestCompetitors[cat].Add(new PersonPointsWrapper(p));
            }
            else
            {
                var list = new List<PersonPointsWrapper>();
                list.Add(new PersonPointsWrapper(p));
                BestCompetitors.Add(cat, list);
            }
        }

        private void ResolveBest()
        {
            var categories = new List<Category>();
           
            // The keys are copied first because the loop replaces BestCompetitors[cat]. Setting a
            // value while enumerating Keys directly would throw InvalidOperationException on .NET
            // Framework.
            categories.AddRange(BestCompetitors.Keys);

            foreach(Category cat in categories)
            {
                var best = new List<PersonPointsWrapper>();
                var rest = new List<PersonPointsWrapper>();
                var all = new List<PersonPointsWrapper>();

                BestCompetitors[cat].Sort(ResultsSorter);
                int position = 0;
                foreach (PersonPointsWrapper ppw in BestCompetitors[cat])
                {
                    // position counts every runner in sorted order, not only finishers. A runner
                    // is best only if it is among the first three entries of the sorted list and
                    // also has a positive time.
                    if (ppw.Person.ResultTime > 0 && position < 3)
                        best.Add(ppw);
                    else
                        rest.Add(new PersonPointsWrapper(ppw.Person));
                    all.Add(new PersonPointsWrapper(ppw.Person));

                    position++;
                }
                BestCompetitors[cat] = best;
                
                rest.Sort((x, y) => { return x.Person.Name.CompareTo(y.Person.Name); });
                RestCompetitors.Add(cat, rest);

                all.Sort((x, y) => { return x.Person.Name.CompareTo(y.Person.Name); });
                AllCompetitors.Add(cat, all);
            }
        }

        /// <summary>
        /// When both runners have CheckingStatus 1, those with a ResultTime of at least 1 come
        /// first, by ascending time, and those without come after, by name. For example, times 0
        /// and 1500 sort as 1500, then 0. If either status is not 1, the order is by name only.
        /// </summary>
        public static int ResultsSorter(PersonPointsWrapper x, PersonPointsWrapper y)
        {
            if (x.Person.CheckingStatus == 1 && y.Person.CheckingStatus == 1)
            {
                if (x.Person.ResultTime < 1 && y.Person.ResultTime < 1)
                {
                    return x.Person.Name.CompareTo(y.Person.Name);
                }
                else if (x.Person.ResultTime < 1)
                {
                    return 1;
                }
                else if (y.Person.ResultTime < 1)
                {
                    return -1;
                }
                else
                {
                    return x.Person.ResultTime.CompareTo(y.Person.ResultTime);
                }
            }

            return x.Person.Name.CompareTo(y.Person.Name);
        }
    }
}
