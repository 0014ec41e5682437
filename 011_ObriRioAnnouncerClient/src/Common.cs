/*
 * Holds the announcer's event arguments, which carry a full-screen flag, an exception or an error
 * text, and a helper that finds a category's result print by name.
 */
using ObriRio.CommunicationClasses;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Windows.Forms;



namespace ObriRio.AnnouncerClient
{
    public class AnnouncerEventArgs : EventArgs
    {
        public bool fullScreen;
        public Exception ex;
        /// <summary>
        /// Starts empty rather than null, and only the string constructor sets it.
        /// </summary>
        public string errorText = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public AnnouncerEventArgs() { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errorText">Error message</param>
        public AnnouncerEventArgs(string errorText)
        {
            this.errorText = errorText;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fullScreen">User set fullscreen</param>
        public AnnouncerEventArgs(bool fullScreen)
        {
            this.fullScreen = fullScreen;
        }
    }

    internal class AnnouncerControlCommon
	{
        /// <summary>
        /// Linear search with exact, case-sensitive comparison that returns the first match, or
        /// null when the list is null or has no category with that name.
        /// </summary>
        public static CategoryPrints GetCategoryPrintByName(string name, List<CategoryPrints> results)
        {
            if (results != null)
            {
                foreach (var categoryPrint in results)
                {
                    if (categoryPrint.Name == name)
                    {
                        return categoryPrint;
                    }
                }
            }

            return null;
        }
    }
}
