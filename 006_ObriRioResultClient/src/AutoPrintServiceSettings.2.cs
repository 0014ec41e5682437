/*
 * Plain holder for the provider's answer about the last finished-result print, with defaults that
 * mean nothing was printed.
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
    public class AutoPrintServiceSettings
    {
        public bool retval = false;
        public int lastPrintedCount = 0;
        public int currentFinishedCount = 0;
        public TimeSpan lastPrintedTime = TimeSpan.FromTicks(0);
    }
}
