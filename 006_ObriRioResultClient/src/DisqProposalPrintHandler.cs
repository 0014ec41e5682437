/*
 * Prints the punch data of persons with a disqualification proposal once each, as they appear in a
 * category. Two settings flags are read from the race client settings. Person ids already handled
 * are kept in printedDisqProposals, and AddToPrintedDisqProposals can fill that list in advance so
 * existing proposals are not printed. AutoPrintDisqProposal then prints each new proposal that has
 * results, with a separate call path for relay competitions.
 */
namespace ObriRio.ResultClient
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using ObriRio.DataAccessLayer;
    using ObriRio.PrintingEngine;
    using ObriRio.SettingsHandler;
    using ObriRio.UtilityClasses;
    using ObriRio.CommunicationClasses;

    class DisqProposalPrintHandler
    {
        private bool autoPrintDisqProposal = false;
        private bool includeDns = false;
        /// <summary>
        /// Ids of persons whose proposal is printed or deliberately skipped; it only grows, and ids
        /// are added without a duplicate check.
        /// </summary>
        private List<int> printedDisqProposals;
        private ILogProvider log;
        private PrintEngine engine;
        private PrintHandler printHand;
        private Competition competition;
        private bool includeOutsidersInResults;


        public static DisqProposalPrintHandler CreateHandler(
            ILogProvider provider,
            string languageCode,
            Competition competition,
            bool includeOutsidersInResults)
        {
            return new DisqProposalPrintHandler(provider, languageCode, competition, includeOutsidersInResults);
        }
        /// <summary>
        /// Print setup: a direct A4 engine with fixed margins of 10, and a handler that sends its
        /// output to the printer.
        /// </summary>
        private DisqProposalPrintHandler(
            ILogProvider provider,
            string languageCode,
            Competition competition,
            bool includeOutsidersInResults)
        {
            log = provider;
            this.competition = competition;
            this.includeOutsidersInResults = includeOutsidersInResults;
            engine = PrintEngine.CreateDirectFixedMarginsA4Engine(Application.StartupPath, 10);
            printHand = new PrintHandler(engine, null, PrintMedias.EPrinter, languageCode, Application.StartupPath, null, null, competition.GetTimingAccuracy(), false);

            printedDisqProposals = new List<int>();

            ReadAutoPrintDisqProposal();
        }

        /// <summary>
        /// Does nothing without a log provider; messages are prefixed with the class and method
        /// name.
        /// </summary>
        private void Log(string method, Exception ex)
        {
            if (log != null)
            {
                log.FireLog("DisqProposalPrintHandler::" + method + " " + ex.Message);
            }
        }

        /// <summary>
        /// Only the exact text "1" turns a flag on. Any exception while reading leaves both flags
        /// false. Can be called again to pick up changed settings.
        /// </summary>
        public void ReadAutoPrintDisqProposal()
        {
            bool autoPrint = false;
            bool includeDns = false;

            try
            {
                Settings settings = Settings.CreateRaceClientSettings();

                if (settings.GetSection("autoprints").GetEntryValue("print_disq_proposal", "0") == "1")
                {
                    autoPrint = true;
                }

                if (settings.GetSection("final_results").GetEntryValue("include_dns", "0") == "1")
                {
                    includeDns = true;
                }
            }
            catch (Exception ex)
            {
                Log("ReadAutoPrintDisqProposal()", ex);
            }

            autoPrintDisqProposal = autoPrint;
            this.includeDns = includeDns;
        }
        /// <summary>
        /// Marks every current proposal in the category as handled without printing, so later auto
        /// prints skip them; a null cp or list is ignored.
        /// </summary>
        public void AddToPrintedDisqProposals(CategoryPrints cp)
        {
            if (cp != null)
            {
                List<int> temp = cp.GetDisqProposals();
                if (temp != null)
                {
                    if (temp.Count > 0)
                    {
                        printedDisqProposals.AddRange(temp);
                    }
                }
            }
        }

        public void AutoPrintDisqProposal(CategoryPrints cp)
        {
            try
            {
                if (!autoPrintDisqProposal)
                {
                    return;
                }

                Person[] disqProposals = cp.GetDisqProposalsNotInList(printedDisqProposals, true);
                if (disqProposals != null)
                {
                    foreach (Person p in disqProposals)
                    {
                        // Persons without results are not added to the list, so a later call
                        // prints them once results exist.
                        if (cp.PersonHasResults(p))
                        {
                            // Added before printing, so a print that throws is logged and not
                            // tried again.
                            printedDisqProposals.Add(p.Id);
                            try
                            {
                                // Reset before each person, so each proposal is printed as its own
                                // job by the DoPrint call below.
                                engine.Reset();
                                // Type 3 takes the relay path, which passes the person's relay
                                // entry and an empty course; other types pass the person's course
                                // and no relay entry.
                                if (competition.CompetitionType == 3)
                                {
                                    RelayPerson rp = cp.GetRelayPerson(p);

                                    printHand.PrintPunchData(
                                        p,
                                        cp.GetPersonResults(p),
                                        cp.TimingType,
                                        cp.Name,
                                        "",
                                        cp.GetPersonControlpoints(p),
                                        competition,
                                        includeOutsidersInResults,
                                        new Dictionary<Controlpoint, bool>(),
                                        rp);
                                }
                                else
                                {
                                    string course = cp.GetCourseOfPerson(p);
                                    printHand.PrintPunchData(
                                        p,
                                        cp.GetPersonResults(p),
                                        cp.TimingType,
                                        cp.Name,
                                        course,
                                        cp.GetPersonControlpoints(p),
                                        competition,
                                        includeOutsidersInResults,
                                        new Dictionary<Controlpoint, bool>(),
                                        null);
                                }

                                engine.DoPrint(false);
                            }
                            catch (Exception e)
                            {
                                Log("AutoPrintDisqProposal()", e);
                            }
                        }
                     }
                 }
             }
            catch (Exception e)
            {
                Log("AutoPrintDisqProposal()2", e);
            }
        }
    }
}
