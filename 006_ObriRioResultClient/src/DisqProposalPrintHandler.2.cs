/*
 * Prints a person's punch data automatically, once per person, when they appear as a
 * disqualification proposal in a category. The constructor builds an A4 print engine and print
 * handler, then reads the on/off settings from the RaceClient settings file. printedDisqProposals
 * is the shared record of handled person ids. AddToPrintedDisqProposals marks ids as handled
 * without printing them, and AutoPrintDisqProposal prints only proposals missing from that record.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient
{
	internal class DisqProposalPrintHandler
	{
		#region InnerVars
		private bool autoPrintDisqProposal;
		private bool includeDns;
		/// <summary>
		/// Only grows. AddRange does not check for duplicates, so an id can appear more than once
		/// without changing the filtering.
		/// </summary>
		private List<int> printedDisqProposals;			// List of Id's
		private ILogProvider log;
		private PrintEngine engine;
		private PrintHandler printHand;
		private Competition competition;
		private bool includeOutsidersInResults;
		#endregion

		#region BaseMethods
		public static DisqProposalPrintHandler CreateHandler(ILogProvider provider, string languageCode, Competition competition, bool includeOutsidersInResults)
		{
			return new DisqProposalPrintHandler(provider, languageCode, competition, includeOutsidersInResults);
		}

		private DisqProposalPrintHandler(ILogProvider provider, string languageCode, Competition competition, bool includeOutsidersInResults)
		{
			log = provider;
			this.competition = competition;
			this.includeOutsidersInResults = includeOutsidersInResults;
			engine = PrintEngine.CreateDirectFixedMarginsA4Engine(Application.StartupPath, 10);
			printHand = new PrintHandler(engine, null, 0, languageCode, Application.StartupPath, null, null, competition.GetTimingAccuracy());
			printedDisqProposals = new List<int>();
			// Settings are read once here. Call ReadAutoPrintDisqProposal again to pick up changes
			// to the file.
			ReadAutoPrintDisqProposal();
		}

		private void Log(string method, Exception ex)
		{
			if (log != null)
				log.FireLog("DisqProposalPrintHandler::" + method + " " + ex.Message);
		}
		#endregion
		#region Methods

		#region PrintingCode
		/// <summary>
		/// Reads the automatic print settings for disq proposal
		/// </summary>
		public void ReadAutoPrintDisqProposal()
		{
			bool b = false;
			bool includeDns = false;
			// Both flags stay false if the file, a section or an entry cannot be read, so
			// auto-printing is off by default.
			try
			{
				Settings s = new Settings(false, Application.StartupPath + "\\RaceClient.exe.xml");
				Section autoprints = s.GetSection("autoprints");
				string val = autoprints.GetEntryValue("print_disq_proposal", "0");
				// Only the exact value "1" enables printing. A missing entry falls back to "0".
				if (val == "1")
					b = true;

				autoprints = s.GetSection("final_results");
				string dns = autoprints.GetEntryValue("include_dns", "0");
				if (dns == "1")
					includeDns = true;
			}
			catch (Exception ex)
			{
				Log("ReadAutoPrintDisqProposal()", ex);
			}
			this.autoPrintDisqProposal = b;
			this.includeDns = includeDns;
		}

		/// <summary>
		/// Adds to printed disq proposals.
		/// </summary>
		/// <param name="cp">The cp.</param>
		public void AddToPrintedDisqProposals(CategoryPrints cp)
		{
			if (cp != null)
			{
				var disqIds = cp.GetDisqProposals();
				if (disqIds != null && disqIds.Count > 0)
					printedDisqProposals.AddRange(disqIds);
			}
		}


		/// <summary>
		/// Automatically prints the disq proposal.
		/// </summary>
		/// <param name="cp">The cp.</param>
		public void AutoPrintDisqProposal(CategoryPrints cp)
		{
			try
			{
				if (!autoPrintDisqProposal)
					return;
				// Passes the record of handled ids, so a proposal already printed or marked is not
				// returned again.
				var persons = cp.GetDisqProposalsNotInList(printedDisqProposals, true);//exclude already autoprinted ones
				if (persons != null)
				{
					foreach (Person p in persons)
					{
						//Skip disq proposals with no results
						if (!cp.PersonHasResults(p))
							continue;
						// The id is recorded before printing, so a person whose print throws is
						// not retried on later calls.
						printedDisqProposals.Add(p.Id);
						try
						{
							// The engine is reset for each person, so each proposal goes to its
							// own DoPrint call.
							engine.Reset();
							printHand.PrintPunchData(p, cp.GetPersonResults(p), cp.TimingType, cp.Name, "", cp.GetPersonControlpoints(p), competition, includeOutsidersInResults, new Dictionary<Controlpoint, bool>(), null);
							engine.DoPrint(false);
						}
						catch (Exception ex)
						{
							// Catching per person lets the remaining proposals still print.
							Log("AutoPrintDisqProposal()", ex);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Covers failures outside the per-person loop, such as a null cp.
				Log("AutoPrintDisqProposal()2", ex);
			}

		}
		#endregion
		#endregion
	}
}
