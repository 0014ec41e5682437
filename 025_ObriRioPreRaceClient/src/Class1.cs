/*
 * Holds what a concrete draw in doRaffle needs (database, category, numbering order type and
 * numbers to skip) and offers the steps such a draw can combine. The static routines move persons
 * from a competitors list into an order list at random. DoChecks validates start times and number
 * ranges, and SetCompNoOrder sorts and numbers a list. Questions and order dialogs are shown
 * through delegates, and the draw then blocks on a status field that only Continue changes, so
 * Continue must be called from elsewhere while the draw waits. The comparer classes supply the
 * orderings used for numbering and for start lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient
{

    /// <summary>
    /// Summary description for RaffleBase.
    /// </summary>
    public abstract class RaffleBase
    {
        /// <summary>
        /// Passed with each lookup in GetString to choose the language of the messages.
        /// </summary>
        protected string languageCode = "";

        private enum WaitStatus { waiting, canContinue, stopRequested }
        /// <summary>
        /// Set to waiting before a dialog delegate runs and changed only by Continue; Confirm and
        /// DoRaffleDialog poll it to learn the user's answer.
        /// </summary>
        private WaitStatus waitStatus;

        protected ObriRio.DataAccessLayer.CompetitionDatabase db;
        /// <summary>
        /// When this is null, Confirm returns true at once, so every check question counts as
        /// accepted.
        /// </summary>
        protected GetConfirmation getConfirmation;
        protected RaffleStatusRequest request;
        protected LanguageHandling.LanguageHandler langHandler;
        /// <summary>
        /// When null, the DoRaffleDialog overload without fixed competitors accepts the order
        /// without showing anything; raffleForm2 below works the same for the other overloads.
        /// </summary>
        protected ShowRaffleOrderChangeForm raffleForm;
        protected ShowRaffleOrderChangeForm2 raffleForm2;
        protected int waveSize = 1;
        /// <summary>
        /// When true, DoChecks does not ask about a zero starting interval.
        /// </summary>
        protected bool sameStartTimes;
        protected ObriRio.DataAccessLayer.Category cat;
        protected ObriRio.DataAccessLayer.RunnerRegisterDatabase licenseDb;
        protected Dictionary<int, ObriRio.DataAccessLayer.RunnerRegisterPerson> rankingPoints = null;
        /// <summary>
        /// Chooses how SetCompNoOrder numbers; with the default raffle value that method leaves the
        /// list untouched.
        /// </summary>
        protected CompetitionNumberOrderType compNoOrderType = CompetitionNumberOrderType.raffle;
        /// <summary>
        /// DoChecks measures each subcategory's first start from this time to find whether the last
        /// start lies 24 hours or more later.
        /// </summary>
        protected TimeSpan competitionStarttime;
        /// <summary>
        /// Numbers passed over when numbering and when DoChecks works out the highest number used;
        /// null or empty means no gaps.
        /// </summary>
        protected List<int> unusedNumbers = null;

        protected RaffleBase()
        {
        }

        public bool SameStartTimes
        {
            get { return this.sameStartTimes; }
        }

        /// <summary>
        /// Tells whether the order dialog with fixed competitors is worth showing: two persons with
        /// one fixed gives true, two with none gives false, and a null for either list gives false.
        /// </summary>
        protected bool IsChangeDialogNeeded(System.Collections.ArrayList list, System.Collections.ArrayList fixedList)
        {
            if (list == null || fixedList == null)
                return false;
            if (list.Count < 2)  // No need for complicated stuff with less than 2 persons
                return false;
            if (list.Count == 2 && fixedList.Count == 0) // No need for complicated stuff with only two pers n no fixed pers
                return false;
            return true;
        }

        protected bool IsChangeDialogNeeded(System.Collections.ArrayList list)
        {
            if (list == null)
                return false;
            if (list.Count < 3)  // No need for complicated stuff with less than 3 persons
                return false;
            return true;
        }

        /// <summary>
        /// Picks a random remaining index, appends that person and removes it from competitors,
        /// repeating until competitors is empty.
        /// </summary>
        public static void DoBasicRaffle(ref System.Collections.ArrayList competitors, ref System.Collections.ArrayList personOrder, ref Random rand)
        {
            while (competitors.Count > 0)
            {
                int newInd = rand.Next(0, competitors.Count);
                ObriRio.DataAccessLayer.Person pers = (ObriRio.DataAccessLayer.Person)competitors[newInd];
                personOrder.Add(pers);
                competitors.RemoveAt(newInd);
            }
        }
        //This one is the based on Things complicate raffle but DO NOT give a equal ammount .
        public static void DoRaffle(ref System.Collections.ArrayList competitors, ref System.Collections.ArrayList personOrder, int whileCount,ref  Random rand)
        {
            // Persons drawn while the last placed person has the same club wait here and are
            // placed after the draw loop.
            System.Collections.ArrayList clubGroups = new System.Collections.ArrayList();
            // Counts persons added in this call and is used as the index of the last placed one,
            // so it points at the true last entry only when personOrder starts empty.
            int count = 0;
            // The do-while runs at least once, so competitors must hold at least one person.
            // Drawing stops once competitors.Count is no more than whileCount, which leaves that
            // many persons undrawn; a whileCount of 0 draws everybody.
            do
            {
                int newInd = rand.Next(0, competitors.Count);
                ObriRio.DataAccessLayer.Person pers = (ObriRio.DataAccessLayer.Person)competitors[newInd];
                // The first pick is placed without any club check.
                if (count > 0)
                {
                    ObriRio.DataAccessLayer.Person pers2 = (ObriRio.DataAccessLayer.Person)personOrder[count - 1];
                    // Before the new pick is judged, waiting persons whose club differs from the
                    // last placed one are appended as the scan meets them. Each one appended
                    // becomes the new last person for the following comparisons.
                    for (int i = 0; i < clubGroups.Count; i++)
                    {
                        ObriRio.DataAccessLayer.Person cgPers = (ObriRio.DataAccessLayer.Person)clubGroups[i];
                        if (pers2.Club.ToLower() != cgPers.Club.ToLower())
                        {
                            personOrder.Add(cgPers);
                            clubGroups.RemoveAt(i);
                            pers2 = cgPers;
                            i = 0;
                            count++;
                        }
                    }
                    // A person with an empty club is always placed directly. Otherwise the club is
                    // compared case-insensitively with the last placed person, and a match sends
                    // the person to the waiting list.
                    if (pers.Club == "" || pers2.Club.ToLower() != pers.Club.ToLower())
                    {
                        personOrder.Add(pers);
                        competitors.RemoveAt(newInd);
                        count++;
                    }
                    else
                    {
                        clubGroups.Add(pers);
                        competitors.RemoveAt(newInd);
                    }
                }
                else
                {
                    personOrder.Add(pers);
                    competitors.RemoveAt(newInd);
                    count++;
                }
            } while (competitors.Count > whileCount);

            // Each waiting person is inserted where neither neighbour shares the club, trying the
            // front first, then each gap in order, then the end.
            if (clubGroups.Count > 0)
            {
                while (clubGroups.Count > 0)
                {
                    ObriRio.DataAccessLayer.Person cgPers = (ObriRio.DataAccessLayer.Person)clubGroups[0];
                    // The loop runs one past the last index so that a == personOrder.Count stands
                    // for appending at the end.
                    for (int a = 0; a <= personOrder.Count; a++)
                    {
                        if (a == 0)
                        {
                            if (((ObriRio.DataAccessLayer.Person)personOrder[0]).Club.ToLower() != cgPers.Club.ToLower())
                            {
                                personOrder.Insert(0, cgPers);
                                clubGroups.RemoveAt(0);
                                break;
                            }
                        }
                        else if (a == personOrder.Count)
                        {
                            if (((ObriRio.DataAccessLayer.Person)personOrder[(a - 1)]).Club.ToLower() != cgPers.Club.ToLower())
                            {
                                personOrder.Add(cgPers);
                                clubGroups.RemoveAt(0);
                                break;
                            }
                            else
                            {
                                // When even the end borders the same club, the person goes to a
                                // random index, so club mates can end up side by side. Example:
                                // with the order A1, B1, A2 and A3 waiting, the front, both gaps
                                // and the end all touch club A, so A3 lands at a random index.
                                int newInd = rand.Next(0, personOrder.Count);
                                personOrder.Insert(newInd, cgPers);
                                clubGroups.RemoveAt(0);
                                break;
                            }
                        }
                        else
                        {
                            ObriRio.DataAccessLayer.Person pers1 = (ObriRio.DataAccessLayer.Person)personOrder[(a - 1)];
                            ObriRio.DataAccessLayer.Person pers2 = (ObriRio.DataAccessLayer.Person)personOrder[(a)];
                            if (pers1.Club.ToLower() != cgPers.Club.ToLower() && pers2.Club.ToLower() != cgPers.Club.ToLower())
                            {
                                personOrder.Insert(a, cgPers);
                                clubGroups.RemoveAt(0);
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When this method is called the Confirmation dialog is close.
        /// Parameter continueRaffle indicates if the raffle should be continued
        /// or aborted.
        /// </summary>
        public void Continue(bool continueRaffle)
        {
            // Releases the waiting loop in Confirm or DoRaffleDialog; true makes them return true
            // and false makes them return false.
            if (continueRaffle)
            {
                waitStatus = WaitStatus.canContinue;
            }
            else
            {
                waitStatus = WaitStatus.stopRequested;
            }
        }
        protected string GetString(string name)
        {
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }
        /// <summary>
        /// Shows the text through getConfirmation, then sleeps in 500 ms steps until Continue
        /// changes waitStatus.
        /// </summary>
        private bool Confirm(string text)
        {
            if (getConfirmation == null)
                return true;
            // The status is set before the delegate is called, so a Continue made while the
            // delegate runs is not overwritten and the loop can end.
            this.waitStatus = WaitStatus.waiting;
            getConfirmation(text);
            while (this.waitStatus == WaitStatus.waiting)
            {
                System.Threading.Thread.Sleep(500);
            }
            if (this.waitStatus == WaitStatus.canContinue)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="personOrder"></param>
        /// <param name="catName"></param>
        /// <param name="showInOkButton"></param>
        /// <param name="fixedCompetitors">The competitors that cannot be raffled, but starts with a start number based on this order</param>
        /// <param name="fixedPosition">0 = at the end 1 = at the beginning</param>
        /// <param name="fixedCompetitorsOrderIsAsc">If the order of persons in the fixed list, is ascendingly order the raffle forms order 
        /// this need to be handled </param>
        /// <returns></returns>
        protected bool DoRaffleDialog(ref System.Collections.ArrayList personOrder, string catName, bool showInOkButton, ref System.Collections.ArrayList fixedCompetitors, int fixedPosition)
        {
            // Forwards with fixedCompetitorsOrderIsAsc set to true.
            return DoRaffleDialog(ref personOrder, catName, showInOkButton, ref fixedCompetitors, fixedPosition, true);
        }
        /// <summary>
        /// Hands both lists to raffleForm2 by reference, so personOrder and fixedCompetitors may
        /// refer to other lists after the call, then waits like Confirm. Returns true when no form
        /// is set or the user chose to continue.
        /// </summary>
        protected bool DoRaffleDialog(ref System.Collections.ArrayList personOrder, string catName, bool showInOkButton, ref System.Collections.ArrayList fixedCompetitors, int fixedPosition, bool fixedCompetitorsOrderIsAsc)
        {
            if (raffleForm2 == null)
                return true;
            this.waitStatus = WaitStatus.waiting;
            this.raffleForm2(ref personOrder, catName, showInOkButton,ref fixedCompetitors, fixedPosition, fixedCompetitorsOrderIsAsc);
            while (this.waitStatus == WaitStatus.waiting)
            {
                System.Threading.Thread.Sleep(500);
            }
            if (this.waitStatus == WaitStatus.canContinue)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same wait for the dialog without fixed competitors, through raffleForm.
        /// </summary>
        protected bool DoRaffleDialog(ref System.Collections.ArrayList personOrder, string catName, bool showInOkButton)
        {
            if (raffleForm == null)
                return true;
            this.waitStatus = WaitStatus.waiting;
            this.raffleForm(ref personOrder, catName, showInOkButton);
            while (this.waitStatus == WaitStatus.waiting)
            {
                System.Threading.Thread.Sleep(500);
            }
            if (this.waitStatus == WaitStatus.canContinue)
                return true;
            else
                return false;
        }

        /// <summary>
        /// hasSubCategories needs more than one subcategory, so with a single one the comparers
        /// sort by club or name alone.
        /// </summary>
        protected void SetCompNoOrder(ref System.Collections.ArrayList competitors)
        {
            bool hasSubCategories = false;
            if (cat != null && cat.SubCategories.Count > 1)
                hasSubCategories = true;

            // For raffle order, a null list or an empty list, the method returns before any
            // sorting or numbering.
            if (compNoOrderType == CompetitionNumberOrderType.raffle || competitors == null || competitors.Count == 0)
            {
                return;
            }
            else
            {
                if (compNoOrderType == CompetitionNumberOrderType.clubOrder)
                    competitors.Sort(new ClubComparer(hasSubCategories));
                else if (compNoOrderType == CompetitionNumberOrderType.alphabeticalOrder)
                    competitors.Sort(new AlphabeticalComparer(hasSubCategories));
            }

            // Persons keep a number from an earlier day, and the rest get new numbers above the
            // highest kept one. This order type is not sorted above, so the new numbers follow the
            // list's current order.
            if (compNoOrderType == CompetitionNumberOrderType.keepPreviousDays)
            {
                // cat must be set here; counting starts at the first subcategory's minimum number.
                int compNo = cat.SubCategories.Values[0].MinCompetitorStartNumber;
                List<ObriRio.DataAccessLayer.Person> newCompNoList = new List<ObriRio.DataAccessLayer.Person>();
                foreach (ObriRio.DataAccessLayer.Person pers in competitors)
                {
                    if (pers.CompNosOfDays == null)
                    {
                        newCompNoList.Add(pers);
                    }
                    else
                    {
                        bool foundNoOfOldDay = false;
                        // The search runs from the previous day back to day 1 without stopping at
                        // a hit, so CompNo ends with the earliest day's number while compNo is
                        // raised above every number met. Example: on day 3 with numbers {1: 12, 2:
                        // 15} and a minimum of 10, CompNo becomes 15 and then 12, and compNo
                        // becomes 16.
                        for (int i = ObriRio.DataAccessLayer.Database.CurrentCompetitionDay.CompetitionDay - 1; i > 0; i--)
                        {
                            if (pers.CompNosOfDays.ContainsKey(i))
                            {
                                foundNoOfOldDay = true;
                                pers.CompNo = pers.CompNosOfDays[i];
                                if (pers.CompNo >= compNo)
                                    compNo = pers.CompNo + 1;
                            }
                        }
                        if (!foundNoOfOldDay)
                        {
                            newCompNoList.Add(pers);
                        }
                    }
                }
                // New numbers begin above all kept numbers because the first loop has finished
                // raising compNo; each number in unusedNumbers is passed over.
                foreach (ObriRio.DataAccessLayer.Person pers in newCompNoList)
                {
                    if (unusedNumbers != null)
                    {
                        while (unusedNumbers.Contains(compNo))
                            compNo++;
                    }
                    pers.CompNo = compNo;
                    compNo++;
                }
            }
            else
            {
                // Numbering restarts at a subcategory's minimum each time SubCategoryId changes
                // between neighbours. A subcategory therefore gets one run of consecutive numbers
                // only if its persons are adjacent, which the comparers ensure when there are
                // several subcategories. An id of 0 starts from the first subcategory's minimum.
                int currSubCat = ((ObriRio.DataAccessLayer.Person)competitors[0]).SubCategoryId;
                int compNo = cat.SubCategories.Values[0].MinCompetitorStartNumber;
                if (currSubCat != 0)
                    compNo = cat.SubCategories[currSubCat].MinCompetitorStartNumber;

                for (int i = 0; i < competitors.Count; i++)
                {
                    if (currSubCat != ((ObriRio.DataAccessLayer.Person)competitors[i]).SubCategoryId)
                    {
                        currSubCat = ((ObriRio.DataAccessLayer.Person)competitors[i]).SubCategoryId;
                        compNo = cat.SubCategories[currSubCat].MinCompetitorStartNumber;
                    }
                    // Example: a minimum of 101 with unused {102} gives three persons the numbers
                    // 101, 103 and 104.
                    if (unusedNumbers != null)
                    {
                        while (unusedNumbers.Contains(compNo))
                            compNo++;
                    }
                    ((ObriRio.DataAccessLayer.Person)competitors[i]).CompNo = compNo;
                    compNo++;
                }
            }
        }
        protected string GetCatName()
        {
            return cat.Name;
        }

        /// <summary>
        /// Each concrete draw implements the whole raffle here.
        /// </summary>
        public abstract 
        void doRaffle();

        /// <summary>
        /// Forwards with pursuit set to false, so the start time checks run.
        /// </summary>
        protected bool DoChecks(int personCount, ObriRio.DataAccessLayer.Category cat, ObriRio.DataAccessLayer.SubCategory subCat, CompetitionNumberOrderType orderType)
        {
            return DoChecks(personCount, cat, subCat, orderType, false);
        }

        /// <summary>
        /// Returns false to stop the draw: after a message when results already exist or starts run
        /// too late, or when the user declines a question. The keep-previous-days order skips every
        /// check after the results check.
        /// </summary>
        protected bool DoChecks(int personCount, ObriRio.DataAccessLayer.Category cat, ObriRio.DataAccessLayer.SubCategory subCat, CompetitionNumberOrderType orderType, bool pursuit)
        {
            try
            {
                string orderName = cat.Name;
                if (subCat.Name != "")
                    orderName += "-" + subCat.Name;

                if (db.CategoryHasResults(cat.Id))
                {
                    string s = string.Format(GetString("CATEGORY_HAS_RESULTS_RAFFLE_NOT_EXECUTED.Text"), orderName);
                    request(RaffleStatus.exclamation, s);
                    return false;
                }
                if (orderType == CompetitionNumberOrderType.keepPreviousDays)
                {
                    return true;
                }
                if (!pursuit)
                {
                    System.TimeSpan singleDay = new TimeSpan(24, 0, 0);
                    // A zero interval without same start times is allowed only after the user
                    // confirms it.
                    if (cat.StartingIntervalTime.Hours == 0 && cat.StartingIntervalTime.Minutes == 0 && cat.StartingIntervalTime.Seconds == 0 && !sameStartTimes)
                    {
                        string s = string.Format(GetString("INTERVAL_ZERO.Text"), orderName);
                        if (!this.Confirm(s))
                            return false;
                    }

                    // A first start earlier than the competition start is taken as falling after
                    // midnight, so 24 hours are added. Example: with a competition start of 10:00
                    // and a first start of 09:00, startDiff becomes 23:00.
                    TimeSpan startDiff = new TimeSpan(subCat.FirstStartTime.Ticks - competitionStarttime.Ticks);

                    if (subCat.FirstStartTime.Ticks - competitionStarttime.Ticks < 0)
                    {
                        TimeSpan firstStartTimeSingleDay = new TimeSpan(subCat.FirstStartTime.Ticks + singleDay.Ticks);
                        startDiff = new TimeSpan(firstStartTimeSingleDay.Ticks - competitionStarttime.Ticks);
                    }

                    // The last start is the first start plus personCount - 1 intervals, and Days
                    // of 1 or more means 24 hours or more after the competition start. Continuing
                    // the example, 61 persons at one minute give 23:00 + 60 min = 24:00, and the
                    // draw is refused.
                    TimeSpan longest = new TimeSpan(startDiff.Ticks + (cat.StartingIntervalTime.Ticks * (personCount - 1)));

                    if (longest.Days > 0)
                    {
                        string s = string.Format(GetString("STARTTIME_TOO_BIG.Text"), orderName);
                        request(RaffleStatus.exclamation, s);
                        return false;
                    }
                }

                // maxNo is the highest number this subcategory will hand out.
                int maxNo = personCount + subCat.MinCompetitorStartNumber - 1;
                // With gaps, numbers are walked from the minimum and only numbers not in
                // unusedNumbers are counted; n-- keeps a skipped number from counting as a person.
                // The loop ends one past the last number handed out, hence the final maxNo--.
                // Example: a minimum of 100, three persons and unused {101} give 100, 102 and 103,
                // so maxNo is 103.
                if (unusedNumbers != null && unusedNumbers.Count > 0)
                {
                    maxNo = subCat.MinCompetitorStartNumber;
                    for (int n = 0; n < personCount; n++)
                    {
                        if (unusedNumbers.Contains(maxNo))
                        {
                            // Unused startnumber
                            maxNo++;
                            n--; // The person has no startnumber, decrease number of counted competitors
                        }
                        else
                            maxNo++;
                    }
                    maxNo--; // maxNo hinder for för höga startnummer, while sista 
                }

                bool confirmedSameStartNos = false;

                // Every other subcategory of the day whose minimum is not below this one is
                // checked for a clash.
                foreach (ObriRio.DataAccessLayer.Category c in db.GetCategoriesOfCurrentDay())
                {
                    foreach (KeyValuePair<int, ObriRio.DataAccessLayer.SubCategory> catNoPair in c.SubCategories)
                    {
                        ObriRio.DataAccessLayer.SubCategory sc = catNoPair.Value;
                        string name = c.Name;
                        if (sc.Name != "")
                            name += "-" + sc.Name;

                        if (!(sc.Id == subCat.Id))
                        {
                            if (sc.MinCompetitorStartNumber >= subCat.MinCompetitorStartNumber)
                            {
                                // Thanks to confirmedSameStartNos, the equal-minimum question is
                                // asked once per call. With at least one person, an equal minimum
                                // also meets maxNo >= minimum, so the range question follows it.
                                if (sc.MinCompetitorStartNumber == subCat.MinCompetitorStartNumber && !confirmedSameStartNos)
                                {
                                    string s = string.Format(GetString("SAME_STARTNUMBER.Text"), orderName, name);
                                    if (!this.Confirm(s))
                                        return false;

                                    confirmedSameStartNos = true;
                                }
                                // A range reaching the other subcategory's minimum overlaps it.
                                // After the user accepts, break leaves only this category's
                                // subcategories, and the outer loop goes on with the next
                                // category.
                                if (maxNo >= sc.MinCompetitorStartNumber)
                                {
                                    string s = string.Format(GetString("INVALID_STARTNUMBERS.Text"), orderName, name);
                                    if (!this.Confirm(s))
                                        return false;

                                    break;
                                }
                            }
                        }
                    }
                }
                if (!pursuit)
                {
                    // Example: a 15-minute interval with 96 persons gives exactly 86,400 seconds
                    // and is refused.
                    if (cat.StartingIntervalTime.TotalSeconds * personCount >= 86400) // TotalSeconds* = the total seconds over several days.
                    {
                        request(RaffleStatus.exclamation, GetString("INTERVAL_TOO_BIG.Text"));
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // An exception is traced and the checks count as passed, so the draw goes on.
                UtilityClasses.ErrorHandler.Trace(ex);
                return true;
            }
        }
    }

    /// <summary>
    /// Compares two persons by whether they have a ranking.
    /// </summary>
    public class PersonComparer : IComparer
    {
        public enum Orders { EAsc, EDesc }
        private Orders order;
        private string catName;

        Dictionary<int, ObriRio.DataAccessLayer.RunnerRegisterPerson> rankings;

        public PersonComparer(Dictionary<int, ObriRio.DataAccessLayer.RunnerRegisterPerson> personRankings, string categoryName, Orders order)
        {
            rankings = personRankings;
            this.order = order;
            catName = categoryName.ToUpper();
        }
        #region IComparer Members

        /// <summary>
        /// Orders only by whether a license has an entry in rankings; the entries themselves are
        /// not read. With EAsc unranked persons come first, and with EDesc ranked persons come
        /// first. Two ranked or two unranked persons compare equal, and any exception is traced and
        /// treated as equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            try
            {
                ObriRio.DataAccessLayer.Person pers1 = (ObriRio.DataAccessLayer.Person)x;
                ObriRio.DataAccessLayer.Person pers2 = (ObriRio.DataAccessLayer.Person)y;
                if (rankings.ContainsKey(pers1.License))
                {
                    if (rankings.ContainsKey(pers2.License))
                        return 0;
                    else
                    {
                        if (order == Orders.EAsc)
                            return 1;
                        else
                            return -1;
                    }
                }
                else
                {
                    if (rankings.ContainsKey(pers2.License))
                    {
                        if (order == Orders.EAsc)
                            return -1;
                        else
                            return 1;
                    }
                    else
                        return 0;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ErrorHandler.Trace(ex);
                return 0;
            }

        }
        #endregion
    }

    /// <summary>
    /// Compares two persons with a club.
    /// </summary>
    public class ClubComparer : IComparer
    {
        private bool hasSubCategories;

        /// <summary>
        /// Initializes a new instance of a club comparer.
        /// </summary>
        /// <param name="hasSubCategories">Set to true if persons has subcategories, otherwise false.</param>
        public ClubComparer(bool hasSubCategories)
        {
            this.hasSubCategories = hasSubCategories;
        }

        #region IComparer Members

        /// <summary>
        /// With subcategories, the lower SubCategoryId comes first. Within one subcategory, club
        /// and then name decide, both compared in lower case so letter case does not change the
        /// order. An exception, as from a null club or name, makes the pair equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            int retVal;

            try
            {
                ObriRio.DataAccessLayer.Person pers1 = (ObriRio.DataAccessLayer.Person)x;
                ObriRio.DataAccessLayer.Person pers2 = (ObriRio.DataAccessLayer.Person)y;

                if (hasSubCategories)
                {
                    if (pers1.SubCategoryId < pers2.SubCategoryId)
                    {
                        return -1;
                    }
                    else if (pers1.SubCategoryId > pers2.SubCategoryId)
                    {
                        return 1;
                    }
                    else
                    {
                        // Continue with club and name comparison.
                        int tempResult = pers1.Club.ToLower().CompareTo(pers2.Club.ToLower());
                        if (tempResult == 0)
                        {
                            return pers1.Name.ToLower().CompareTo(pers2.Name.ToLower());
                        }
                        else
                            // Club are different. Use this result. 
                            return tempResult;
                    }
                }
                else
                {
                    int tempResult = pers1.Club.ToLower().CompareTo(pers2.Club.ToLower());
                    if (tempResult == 0)
                    {
                        return pers1.Name.ToLower().CompareTo(pers2.Name.ToLower());
                    }
                    else
                        // Club are different. Use this result. 
                        return tempResult;
                }
            }
            catch
            {
                retVal = 0;
            }
            return retVal;
        }
        #endregion
    }

    /// <summary>
    /// Compares two persons in reversed chronological order.
    /// </summary>
    public class ReverseComparer : IComparer<ObriRio.DataAccessLayer.Person>
    {
        private int previousDay;

        /// <summary>
        /// Initializes a new IComparer for reverse ordering.
        /// </summary>
        /// <param name="previousDay">The day whose start times are compared.</param>
        public ReverseComparer(int previousDay)
        {
            this.previousDay = previousDay;
        }

        #region IComparer Members

        /// <summary>
        /// Persons with a start time on previousDay come before those without, and among them the
        /// later start comes first, so 10:30 sorts before 10:00.
        /// </summary>
        public int Compare(ObriRio.DataAccessLayer.Person x, ObriRio.DataAccessLayer.Person y)
        {
            // Get the objects.
            TimeSpan? pers1PrevDayTime = x.StartTimesOfDays[this.previousDay];
            TimeSpan? pers2PrevDayTime = y.StartTimesOfDays[this.previousDay];

            // Compare the objects.
            if (!pers1PrevDayTime.HasValue && !pers2PrevDayTime.HasValue)
                return 0;
            else if (!pers1PrevDayTime.HasValue && pers2PrevDayTime.HasValue)
                return 1;
            else if (pers1PrevDayTime.HasValue && !pers2PrevDayTime.HasValue)
                return -1;
            else
                return pers2PrevDayTime.Value.CompareTo(pers1PrevDayTime.Value);
        }
        #endregion
    }

    /// <summary>
    /// Compares two persons chronological order based on their accumulated result from the day before.
    /// </summary>
    public class PursuitComparer : IComparer<ObriRio.DataAccessLayer.Person>
    {
        private int day;

        /// <summary>
        /// Initializes a new IComparer for pursuit ordering.
        /// </summary>
        /// <param name="previousDay">The day before which we search results for.</param>
        public PursuitComparer(int previousDay)
        {
            day = previousDay;
        }

        #region IComparer Members

        /// <summary>
        /// Sorts by the sum from SumPreviousDaysResults, lowest first; equal sums compare equal.
        /// </summary>
        public int Compare(ObriRio.DataAccessLayer.Person x, ObriRio.DataAccessLayer.Person y)
        {
            // Get the accumulated points.
            int pers1PrevDayTime = x.SumPreviousDaysResults();
            int pers2PrevDayTime = y.SumPreviousDaysResults();

            // Compare the two numbers.
            return pers1PrevDayTime.CompareTo(pers2PrevDayTime);
        }
        #endregion
    }

    /// <summary>
    /// Compares two persons with an alphabetical order.
    /// </summary>
    public class AlphabeticalComparer : IComparer
    {
        private bool hasSubCategories;

        /// <summary>
        /// Initializes a new instance of an alphabetical comparer.
        /// </summary>
        /// <param name="hasSubCategories">Set to true if persons have subcategories, otherwise false.</param>
        public AlphabeticalComparer(bool hasSubCategories)
        {
            this.hasSubCategories = hasSubCategories;
        }

        #region IComparer Members

        /// <summary>
        /// The lower SubCategoryId comes first when there are subcategories, then the lower-cased
        /// name decides. An exception makes the pair equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            try
            {
                ObriRio.DataAccessLayer.Person pers1 = (ObriRio.DataAccessLayer.Person)x;
                ObriRio.DataAccessLayer.Person pers2 = (ObriRio.DataAccessLayer.Person)y;

                if (hasSubCategories)
                {
                    if (pers1.SubCategoryId < pers2.SubCategoryId)
                        return -1;
                    else if (pers1.SubCategoryId > pers2.SubCategoryId)
                        return 1;
                    else
                        return pers1.Name.ToLower().CompareTo(pers2.Name.ToLower());
                }
                else
                    return pers1.Name.ToLower().CompareTo(pers2.Name.ToLower());
            }
            catch
            {
                return 0;
            }
        }
        #endregion
    }
}
