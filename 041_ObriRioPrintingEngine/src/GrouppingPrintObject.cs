namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Marks the element as a grouping element and sets how many rows to keep on the same page.
    /// </summary>
    public class GrouppingPrintObject : IPrintable
    {
        private int _samePageRows = 0;
        private bool _requiresNewPage = false;
        /// <summary>
        /// No constructor sets the medium, so it stays at the enum default and decides whether the
        /// printer branch runs.
        /// </summary>
        private PrintMedias _media;

        /// <summary>
        /// use this constructor when only the html print media should be used -
        /// the requiresNewPage for PrintObject's on later positions will NOT work, but it
        /// can be used to style the html tables 
        /// </summary>
        /// <param name="requiresNewPage">page feed</param>
        public GrouppingPrintObject(bool requiresNewPage)
        {
            _requiresNewPage = requiresNewPage;
        }

        // remember to change the original element before increasing
        public void IncreaseSamePageCount()
        {
            _samePageRows++;
        }

        // remember to change the original element before increasing
        public void IncreaseSamePageCount(int count)
        {
            _samePageRows += count;
        }

        #region IPrintable Members

        public string Print(PrintElement element)
        {
            // Rows are set before the switch so HTML output also carries the count.
            element.SetRows(_samePageRows);
            element.IsGrouppingElement = true;
            switch (_media)
            {
                case PrintMedias.EPrinter:
                    element.RequiresNewPage = _requiresNewPage;
                    // A placeholder text so the printer element is not empty; it is added with
                    // bold off.
                    element.AddText("This text should never show up", 0, 100, false);
                    break;
            }

            return "";
        }

        public string PrintText()
        {
            return "";
        }

        #endregion
    }
}
