/*
 * Turns lists of control codes and per-category result counts into print objects for an
 * IPrintHandler, which renders whatever it has been given. CheckedPunchesPrinter prints the
 * competition title and then three labelled sections of codes, laid out 20 to a row.
 * ResultsSummaryPrinter builds a one-row-per-category summary table. Each row is added to the
 * handler as columns and also mirrored as a fixed-width text line to an optional file. Both
 * printers only queue objects on the handler, so printing or previewing them is left to the
 * caller.
 */
using System.Collections.Generic;
using System.Text;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.Drawing;
using System;
using System.IO;
using System.Drawing.Printing;





namespace ObriRio.PrintingEngine
{
    class CheckedPunchesPrinter
    {
        /// <summary>
        /// Queues the competition name and date, then one section per list in the order checked,
        /// not checked, problem. Each section is a header, a blank line and the codes.
        /// </summary>
        public static void PrintCheckedPunches(List<string> checkedCodes, List<string> notCheckedCodes, List<string> problemCodes, string checkedText, string notCheckedText, string problemText, Competition comp, IPrintHandler handler)
        {
            handler.AddPrintObject(new HeaderPrintObject(comp.Name + " " + comp.CompetitionDate.ToShortDateString(), false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(checkedText, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            // PrintPunches removes codes from the list it is given, so each input list is copied
            // first and the caller's lists stay unchanged.
            List<string>listcodes = new List<string>();
            listcodes.AddRange(checkedCodes);
            PrintPunches(listcodes, handler);
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(notCheckedText, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            listcodes = new List<string>();
            listcodes.AddRange(notCheckedCodes);
            PrintPunches(listcodes, handler);
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(problemText, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            listcodes = new List<string>();
            listcodes.AddRange(problemCodes);
            PrintPunches(listcodes, handler);

        }

        /// <summary>
        /// Lays codes out in rows of 20 columns, each 5 units wide, so a full row spans 0–100, the
        /// same span the headers use. With 45 codes this gives two full rows and one row of 5.
        /// </summary>
        private static void PrintPunches (List<string> codes,IPrintHandler handler)
        {
            
            int POSITIONS=20;
            bool printed = false;

            while (codes.Count >= POSITIONS)
            {
                List<string> rowCodes = new List<string>();
                rowCodes.AddRange(codes.GetRange(0, POSITIONS));
                // Consumes the list as it goes: when this loop ends, fewer than POSITIONS codes
                // remain.
                codes.RemoveRange(0, POSITIONS);

                ColumnPrinter[] columns = new ColumnPrinter[POSITIONS];

                int pos = 0;

                for (int i = 0; i < POSITIONS; i++)
                {
                    // Column i covers positions 5*i to 5*i+5, for example 0–5, 5–10, …, 95–100.
                    columns[i] = new ColumnPrinter(rowCodes[i], pos, pos + 5, 1,StringAlignment.Near,PrintMedias.EPrinter);
                    pos += 5;
                }
                handler.AddPrintObject(new MultiColumnPrintObject(columns));
                
                printed = true;
             }

            // The remainder is laid out with the same left-aligned 5-unit columns, so a short last
            // row fills only its left part.
            if (codes.Count > 0)
            {
                List<string> rowCodes = new List<string>();
                rowCodes.AddRange(codes);
                ColumnPrinter[] columns = new ColumnPrinter[codes.Count];
                int pos = 0;
                for (int i = 0; i < codes.Count; i++)
                {
                    columns[i] = new ColumnPrinter(rowCodes[i], pos, pos + 5, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    pos += 5;
                }
                handler.AddPrintObject(new MultiColumnPrintObject(columns));
                printed = true;
             }

            // An empty list still prints a single "-" line, so a section header is never left
            // without content.
            if (!printed)
            {
                handler.AddPrintObject(new HeaderPrintObject("-",false,0,100,PrintMedias.EPrinter));
            }
        }

    }
        
    class ResultsSummaryPrinter
    {
        /// <summary>
        /// Always returns 0 when it completes. Any failure is rethrown after the output file has
        /// been closed and deleted. An empty filePath prints only to the handler and sets up no
        /// file writer.
        /// </summary>
        public static int PrintResultsSummary(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool includeOutsidersInResults, IPrintHandler handler)
        {
            // Removes any previous output first and ignores failures, such as a missing file or an
            // empty path, which File.Delete rejects.
            try
            {
                File.Delete(filePath);
            }
            catch (Exception)
            {
            }

            FileStream fos = null;
            StreamWriter sw = null;

            try
            {
                if (filePath != "")
                {
                    // Append mode is used only after the delete above, so a successfully deleted
                    // file starts empty.
                    fos = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    sw = new StreamWriter(fos, Encoding.Default);
                }


                PrintElement header = new PrintElement(null);
                        

                // The title takes the left 70 units of the page header, and the clock time is
                // right-aligned in the remaining 70–100.
                string strtitle = PrintHandler.FormatPrintHeader(competition);

                header.AddText(strtitle,0,70);


                // Read once, so the header time and every category's upcoming-time and award
                // checks use the same instant.
                DateTime now = DateTime.Now;

                string strNowtitle = string.Format(handler.GetString("KLO.Text"), now.ToLongTimeString());

                header.AddText(strNowtitle, StringAlignment.Far, 70, 100);

                handler.SetHeader(header);

                // Every printed line is also passed to PrintToFile with the same writer, which is
                // null when no path was given.
                handler.PrintToFile(sw, strtitle + "  " + strNowtitle);


                handler.AddPrintObject(new EmptyPrintObject());

                handler.PrintToFile(sw, "");

                //Otsikko
                handler.AddPrintObject(new HeaderPrintObject("", false, 5, 100, handler.PrintMedia));

                string strCatLine = "";


                // Column spans: category 0–10, five count columns of 6 units each from 10 to 40,
                // then best time, possible time, possible position and awards in 15-unit columns
                // up to 100.
                ColumnPrinter[] head = new ColumnPrinter[10];

                head[0] = new ColumnPrinter(handler.GetString("CATEGORY.Text"),0,10,1,StringAlignment.Near,handler.PrintMedia);
                // The text-file line pads the category name to 8 characters left-aligned, the
                // counts to 8 characters and the time columns to 12 characters, each after a
                // space, so file rows line up with the header line.
                strCatLine=string.Format("{0,-8}",handler.GetString("CATEGORY.Text"));
                head[1] = new ColumnPrinter(handler.GetString("ALL.Text"), 10, 16, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine+=string.Format(" {0,8}",handler.GetString("ALL.Text"));
                head[2] = new ColumnPrinter(handler.GetString("TIME.Text"), 16, 22, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,8}", handler.GetString("TIME.Text"));
                head[3] = new ColumnPrinter(handler.GetString("DNF_SHORT.Text"), 22, 28, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,8}", handler.GetString("DNF_SHORT.Text"));
                head[4] = new ColumnPrinter(handler.GetString("DISQUALIFIED_SHORT.Text"), 28, 34, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,8}", handler.GetString("DISQUALIFIED_SHORT.Text"));
                head[5] = new ColumnPrinter(handler.GetString("OPEN_SHORT.Text"), 34, 40, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,8}", handler.GetString("OPEN_SHORT.Text"));
                head[6] = new ColumnPrinter(handler.GetString("BEST_TIME.Text"), 40, 55, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,12}", handler.GetString("BEST_TIME.Text"));
                head[7] = new ColumnPrinter(handler.GetString("POSSIBLE_TIME_SHORT.Text"), 55, 70, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,12}", handler.GetString("POSSIBLE_TIME_SHORT.Text"));
                head[8] = new ColumnPrinter(handler.GetString("POSSIBLE_POSITION_SHORT.Text"), 70, 85, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,12}", handler.GetString("POSSIBLE_POSITION_SHORT.Text"));
                head[9] = new ColumnPrinter(handler.GetString("AWARDS_SHORT.Text"), 85, 100, 1, StringAlignment.Far, handler.PrintMedia);
                strCatLine += string.Format(" {0,12}", handler.GetString("AWARDS_SHORT.Text"));


                handler.AddPrintObject(new MultiColumnPrintObject(head));

                handler.PrintToFile(sw, strCatLine);


                foreach (CategoryPrints category in catsToPrint)
                {
                    // Categories with no competitors are left out entirely, both from the printout
                    // and from the file.
                    if (category.TotalCount >= 1)
                    {
                        string strPalkintotarve = "";
                        // Sorting comes first because the best time is read from position 0 of the
                        // OK list below.
                        category.SortLists();

                        string strCategoryLine = "";

                        //Otsikko
                        ColumnPrinter[] cat = new ColumnPrinter[10];

                        cat[0] = new ColumnPrinter(category.Name, 0, 10, 1, StringAlignment.Near, handler.PrintMedia);
                        strCategoryLine=string.Format("{0,-8}", category.Name);
                        cat[1] = new ColumnPrinter(category.TotalCount.ToString(), 10, 16, 1, StringAlignment.Center, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,8}", category.TotalCount.ToString());
                        cat[2] = new ColumnPrinter(category.OkCount.ToString(), 16, 22, 1, StringAlignment.Center, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,8}", category.OkCount.ToString());
                        cat[3] = new ColumnPrinter(category.DnfCount.ToString(), 22, 28, 1, StringAlignment.Center, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,8}", category.DnfCount.ToString());
                        cat[4] = new ColumnPrinter(category.DisqualifiedCount.ToString(), 28, 34, 1, StringAlignment.Center, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,8}", category.DisqualifiedCount.ToString());
                        cat[5] = new ColumnPrinter(category.OpenCount.ToString(), 34, 40, 1, StringAlignment.Center, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,8}", category.OpenCount.ToString());
                        
                        string besttime = "";

                        if (category.OK.Count > 0)
                        {
                            // Stays empty when nobody has an accepted result yet.
                            besttime = Utilities.GetTime(category.OK[0].ResultTime, (int)handler.TimingAccuracy, false);
                        }

                        cat[6] = new ColumnPrinter(besttime, 40, 55, 1, StringAlignment.Far, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,12}", besttime);

                        string possibletime = "";
                        string possibleposition = "";

                        // A value of 0 or less means no upcoming time was available, so both the
                        // possible-time and the possible-position cells stay empty.
                        int possiblet = category.GetBestPossibleUpcomingTime(competition.StartTime, now.TimeOfDay, includeOutsidersInResults);
                        if (possiblet > 0)
                        {
                            // Converts from the handler's timing accuracy to seconds, so this
                            // column always shows whole seconds whatever accuracy the best-time
                            // column uses.
                            int temptime = CalculationsHandler.ConvertTime(possiblet,handler.TimingAccuracy, Competition.TimingAccuracy.Second);
                            possibletime = Utilities.GetTime(temptime, (int) Competition.TimingAccuracy.Second, false);

                            // The position is calculated from the unconverted time and is shown
                            // only when it is positive.
                            int possiblep = category.GetPositionForTime(possiblet, true, includeOutsidersInResults);
                            if (possiblep > 0)
                            {
                                possibleposition = possiblep.ToString();
                            }
                        }
                        cat[7] = new ColumnPrinter(possibletime, 55, 70, 1, StringAlignment.Far, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,12}", possibletime);
                        cat[8] = new ColumnPrinter(possibleposition, 70, 85, 1, StringAlignment.Center, handler.PrintMedia);
                        strCategoryLine += string.Format(" {0,12}", possibleposition);


                        // Shows YES when the category is ready for awards and NO when it is not
                        // ready but has prizes. Categories with no prizes that are not ready get
                        // an empty cell.
                        if (category.ReadyForAwards(competition.StartTime, now.TimeOfDay, includeOutsidersInResults))
                        {
                            strPalkintotarve = handler.GetString("YES.Text");
                        }
                        else if (category.Prizes > 0)
                        {
                            strPalkintotarve = handler.GetString("NO.Text");
                        }

                        cat[9] = new ColumnPrinter(strPalkintotarve, 85, 100, 1, StringAlignment.Center, handler.PrintMedia);
                        strCategoryLine +=string.Format(" {0,12}",strPalkintotarve);

                        handler.AddPrintObject(new MultiColumnPrintObject(cat));
                        
                        handler.PrintToFile(sw, strCategoryLine);
                    }
                }

                // Closes the printout after the last category row.
                handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));

                if (filePath != "")
                {
                    try
                    {
                        // Closing on success is best effort, and any error here is swallowed.
                        sw.Close();
                        fos.Close();
                    }
                    catch
                    {
                    }

                }

            }
            catch
            {

                // On failure, both streams are closed and the partial file is deleted, and errors
                // from either step are ignored. The writer may still be null if the failure
                // happened before it was created.
                if (filePath != "")
                {
                    try
                    {
                        sw.Close();
                        fos.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch
                    {
                    }
                }

                // Rethrows the original exception so the caller sees the failure even though the
                // file has been cleaned up.
                throw;
            }



            return 0;
        }

    }
}
