/*
 * Loads the match input. ReadAreas first fetches the eight match classes for the current day. It
 * then turns each file line into a region, fetches every listed runner from the database in
 * batches, passes them to each Area, and sorts the regions by name. Problems go into Errors as
 * Finnish messages rather than exceptions. ReadAreas resets Errors and Areas, so it must run
 * before the other members are used. The classes must load before runners are assigned, because an
 * Area rejects runners whose class Id is not in matchCategoriesById.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObriRio.AreaMatch
{
    class AreasReader
    {
        public List<string> Errors { get; private set; }

        public List<Area> Areas { get; private set; }

        /// <summary>
        /// Keyed by category Id. AddCategory uses Add, so two names that resolve to the same Id
        /// would throw ArgumentException.
        /// </summary>
        private Dictionary<int, Category> matchCategoriesById;
        private CompetitionDatabase db;

        public void ReadAreas(string filePath, CompetitionDatabase db)
        {
            Errors = new List<string>();
            Areas = new List<Area>();
            this.db = db;

            ReadMatchCategories();
            string allCompetitionNumbers = ReadAndCreateAreasFromFile(filePath);
            LoadPersonsToAreas(allCompetitionNumbers);
            Areas.Sort((x, y) => { return x.Name.CompareTo(y.Name); });
        }

        public List<Category> GetMatchCategories()
        {
            // Returns a new list on each call. Before ReadAreas runs, matchCategoriesById is null
            // and this throws.
            return matchCategoriesById.Values.ToList();
        }

        private void LoadPersonsToAreas(string allCompetitionNumbers)
        {
            List<Person> persons = new List<Person>();
            // Each batch is joined with commas into its own IN list and queried separately, and
            // the rows from all batches are merged.
            var personNumberBatches = allCompetitionNumbers.ToMaxFirebirdBatch();

            foreach (var batch in personNumberBatches)
            {
                // The IN list holds only integers that CreateArea parsed with int.TryParse.
                string sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPNO IN ({0}) AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                    string.Join(",", batch), Database.CurrentCompetitionDay.CompetitionDay);
                var res = db.GetPersonsBySql(sql);
                if (res != null && res.Any())
                    persons.AddRange(res);
            }

            // If nothing at all was found, this returns before any Area is filled. Every region
            // then keeps empty competitor maps, and no errors are logged for individual numbers.
            if (!persons.Any())
            {
                Errors.Add("Annetuilla kilpailunumeroilla ei löytynyt yhtään kilpailijaa.");
                return;
            }

            Dictionary<int, Person> personsByCompNo = new Dictionary<int, Person>();

            foreach (Person p in persons)
            {
                // When a start number appears more than once, the first runner is kept and each
                // later one is only logged.
                if (personsByCompNo.ContainsKey(p.CompNo))
                {
                    Errors.Add(string.Format("Kilpailunumerolla {0} löytyy useita kilpailijoita", p.CompNo));
                }
                else
                    personsByCompNo.Add(p.CompNo, p);
            }

            foreach (Area a in Areas)
            {
                a.ReadPersonsAndResolveBest(personsByCompNo, matchCategoriesById, Errors);
            }
        }

        /// <summary>
        /// Each line becomes at most one region. The return value joins every region's numbers with
        /// commas, for a single database fetch.
        /// </summary>
        private string ReadAndCreateAreasFromFile(string filePath)
        {
            string allCompetitionNumbers = "";
            using (TextReader tr = new StreamReader(filePath))
            {
                int lineNumber = 1;
                string line;
                while ((line = tr.ReadLine()) != null)
                {
                    Area a = CreateArea(line, lineNumber, ref allCompetitionNumbers);

                    // A blank or all-comma line gives null and is skipped, but lineNumber still
                    // advances so error messages match the file's lines.
                    if(a != null)
                        Areas.Add(a);
                    lineNumber++;
                }
            }

            return allCompetitionNumbers;
        }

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

        private void AddCategory(Category cat, string name)
        {
            if (cat == null)
            {
                Errors.Add(string.Format("Sarjaa {0} ei löytynyt", name));
                return;
            }
            matchCategoriesById.Add(cat.Id, cat);
        }

        /// <summary>
        /// Tries the exact name first, then its lower-case form.
        /// </summary>
        private Category GetCategory(string name)
        {
            var cat = db.GetCategoryByNameOfCurrentDay(name);
            if (cat == null)
                cat = db.GetCategoryByNameOfCurrentDay(name.ToLower());
            return cat;
        }

        /// <summary>
        /// Expects the region name followed by start numbers, all comma-separated. Empty fields are
        /// removed, so the column index counts only non-empty fields. For "North,101,x,103" the
        /// region North gets 101 and 103, and column 3 is logged as invalid.
        /// </summary>
        private Area CreateArea(string line, int lineNumber, ref string allCompetitionNumbers)
        {
            Area a = null;

            string[] values = line.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (values != null)
            {
                int i = 1;
                foreach (string value in values)
                {
                    if (a == null)
                    {
                        a = new Area();
                        a.Name = value;
                    }
                    else
                    {
                        int compNo = 0;
                        bool isCompetitionNumber = int.TryParse(value, out compNo);
                        if (isCompetitionNumber)
                        {
                            a.CompetitionNumbers.Add(compNo);
                            if (allCompetitionNumbers == "")
                                allCompetitionNumbers = compNo.ToString();
                            else
                                allCompetitionNumbers = allCompetitionNumbers + "," + compNo.ToString();
                        }
                        else
                        {
                            Errors.Add(string.Format("Virheellinen arvo rivillä {0} sarakkeessa {1}", lineNumber, i));
                        }
                    }
                    i++;
                }

            }
            return a;
        }
    }
}
