/*
 * Holds one area's competitors by match category and its match totals. ReadPersonsAndResolveBest
 * looks up each of the area's competition numbers and files the person under its category.
 * ResolveBest then splits each category into up to three scoring competitors and the rest.
 * PointsCalculator later reads BestCompetitors and writes Points, Position and the place counts,
 * which stay zero until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;

namespace ObriRio.AreaMatch
{
    public class Area
    {
        public string Name { get; set; }
        public int Position { get; set; }
        /// <summary>
        /// Sum over all categories that PointsCalculator adds to, so it is only right after a
        /// single calculation run.
        /// </summary>
        public int Points { get; set; }
        public int FirstPositions { get; set; }
        public int SecondPositions { get; set; }
        public int ThirdPositions { get; set; }

        public List<int> CompetitionNumbers { get; set; }

        /// <summary>
        /// Holds every matched person until ResolveBest cuts each list to at most three; these
        /// wrapper objects are the ones that later receive points and positions.
        /// </summary>
        public Dictionary<Category, List<PersonPointsWrapper>> BestCompetitors { get; set; }
        /// <summary>
        /// Non-scoring competitors sorted by name, held as new wrappers that never receive points.
        /// </summary>
        public Dictionary<Category, List<PersonPointsWrapper>> RestCompetitors { get; set; }
        public Dictionary<Category, List<PersonPointsWrapper>> AllCompetitors { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Area()
        {
            this.CompetitionNumbers = new List<int>();

            this.BestCompetitors = new Dictionary<Category, List<PersonPointsWrapper>>();
            this.RestCompetitors = new Dictionary<Category, List<PersonPointsWrapper>>();
            this.AllCompetitors = new Dictionary<Category, List<PersonPointsWrapper>>();
        }

        /// <summary>
        /// Map persons read from somewhere (whether filename, database or whatever)
        /// to area and match category and pick three best of each category (for match race).
        /// </summary>
        /// <param name="personsByCompNo"></param>
        /// <param name="matchCategoriesById"></param>
        public void ReadPersonsAndResolveBest(Dictionary<int, Person> personsByCompNo, Dictionary<int, Category> matchCategoriesById, List<string> Errors)
        {
            // A number without a person, or a person outside the match categories, is reported in
            // Errors and skipped.
            foreach (int no in this.CompetitionNumbers)
            {
                if (personsByCompNo.ContainsKey(no))
                {
                    Person p = personsByCompNo[no];
                    if (matchCategoriesById.ContainsKey(p.CategoryId))
                    {
                        this.AddPerson(p, matchCategoriesById[p.CategoryId]);
                    }
                    else
                    {
                        Errors.Add(String.Format("Kilpailija {0} ei kuulu mihinkään alueottelusarjoista (H14, H13, H12, H10RR, D14, D13, D12, D10RR)", p));
                    }
                }
                else
                {
                    Errors.Add(String.Format("Kilpailusta ei löydy kilpailijaa kilpailunumerolla {0}", no));
                }
            }
            // Called once after all persons are added; a second call on the same Area throws when
            // ResolveBest adds an existing category to RestCompetitors.
            this.ResolveBest();
        }

        /// <summary>
        /// Add a person to competitors of the area
        /// </summary>
        /// <param name="p"></param>
        /// <param name="cat"></param>
        private void AddPerson(Person p, Category cat)
        {
            if (this.BestCompetitors.ContainsKey(cat))
            {
                this.BestCompetitors[cat].Add(new PersonPointsWrapper(p));
            }
            else
            {
                List<PersonPointsWrapper> list = new List<PersonPointsWrapper>();
                list.Add(new PersonPointsWrapper(p));
                this.BestCompetitors.Add(cat, list);
            }
        }

        /// <summary>
        /// Keep 3 best of each of the match categories and the rest separately, if not disqualified
        /// </summary>
        private void ResolveBest()
        {
            List<Category> categoryList = new List<Category>();
            // Keys are copied because the loop assigns BestCompetitors[cat] while iterating.
            categoryList.AddRange(this.BestCompetitors.Keys);
            foreach (Category cat in categoryList)
            {
                List<PersonPointsWrapper> best = new List<PersonPointsWrapper>();
                List<PersonPointsWrapper> rest = new List<PersonPointsWrapper>();
                List<PersonPointsWrapper> all = new List<PersonPointsWrapper>();
                this.BestCompetitors[cat].Sort(ResultsSorter);
                int found = 0;
                foreach (PersonPointsWrapper l in this.BestCompetitors[cat])
                {
                    // found counts every entry, so best takes only sorted places one to three that
                    // have a positive time; e.g. name-ordered times 0, 500, 600, 700 give best 500
                    // and 600.
                    if (l.Person.ResultTime > 0 && found < 3)
                    {
                        best.Add(l);
                    }
                    else
                    {
                        // rest and all get new wrappers while best keeps the originals, so only
                        // best carries calculated points.
                        rest.Add(new PersonPointsWrapper(l.Person));
                    }
                    all.Add(new PersonPointsWrapper(l.Person));
                    found += 1;
                }
                this.BestCompetitors[cat] = best;
                rest.Sort(delegate(PersonPointsWrapper x, PersonPointsWrapper y)
                {
                    return x.Person.Name.CompareTo(y.Person.Name);
                });
                this.RestCompetitors.Add(cat, rest);
                all.Sort(delegate(PersonPointsWrapper x, PersonPointsWrapper y)
                {
                    return x.Person.Name.CompareTo(y.Person.Name);
                });
                this.AllCompetitors.Add(cat, all);
            }
        }

        /// <summary>
        /// When both have CheckingStatus 1, a ResultTime below 1 means no result and sorts after
        /// any real time, e.g. 0 against 3600 returns 1; two without results, or any pair where a
        /// status differs from 1, compare by name.
        /// </summary>
        public static int ResultsSorter(PersonPointsWrapper x, PersonPointsWrapper y)
        {
            if (x.Person.CheckingStatus == 1 && y.Person.CheckingStatus == 1)
            {
                if (x.Person.ResultTime < 1 && y.Person.ResultTime < 1)
                {
                    return x.Person.Name.CompareTo(y.Person.Name);
                }
                if (x.Person.ResultTime < 1)
                {
                    return 1;
                }
                if (y.Person.ResultTime < 1)
                {
                    return -1;
                }
                return x.Person.ResultTime.CompareTo(y.Person.ResultTime);
            }
            else
            {
                return x.Person.Name.CompareTo(y.Person.Name);
            }
        }

      
    }
}
