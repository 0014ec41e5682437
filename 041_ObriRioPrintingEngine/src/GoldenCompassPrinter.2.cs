/*
 * Prints Golden Compass team standings by combining two category result sets through
 * PointsCalculator and ranking the teams it produces. Each team goes to the print handler as a
 * three-column row and, through PrintToFile, as a fixed-width text line. Print first deletes any
 * old file, then writes the header, the optional HTML wrappers and the team rows in that order.
 * Any exception inside the main block is swallowed and the open file is closed and deleted, so a
 * failed run leaves no partial file and the caller gets no signal.
 */
using System;
using System.Text;
using System.IO;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.GoldenCompass;
using System.Drawing;

namespace ObriRio.PrintingEngine
{
    internal class GoldenCompassPrinter
    {
        public static void Print(CategoryPrints[] catsToPrint, IPrintHandler handler, string filePath, 
            string teamFilePath, Competition competition)
        {
            // A failed delete, such as when no file exists yet, is ignored so printing still goes
            // ahead.
            try
            {
                //Remove first the previous file if it exists
                File.Delete(filePath);
            }
            catch { }
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                if (filePath != "")
                {
                    // Append on a path that was just deleted starts a fresh file, and ReadWrite
                    // sharing lets others open it while it is being written.
                    fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    sw = new StreamWriter(fs, Encoding.Default);
                }
                // The HTML start markup has to come before any other file output.
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    PrintHandler.PrintHtmlFileStart(sw, "Kultainen kompassi -joukkuetulokset");
                }

                //Print header
                PrintElement headerElem = new PrintElement(null);
                string header = "";
                // The header text fills 0 to 70 of the header element, and the localized clock
                // string fills 70 to 100, aligned right.
                header = PrintHandler.FormatPrintHeader(competition);
                headerElem.AddText(header, 0, 70);
                string header2 = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                headerElem.AddText(header2, StringAlignment.Far, 70, 100);
                handler.SetHeader(headerElem);
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    handler.PrintToFile(sw, "\r\n<h2>" + header + "</h2>\r\n");
                    handler.PrintToFile(sw, "\r\n<pre>");
                }

                // Team rows come only from exactly two categories; any other count prints just the
                // header and wrappers.
                if (catsToPrint != null && catsToPrint.Length == 2)
                {
                    PointsCalculator pc = new PointsCalculator();
                    pc.CalculatePoints(catsToPrint[0].GetAll(), catsToPrint[1].GetAll(), teamFilePath, null);
                    // Because lastPoints starts at 0, a first team with zero points gets no
                    // position either.
                    int lastPoints = 0;
                    int tPosition = 1;
                    
                    foreach (PointsCalculator.Team team in pc.TeamResults)
                    {
                        string pos = "";
                        // Tied teams show no position of their own, since only a change in points
                        // prints one, while tPosition still counts every row: points 30, 30, 25
                        // give 1, blank, 3. A team with zero points never shows a position.
                        if ((lastPoints != team.Points) && (team.Points != 0))
                        {
                            pos = Utilities.FormatPosition(tPosition);
                        }
                        lastPoints = team.Points;
                        ColumnPrinter[] columnsP = new ColumnPrinter[3];
                        columnsP[0] = new ColumnPrinter(pos, 0, 10, 1, StringAlignment.Far,
                            handler.PrintMedia);
                        columnsP[1] = new ColumnPrinter(team.Name, 11, 50, 1, StringAlignment.Near,
                            handler.PrintMedia);
                        columnsP[2] = new ColumnPrinter(team.Points.ToString(), 51, 60, 1, StringAlignment.Far,
                            handler.PrintMedia);
                        handler.AddPrintObject(new MultiColumnPrintObject(columnsP));

                        // The text line mirrors the columns: position right-aligned in 3
                        // characters, name left-aligned in 30, points right-aligned in 5.
                        string tLine = string.Format("{0,3} {1, -30} {2,5}", pos, team.Name, team.Points);
                        handler.PrintToFile(sw, tLine);
                        tPosition++;
                    }
                }
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    handler.PrintToFile(sw, "</pre>\r\n");
                }
                //Close files if applicable
                if (filePath != "")
                {
                    if (handler.PrintMedia == PrintMedias.EHtml)
                    {
                        PrintHandler.PrintHtmlFileEnd(sw);
                    }
                    try
                    {
                        sw.Close();
                        fs.Close();
                    }
                    catch { }
                }
            }
            catch
            {
                // Cleanup is repeated here because the normal close code is skipped once an
                // exception is thrown.
                if (filePath != "")
                {
                    //Close files if applicable
                    try
                    {
                        sw.Close();
                        fs.Close();
                    }
                    catch { }
                    try
                    {
                        //Also remove the created file if printing did not succeed
                        File.Delete(filePath);
                    }
                    catch { }
                }
            }
        }
    }
}
