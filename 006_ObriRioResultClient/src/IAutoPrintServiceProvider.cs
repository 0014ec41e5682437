/*
 * Callback contract that AutoPrintManager uses to print a category, obtain print settings and ask
 * for the last finished-print counts.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;

namespace ObriRio.ResultClient
{
    internal interface IAutoPrintServiceProvider
    {
        /// <summary>
        /// When html is false, htmlFile is passed as an empty string. updateList is true for paper
        /// prints and false for HTML.
        /// </summary>
        bool PrintCategory(int index, bool html, string htmlFile, PrintSettings printSettings,
        PrintObject autoPrintObject, TimeSpan now, bool updateList);
        PrintSettings ShowAndGetPrintSettings(PrintObject po, bool autoPrint);
        AutoPrintServiceSettings GetLastFinishedPrintCountAndTime(int index, bool includeDns, PrintObject.Prints printType);
    }
}
