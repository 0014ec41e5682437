/*
 * Callbacks that AutoPrintThread makes into the auto print manager (AutoPrintManager.cs). The
 * interface used to sit in AutoPrintService.cs, the older single-layout version of
 * AutoPrintManager that is left out of the build.
 */
using System;

namespace ObriRio.ResultClient
{
    /// <summary>
    /// Callbacks the background print thread uses; implementations must be callable from a non-UI
    /// thread.
    /// </summary>
    internal interface IAutoDataProvider
    {
        void AutoPrint(int index, TimeSpan now);
        void AutoPrintHtml(TimeSpan now);
        bool GetLastFinishedPrintCountAndTime(int index, out int lastPrintedCount,
                out TimeSpan lastPrintedTime, out int currentFinishedCount);
    }
}
