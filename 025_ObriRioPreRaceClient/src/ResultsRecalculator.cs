/*
 * Recalculates the results of every competitor in a given set of courses and, if anything changes,
 * offers the changes for saving. Start drives one run: it loads the courses, their categories and
 * the competing persons of the current day, wraps each person that has results in a
 * CalculationManager.ResultsRecalculator, runs each calculation and builds a text report of the
 * differences. The report goes to the observer's CanSave, and if that accepts, the changed results
 * are written. The calculators call back into this object through ICalculationDataProvider for
 * course controlpoints and categories, while progress, completion and errors all go to the
 * observer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// One instance serves one run: the collections are filled by Start and never cleared.
    /// </summary>
    public class ResultsRecalculator : ICalculationDataProvider
    {
        private CompetitionDatabase db;
        /// <summary>
        /// Ids of the courses to recalculate; the list must be non-empty and free of repeats, since
        /// each id is added to the courses dictionary with Add, which throws on a repeated key.
        /// </summary>
        private List<int> courseIdList;
        /// <summary>
        /// Receives progress, the report, the save question and the outcome; without it Start does
        /// nothing.
        /// </summary>
        private IResultsRecalculatorObserver observer;
        /// <summary>
        /// Used both by the calculators and for formatting result times in the report.
        /// </summary>
        private Competition.TimingAccuracy timingAccuracy;

        /// <summary>
        /// Courses and categories loaded in Start, keyed by id, answer the ICalculationDataProvider
        /// lookups.
        /// </summary>
        Dictionary<int, Course> courses;
        Dictionary<int, Category> categories;
        /// <summary>
        /// competitors holds one calculator per person with stored results; modifiedPersons holds
        /// those whose recalculation differs from the stored values, and only these are saved.
        /// </summary>
        List<CalculationManager.ResultsRecalculator> competitors;
        List<CalculationManager.ResultsRecalculator> modifiedPersons;

        /// <summary>
        /// Accumulates the differences shown in CanSave; DoSave empties it and reuses it to collect
        /// save failures.
        /// </summary>
        private string report ="";

        /// <summary>
        /// Stores the arguments without checking them; Start validates the observer and course
        /// list.
        /// </summary>
        public ResultsRecalculator(CompetitionDatabase db, List<int> courses, IResultsRecalculatorObserver observer, Competition.TimingAccuracy timingAccuracy)
        {
            this.db = db;
            this.courseIdList = courses;
            this.observer = observer;
            this.timingAccuracy = timingAccuracy;

            this.courses = new Dictionary<int, Course>();
            this.categories = new Dictionary<int, Category>();
            this.competitors = new List<CalculationManager.ResultsRecalculator>();
            this.modifiedPersons = new List<CalculationManager.ResultsRecalculator>();
        }

        /// <summary>
        /// Stops early with Done(false) when no competitor has results or nothing changed. If the
        /// observer declines in CanSave, neither Done nor Error is called. Any exception thrown
        /// during the run is passed to Error as its message.
        /// </summary>
        public void Start()
        {
            try
            {
                if (observer == null)
                    return;

                // Check for any errors in parameters

                // There must be at least one course
                if (courseIdList == null || courseIdList.Count <1)
                {
                    // Error gets false here and in the catch, and true only when saving fails,
                    // together with the failure report.
                    observer.Error("No defined courses",false);
                    return;
                }


                // Fetch courses, categories and competitors
                FetchCoursesAndCategoriesAndCompetitors();
                if (competitors.Count < 1)
                {
                    observer.Done(false);
                    return;
                }

                // Recalculate and form report
                RecalculateAndFormReport();
                if (modifiedPersons.Count < 1)
                {
                    observer.Done(false);
                    return;
                }


                // Ask if user wants to save
                if (observer.CanSave(report))
                {
                    // Save and send result to observer
                    if (DoSave())
                        observer.Done(true);
                    else
                        observer.Error(report, true);
                }
            }
            catch(Exception exc)
            {
                if (observer != null)
                    observer.Error(exc.Message, false);
                return;
            }
        }

        /// <summary>
        /// Maps each controlpoint of the course to whether its IsMeaningful value is above 0. When
        /// a controlpoint occurs more than once, the first entry in enumeration order decides the
        /// value.
        /// </summary>
        private Dictionary<Controlpoint, bool> GetControlpointInfos(Course c)
        {
            Dictionary<Controlpoint, bool> checkControlpoints = new Dictionary<Controlpoint, bool>();
            foreach (Course.ControlpointInfo ci in c.ControlpointInfos.Values)
            {
                if (!checkControlpoints.ContainsKey(ci.Controlpoint))
                    checkControlpoints.Add(ci.Controlpoint, ci.IsMeaningful > 0);
            }

            return checkControlpoints;
        }

        /// <summary>
        /// Persons without stored results are skipped and never recalculated. The calculator
        /// receives this object as its data provider and the course's controlpoint map, which is
        /// built once per course.
        /// </summary>
        private void AddCompetitor(Person p, Category cat, Course course, Dictionary<Controlpoint, bool> checkControlpoints)
        {
            //Fetch results
            Results[] res = db.GetResultsOfPerson(p.Id);
            if (res != null && res.Length > 0)
            {
                CalculationManager.ResultsRecalculator calcRes = CalculationManager.ResultsRecalculator.Create(p, res, cat.Id, course.Id, this, "250 NOT FOUND", this.timingAccuracy, checkControlpoints);
                this.competitors.Add(calcRes);
            }
        }

        /// <summary>
        /// Persons whose status is not started or not set are left out; every other status is
        /// recalculated.
        /// </summary>
        private bool IsCompeting(Person p)
        {
            return p.CheckingStatus != (int)Person.CHECKING_STATUS_NOT_STARTED &&
                   p.CheckingStatus != (int)Person.CHECKING_STATUS_NOT_SET;
        }

        /// <summary>
        /// For each course in the list, loads the course, its categories and the persons of each
        /// category for the current day, and selects the competing ones.
        /// </summary>
        private void FetchCoursesAndCategoriesAndCompetitors()
        {
            foreach (int courseId in courseIdList)
            {
                // Database fetch -> course information
                Course course = db.GetCourseByPrimaryKey(courseId);
                if (course != null)
                {
                    Dictionary<Controlpoint, bool> checkControlpoints = GetControlpointInfos(course);
                    this.courses.Add(courseId, course);

                    // Database fetch -> category information
                    Category[] cats = db.GetCategoriesOfCourse(courseId);
                    if (cats != null)
                    {
                        foreach (Category cat in cats)
                        {
                            // A category returned for several courses is processed only with the
                            // first of them, so its competitors are calculated with that course's
                            // id and controlpoint map.
                            if (!categories.ContainsKey(cat.Id))
                            {
                                categories.Add(cat.Id, cat);

                                // Database fetch -> competitors
                                Person[] competitors = db.GetPersonsOfCurrentDay(cat.Id, "");
                                if (competitors != null)
                                {
                                    // With more than one subcategory, a person must belong to the
                                    // subcategory being examined; with a single subcategory,
                                    // membership is not checked.
                                    if (cat.SubCategories.Count > 1)
                                    {
                                        foreach (SubCategory subCat in cat.SubCategories.Values)
                                        {
                                            // When a subcategory lists several courses, persons
                                            // are also matched against each listed course id, yet
                                            // AddCompetitor still receives the outer course.
                                            // Example: ids 10 and 11 listed and a person on course
                                            // 11 match only in the pass for 11, so with distinct
                                            // ids each person is added at most once per
                                            // subcategory.
                                            if (subCat.CourseIdList.Count > 1)
                                            {
                                                foreach (int subId in subCat.CourseIdList)
                                                {
                                                    foreach (Person p in competitors)
                                                    {
                                                        if (IsCompeting(p) && p.CourseId == subId && p.SubCategoryId == subCat.Id)
                                                            AddCompetitor(p, cat, course, checkControlpoints);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                foreach (Person p in competitors)
                                                {
                                                    if (IsCompeting(p) && p.SubCategoryId == subCat.Id)
                                                        AddCompetitor(p, cat, course, checkControlpoints);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Single subcategory -> no subcategory check needed
                                        SubCategory subCat = cat.SubCategories.Values[0];
                                        if (subCat.CourseIdList.Count > 1)
                                        {
                                            foreach (int subId in subCat.CourseIdList)
                                            {
                                                foreach (Person p in competitors)
                                                {
                                                    if (IsCompeting(p) && p.CourseId == subId)
                                                        AddCompetitor(p, cat, course, checkControlpoints);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // One subcategory listing at most one course: every
                                            // competing person of the category is taken.
                                            foreach (Person p in competitors)
                                            {
                                                if (IsCompeting(p))
                                                    AddCompetitor(p, cat, course, checkControlpoints);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs each calculator and appends to the report a header from the calculator's ToString,
        /// then the current and new result time, penalty and status, and a note when the split
        /// times differ. report_printed keeps the header to one per person and marks the person as
        /// modified. Failed calculations add an error entry but never count as a modification, and
        /// each person advances the progress by one step.
        /// </summary>
        private void RecalculateAndFormReport()
        {
            this.observer.Progress(competitors.Count, observer.GetLanguageString("CALCULATING_RESULTS.Text"));
            foreach (CalculationManager.ResultsRecalculator calcResult in competitors)
            {
                if (calcResult.Calculate())
                {
                    bool report_printed = false;

                    // Report modifications
                    // Result time
                    if (calcResult.NewResultTime != calcResult.OriginalResultTime)
                    {
                        report = report +
                                    Utilities.NewLine() +
                                    calcResult.ToString() +
                                    Utilities.NewLine();
                        report_printed = true;
                        report = report + observer.GetLanguageString("CURRENT_RESULT.Text") + ": " + Utilities.GetTime(calcResult.OriginalResultTime, (int)this.timingAccuracy, false) + Utilities.NewLine();
                        report = report + observer.GetLanguageString("NEW_CALCULATED_RESULT.Text") + ": " + Utilities.GetTime(calcResult.NewResultTime, (int)this.timingAccuracy, false) + Utilities.NewLine();
                    }

                    // Penalty
                    if (calcResult.NewPenalty != calcResult.OriginalPenalty)
                    {
                        if (report_printed == false)
                        {
                            report = report +
                                        Utilities.NewLine() +
                                        calcResult.ToString() +
                                        Utilities.NewLine();
                            report_printed = true;
                        }
    
                        report = report + observer.GetLanguageString("CURRENT_PENALTY.Text") + ": " + Utilities.GetTimeFromSeconds(calcResult.OriginalPenalty, false) + Utilities.NewLine();
                        report = report + observer.GetLanguageString("NEW_CALCULATED_PENALTY.Text") + ": " + Utilities.GetTimeFromSeconds(calcResult.NewPenalty, false) + Utilities.NewLine();
                    }

                    // Status
                    if (calcResult.NewCheckingStatus != calcResult.OriginalCheckingStatus)
                    {
                        if (report_printed == false)
                        {
                            report = report +
                                        Utilities.NewLine() +
                                        calcResult.ToString() +
                                        Utilities.NewLine();
                            report_printed = true;
                        }
                        report = report + observer.GetLanguageString("CURRENT_STATUS.Text") + ": " + GetPersonStatusText(calcResult.OriginalCheckingStatus) + Utilities.NewLine();
                        report = report + observer.GetLanguageString("NEW_CALCULATED_STATUS.Text") + ": " + GetPersonStatusText(calcResult.NewCheckingStatus) + Utilities.NewLine();
                        // DoSave keeps an OK status regardless of the new one, and the report
                        // tells the user so.
                        if (calcResult.OriginalCheckingStatus == (int)Person.CHECKING_STATUS_OK)
                        {
                            report = report + observer.GetLanguageString("CURRENT_STATUS_IS_KEPT.Text") + Utilities.NewLine();
                        }
                    }

                    // Results (the actual split times)
                    if (this.ResultsModified(calcResult.NewResults, calcResult.OriginalResults))
                    {
                        if (report_printed == false)
                        {
                            report = report +
                                        Utilities.NewLine() +
                                        calcResult.ToString() +
                                        Utilities.NewLine();
                            report_printed = true;
                        }
                        report = report + observer.GetLanguageString("SPLIT_TIMES_UPDATED.Text") + Utilities.NewLine();
                    }

                    //Store modified
                    if (report_printed)
                        this.modifiedPersons.Add(calcResult);
                }
                else
                {
                    report = report +
                                Utilities.NewLine() +
                                calcResult.ToString() +
                                Utilities.NewLine();
                    report = report + observer.GetLanguageString("CALCULATION_FAILED.Text") + " " + observer.GetLanguageString("ERROR.Text") + ": " + calcResult.Message + Utilities.NewLine() + Utilities.NewLine();
                }
                observer.Step();
            }

        }

        /// <summary>
        /// Writes each modified person's recalculated results, status, penalty and result time with
        /// AddFinalResults. A failure is added to the report and the loop continues with the next
        /// person; the return is false if any save failed.
        /// </summary>
        private bool DoSave()
        {
            this.report = "";
            bool error = false;
            observer.Progress(modifiedPersons.Count, observer.GetLanguageString("RUNNERREGISTER_SAVING_INFORMATION.Text"));
            int status;
            foreach (CalculationManager.ResultsRecalculator calcResult in modifiedPersons)
            {
                status = calcResult.NewCheckingStatus;
                // Example: stored status OK and a different recalculated status save OK; every
                // other combination saves the recalculated status.
                if (calcResult.NewCheckingStatus != (int)Person.CHECKING_STATUS_OK && calcResult.OriginalCheckingStatus == (int)Person.CHECKING_STATUS_OK)
                {
                    status = (int)Person.CHECKING_STATUS_OK;
                }
                if (!this.db.AddFinalResults(calcResult.NewResults, status, calcResult.CheckingDescription, calcResult.CardReadingTime, calcResult.NewResultTime, calcResult.NewPenalty, "", "", "", false))
                {
                    error = true;
                    this.report = this.report + calcResult.ToString() + "  " + observer.GetLanguageString("SAVING_FAILED.Text") + Utilities.NewLine();
                }
                observer.Step();
            }

            return !error;
        }

        /// <summary>
        /// Turns a checking status code into its short text from the observer's language strings;
        /// codes outside 0 to 5 give an empty string.
        /// </summary>
        private string GetPersonStatusText(int checkingStatus)
        {
            switch (checkingStatus)
            {
                case 2:
                    return observer.GetLanguageString("DISQUALIFIED_SHORT2.Text");
                case 4:
                    return observer.GetLanguageString("DISQUALIFICATION_PROPOSAL_SHORT.Text");
                case 3:
                    return observer.GetLanguageString("DNF_SHORT2.Text");
                case 0:
                    return observer.GetLanguageString("OPEN_SHORT2.Text");
                case 5:
                    return observer.GetLanguageString("DNS_SHORT.Text");
                case 1:
                    return observer.GetLanguageString("STATUS_ACCEPTED.Text");
                default :
                    return "";
            }
        }

        /// <summary>
        /// Returns true when exactly one array is null, the lengths differ, or any pair at the same
        /// index differs by the Results type's != operator; two null arrays count as unchanged.
        /// </summary>
        private bool ResultsModified(Results[] res1, Results[] res2)
        {
            if (res1 == null && res2 == null)
                return false;
            if (res1 == null)
                return true;
            if (res2 == null)
                return true;
            if (res1.Length != res2.Length)
                return true;
            for (int i = 0; i < res1.Length; i++)
            {
                if (res1[i] != res2[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Called by the calculators; returns null for a course id not loaded in this run.
        /// </summary>
        public SortedList<int, Controlpoint> GetControlpoints(int courseId)
        {
            if(this.courses != null && courses.ContainsKey(courseId))
                return courses[courseId].ControlPoints;
            else
                return null;
        }

        /// <summary>
        /// Same lookup for categories; ids not loaded in this run give null.
        /// </summary>
        public Category GetCategory(int categoryId)
        {
            if (categories != null && categories.ContainsKey(categoryId))
                return categories[categoryId];
            else
                return null;
        }


    }
}
