/*
 * Builds the list of areas for the area match from a comma-separated file and the competition
 * database. ReadAreas must run first: it resets Errors and Areas, stores the database and loads
 * the eight match categories. It then parses the file into areas while collecting all competition
 * numbers, fetches those persons in one query and hands them to each area. Errors gathers every
 * problem instead of stopping, and the areas end up sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using System.IO;

namespace ObriRio.AreaMatch
{
    class AreasReader
    {
        /// <summary>
        /// Errors encountered in reading the file
        /// </summary>
        public List<string> Errors { get; private set; }

        public List<Area> Areas { get; private set; }

        /// <summary>
        /// Match categories that were found, keyed by Category.Id; a missing one is only reported,
        /// so this can hold fewer than eight.
        /// </summary>
        private Dictionary<int, Category> matchCategoriesById;
        private CompetitionDatabase db;

        /// <summary>
        /// Read the areas from file
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="db">Database</param>
        public void ReadAreas(string filePath, CompetitionDatabase db)
        {
            // Errors must exist before ReadMatchCategories, which reports missing categories into
            // it, and db must be set before any lookup.
            this.Errors = new List<string>();
            this.Areas = new List<Area>();
            this.db = db;
            this.ReadMatchCategories();

            string allCompetitionNumbers = this.ReadAndCreateAreasFromFile(filePath);
            this.LoadPersonsToAreas(allCompetitionNumbers);

            this.Areas.Sort(delegate(Area x, Area y) { return x.Name.CompareTo(y.Name); });
        }

        /// <summary>
        /// Only valid after ReadAreas has filled the dictionary; returns a new list on each call.
        /// </summary>
        public List<Category> GetMatchCategories()
        {
            return this.matchCategoriesById.Values.ToList<Category>();
        }

        private void LoadPersonsToAreas(string allCompetitionNumbers)
        {
            // allCompetitionNumbers is the comma-joined list built by CreateArea, e.g. 12,15,31,
            // placed into the IN clause; the day filter comes from Database.CurrentCompetitionDay.
            string sql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, "
                + "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd "
                + "WHERE pd.COMPNO IN ({0}) AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                allCompetitionNumbers,
                Database.CurrentCompetitionDay.CompetitionDay);

            Person[] persons = this.db.GetPersonsBySql(sql);
            // A null result is reported once and no area gets persons, so ResolveBest is not run
            // either.
            if (persons == null)
            {
                this.Errors.Add("Annetuilla kilpailunumeroilla ei löytynyt yhtään kilpailijaa.");
                return;
            }
            Dictionary<int, Person> personsByCompNo = new Dictionary<int, Person>();
            foreach (Person p in persons)
            {
                // On a duplicate competition number the first person is kept and each later one is
                // reported.
                if (personsByCompNo.ContainsKey(p.CompNo))
                {
                    this.Errors.Add(String.Format("Kilpailunumerolla {0} löytyy useita kilpailijoita", p.CompNo));
                }
                else
                {
                    personsByCompNo.Add(p.CompNo, p);
                }
            }
            foreach (Area a in this.Areas)
            {
                a.ReadPersonsAndResolveBest(personsByCompNo, this.matchCategoriesById, this.Errors);
            }
        }

        private string ReadAndCreateAreasFromFile(string filePath)
        {
            string allCompetitionNumbers = "";
            using (TextReader textReader = new StreamReader(filePath))
            {
                // Line numbers start at 1 and count blank lines too, so they match the file's own
                // lines.
                int lineNumber = 1;
                string line;
                while ((line = textReader.ReadLine()) != null)
                {
                    Area a = this.CreateArea(line, lineNumber, ref allCompetitionNumbers);
                    // CreateArea returns null for a line with no non-empty fields, so blank lines
                    // add no area.
                    if (a != null)
                    {
                        this.Areas.Add(a);
                    }
                    lineNumber += 1;
                }
            }
            return allCompetitionNumbers;
        }

        /// <summary>
        /// Get categories H_ and D_ 14-12 and H_ and D_ 10RR
        /// </summary>
        private void ReadMatchCategories()
        {
            matchCategoriesById = new Dictionary<int, Category>();
            AddCategory(GetCategory("H14"), "H14");
            AddCategory(GetCategory("H13"), "H13");
            AddCategory(GetCategory("H12"), "H12");
            AddCategory(GetCategory("H10RR"), "H10RR");
            AddCategory(GetCategory("D14"), "D14");
            AddCategory(GetCategory("D13"), "D13");
            AddCategory(GetCategory("D12"), "D12");
            AddCategory(GetCategory("D10RR"), "D10RR");
        }

        private void AddCategory(Category cat, String name)
        {
            if (cat == null)
            {
                this.Errors.Add(String.Format("Sarjaa {0} ei löytynyt", name));
            }
            else
            {
                // Dictionary.Add throws if two names resolve to the same Id.
                this.matchCategoriesById.Add(cat.Id, cat);
            }
        }

        private Category GetCategory(String name)
        {
            // Falls back to the lowercase name when the exact name is not found, e.g. h14 for H14.
            Category cat = this.db.GetCategoryByNameOfCurrentDay(name);
            if (cat == null)
            {
                cat = this.db.GetCategoryByNameOfCurrentDay(name.ToLower());
            }
            return cat;
        }

        /// <summary>
        /// Create area if the line defines one; also records competition numbers
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineNumber"></param>
        /// <param name="allCompetitionNumbers"></param>
        /// <returns></returns>
        private Area CreateArea(String line, int lineNumber, ref string allCompetitionNumbers)
        {
            Area ret = null;
            // Empty fields are dropped, so column counts only non-empty items, e.g. in
            // "North,,12,x" the x is reported as column 3.
            String[] items = line.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
            Int32 no;
            if (items != null)
            {
                int column = 1;
                foreach (String s in items)
                {
                    // The first item always becomes the name, even if it is numeric; later items
                    // must parse as integers.
                    if (ret == null)
                    {
                        ret = new Area();
                        ret.Name = s;
                    }
                    else if (Int32.TryParse(s, out no))
                    {
                        ret.CompetitionNumbers.Add(no);
                        // Numbers from all lines accumulate in the shared ref string, e.g.
                        // "North,12,15" then "South,31" yield 12,15,31.
                        if (allCompetitionNumbers == "")
                        {
                            allCompetitionNumbers = no.ToString();
                        }
                        else
                        {
                            allCompetitionNumbers = allCompetitionNumbers + "," + no.ToString();
                        }
                    }
                    else
                    {
                        this.Errors.Add(String.Format("Virheellinen arvo rivillä {0} sarakkeessa {1}",
                            lineNumber,
                            column));
                    }
                    column += 1;
                }
            }
            return ret;
        }
    }
}
