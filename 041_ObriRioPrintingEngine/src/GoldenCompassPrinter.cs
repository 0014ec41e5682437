/*
 * Ranks teams from two category lists of persons and prints the ranking through the handler, also
 * writing it as text lines to a file when filePath is not empty. PointsCalculator derives the team
 * points from both lists and the team file. Each team becomes a three-column print row and a
 * fixed-width file line, and HTML output is framed by the file start, a heading and a pre block.
 * Any exception during output closes the file and deletes it.
 */
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

using ObriRio.PrintingEngine;
using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using System.Drawing;
using ObriRio.GoldenCompass;
using System;

namespace ObriRio.PrintingEngine
{
	internal class GoldenCompassPrinter
	{
        public static void Print(CategoryPrints[] catsToPrint,
            IPrintHandler handler,
            string filePath, string teamFilePath,
            Competition competition)
        {
            //if printing to file is not needed, the filename must be ""
            try
            {
                // The stream below opens in Append mode, so any old file is removed first; a
                // failed delete, including one for an empty path, is ignored.
                File.Delete(filePath);
            }
            catch
            {
            }

            FileStream fileStream = null;
            StreamWriter writer = null;
            try
            {
                if (filePath != "")
                {
                    fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    writer = new StreamWriter(fileStream, Encoding.Default);
                }

                if( handler.PrintMedia == PrintMedias.EHtml)
                {
                    PrintHandler.PrintHtmlFileStart(writer, "Kultainen kompassi -joukkuetulokset");
                }

                PrintElement header = new PrintElement(null);

                string gc = PrintHandler.FormatPrintHeader(competition);
                header.AddText(gc, 0, 70);
                
                // The right side of the page header shows the current time.
                string n = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
                
                header.AddText(n, StringAlignment.Far, 70, 100);
                handler.SetHeader(header);

                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    handler.PrintToFile(writer, "\r\n<h2>" + gc + "</h2>\r\n");
                    handler.PrintToFile(writer, "\r\n<pre>");
                }

                // The ranking is computed only when exactly two category prints are given;
                // otherwise only the header and the HTML frame are produced.
                if (catsToPrint != null && catsToPrint.Length == 2)
                {
                    PointsCalculator calc = new PointsCalculator();
                    List<Person> pers1 = catsToPrint[0].GetAll();
                    List<Person> pers2 = catsToPrint[1].GetAll();

                    calc.CalculatePoints(pers1, pers2, teamFilePath, null);

                    int calculatedPoints = 0;
                    int position = 1;
                    foreach (PointsCalculator.Team team in calc.TeamResults)
                    {
                        string pos = "";
                        // A team whose points equal the previous team's gets no position, nor does
                        // a team with zero points, yet position counts every team. Example: points
                        // 30, 30, 25 give positions 1, blank, 3.
                        if (calculatedPoints != team.Points && team.Points != 0)
                        {
                            pos = Utilities.FormatPosition(position);
                        }
                        calculatedPoints = team.Points;

                        ColumnPrinter[] cp = new ColumnPrinter[3];
                        cp[0] = new ColumnPrinter(pos, 0, 10, 1, StringAlignment.Far, handler.PrintMedia);
                        cp[1] = new ColumnPrinter(team.Name, 11, 50, 1, StringAlignment.Near, handler.PrintMedia);
                        cp[2] = new ColumnPrinter(team.Points.ToString(), 51, 60, 1, StringAlignment.Far, handler.PrintMedia);
                        handler.AddPrintObject(new MultiColumnPrintObject(cp));

                        // The file line pads the position to 3 characters, left-aligns the name in
                        // 30 and right-aligns the points in 5.
                        string osn = string.Format("{0,3} {1, -30} {2,5}", pos,
                            team.Name, team.Points);
                        handler.PrintToFile(writer, osn);

                        position ++;
                    }
                }
                if (handler.PrintMedia == PrintMedias.EHtml)
                {
                    handler.PrintToFile(writer, "</pre>\r\n");
                }

                if (filePath != "")
                {
                    if( handler.PrintMedia == PrintMedias.EHtml)
                    {
                        PrintHandler.PrintHtmlFileEnd(writer);
                    }
                    try
                    {
                        writer.Close();
                        fileStream.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // On failure the file is closed and deleted, and errors from either step are
                // ignored.
                if ( filePath != "" )
                {
                    try
                    {
						writer.Close();
						fileStream.Close();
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
            }
        
        }    
    }
}
