/*
 * Queues check-card print objects on the handler, choosing courses by course, by category, by the
 * current day or by CategoryPrints ids. Each heading is followed by DoCoursePrint, which maps a
 * course's punch codes through handler.CardCodeMap and queues the card-code, control-number and
 * code-table objects. Course and category lookups go through handler.Db. PrintEmitSpikes therefore
 * replaces that database and rebuilds the code map before printing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    internal class EmitPrinter
    {
        /// <summary>
        /// Limits the category list to 10 names per line; for example, 23 names print as lines of
        /// 10, 10 and 3.
        /// </summary>
        private const int MAX_CATS_ON_ONE_LINE = 10;

        public static void PrintCheckCardsOfCategories(DataAccessLayer.Category[] cats, IPrintHandler handler)
        {
            // A null array means all categories of the current day; if that lookup also returns
            // null, nothing is printed.
            if (cats == null)
            {
                cats = handler.Db.GetCategoriesOfCurrentDay();
                if (cats == null)
                {
                    // no categories found, do nothing
                    return;
                }
            }
            
            foreach (Category cat in cats)
            {
                PrintCheckCard(cat, handler);
            }
        }

        public static void PrintCheckCard(Course course, IPrintHandler handler)
        {
            if (course == null)
            {
                return;
            }

            PrintMedias printMedia = handler.PrintMedia;
            // The bold course heading comes before the category list and the code block.
            handler.AddPrintObject(new BoldHeaderPrintObject(handler.GetString("COURSE.Text") + course.Name, false, printMedia, true));

            Category[] categories = handler.Db.GetCategoriesOfCourse(course.Id);
            if (categories != null)
            {
                List<string> catSubcats = new List<string>();
                foreach (Category cat in categories)
                {
                    // A category with several subcategories lists only the subcategories whose
                    // CourseIdList contains this course, as "category-subcategory". Any other
                    // category is listed by its name alone.
                    if (cat.SubCategories.Count > 1)
                    {
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            if (subCat.CourseIdList.Contains(course.Id))
                            {
                                catSubcats.Add(cat.Name + "-" + subCat.Name);
                            }
                        }
                    }
                    else
                    {
                        catSubcats.Add(cat.Name);
                    }
                }

                if (catSubcats.Count > 0)
                {
                    bool first = true;
                    int count = 0;

                    // Each pass of the outer loop builds one line. count carries over, so the
                    // inner loop resumes where the previous line stopped.
                    while (count < catSubcats.Count)
                    {
                        int num = 0;
                        string str = "";
                        for (; count < catSubcats.Count; count++)
                        {
                            // Stops before adding an 11th name; count is not advanced, so that
                            // name starts the next line.
                            if (num == MAX_CATS_ON_ONE_LINE)
                            {
                                break;
                            }
                            if (num > 0)
                            {
                                // Names on a line are joined with " , ".
                                str += " , ";
                            }
                            str += catSubcats[count];
                            num++;
                        }
                        // Every line is queued as a data pair with an empty label at the same
                        // position, whichever line it is.
                        if (first)
                        {
                            first = false;
                            handler.AddPrintObject(new DataPairPrintObject("", str, 3, 15, 1, printMedia));
                        }
                        else
                        {
                            handler.AddPrintObject(new DataPairPrintObject("", str, 3, 15, 1, printMedia));
                        }
                    }
                }
            }

            // The code block is printed even when no categories were found for the course.
            DoCoursePrint(course, handler);
        }

        public static void PrintCheckCard(Category cat, IPrintHandler handler)
        {
            if (cat == null)
            {
                return;
            }

            PrintMedias printMedia = handler.PrintMedia;

            for (int j = 0; j < cat.SubCategories.Count; j++)
            {
                // Every subcategory is visited; a subcategory whose course lookup returns null
                // adds nothing.
                SubCategory subCat = cat.SubCategories.Values[j];
                Course[] courses = handler.Db.GetCoursesOfSubcategory(subCat.Id);

                if (courses != null)
                {
                    string catName = cat.Name;
                    // A subcategory with an empty name leaves the plain category name in the
                    // heading.
                    if (subCat.Name != "")
                    {
                        catName = catName + "-" + subCat.Name;
                    }

                    for (int i = 0; i < courses.Length; i++)
                    {
                        Course course = courses[i];
                        // One heading per course, each followed by that course's code block.
                        handler.AddPrintObject(new HeaderPrintObject(handler.GetString("CATEGORY2.Text") + catName + "   " + handler.GetString("COURSE.Text") + course.Name, false, printMedia, true));
                        DoCoursePrint(course, handler);
                    }
                }
            }
        }

        public static void PrintCheckCardsOfCourses(IPrintHandler handler)
        {
            Course[] courses = handler.Db.GetCoursesOfCurrentDay();
            if (courses == null)
            {
                return;
            }

            foreach (Course course in courses)
            {
                PrintCheckCard(course, handler);
            }
        }

        public static void PrintEmitSpikes(CommunicationClasses.CategoryPrints[] cats, Dictionary<int, DataAccessLayer.Category> localDb, CompetitionDatabase compDb, IPrintHandler handler)
        {
            // This must happen before any PrintCheckCard call, because the headings read
            // categories and courses from handler.Db and DoCoursePrint reads handler.CardCodeMap.
            handler.Db = compDb; // set false database to print handler, categories are read from this object
            handler.InitializeCardCodeMap();

            if (cats != null && cats.Length > 0)
            {
                DataAccessLayer.Category cat;
                foreach (CommunicationClasses.CategoryPrints cp in cats)
                {
                    cat = null;
                    // When localDb is given it is the only source; an id missing from it leaves
                    // cat null, the category is skipped, and compDb is not consulted.
                    if (localDb != null)
                    {
                        localDb.TryGetValue(cp.CategoryId, out cat); // uses treeview categories
                    }
                    else if (compDb != null)
                    {
                        cat = compDb.GetCategoryByPrimayKey(cp.CategoryId); // uses db connection API categories
                    }
                    if (cat != null)
                    {
                        PrintCheckCard(cat, handler);
                    }
                }
            }
        }

        static void DoCoursePrint(Course course, IPrintHandler handler)
        {
            // An empty object separates the heading from the code block.
            handler.AddPrintObject(new EmptyPrintObject());

            ArrayList codes = new ArrayList();
            Dictionary<int, int> punchedCodesNumbers = new Dictionary<int, int>();

            SortedList<int, Controlpoint> cps = course.ControlPoints;
            for (int i = 0; i < cps.Count; i++)
            {
                Controlpoint cp = cps.Values[i];
                for (int j = 0; j < cp.Punchcodes.Count; j++)
                {
                    int code = (int)cp.Punchcodes[j];
                    // Punch codes with no entry in CardCodeMap are left out of the card codes and
                    // the numbering.
                    if (handler.CardCodeMap.ContainsKey(code))
                    {
                        int cardcode = (int)handler.CardCodeMap[code];
                        // Each card code is kept once, in the order it is first reached across the
                        // sorted controls.
                        if (!codes.Contains(cardcode))
                        {
                            codes.Add(cardcode);

                            // increase number, first control is 1, punched codes are 1 based
                            try
                            {
                                if (!punchedCodesNumbers.ContainsKey(cardcode))
                                {
                                    // The number is the 1-based index of the first control that
                                    // produced this card code; for example, the third control
                                    // gives 3. Any error here is swallowed, so the code stays
                                    // listed without a number.
                                    punchedCodesNumbers.Add(cardcode, cps.IndexOfValue(cp) + 1);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            // Each object is queued only when it has content.
            if (codes.Count > 0)
            {
                handler.AddPrintObject(new CheckCardPrintObject(codes));
            }
            if (punchedCodesNumbers.Count > 0)
            {
                handler.AddPrintObject(new CheckCardNumbersPrintObject(punchedCodesNumbers));
            }

            for (int i = 0; i < cps.Count; i++)
            {
                // The header row is queued just before the first control row, so a course with no
                // controls gets neither.
                if (i == 0)
                {
                    handler.AddPrintObject(new CodesPrinter(null, 0, handler.GetString("CONTROLCODE.Text"), handler.GetString("PUNCHCODE.Text")));
                }
                Controlpoint cp = cps.Values[i];
                // Control rows are numbered from 1 in sorted order.
                handler.AddPrintObject(new CodesPrinter(cp, i + 1));
            }
        }
    }
}
