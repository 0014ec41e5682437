/*
 * Extends PrintDocument to lay out a list of printable objects into pages, either through the
 * preview, print and page-setup dialogs or straight to a printer, and can also write the same
 * content as an HTML file. The static factories pick one of two modes: manual engines open dialogs
 * and save page layout and font to files under the startup folder, while direct engines print at
 * once; the dialog, settings and printing actions return early when called in the other mode. At
 * the start of each print job the queued objects are turned into PrintElements, and each page
 * event then draws the header and footer and places elements until the next one no longer fits. A
 * page counter and an element index carry state from one page event to the next, and ReplaceTokens
 * reads that counter while text is being drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    public class PrintEngine : PrintDocument
    {
        // Log Function
        private ILogProvider _log;

        /// <summary>
        /// Objects queued by AddPrintObject; every print job and PrintToHtml builds fresh
        /// PrintElements from this list, so the same list can be printed more than once.
        /// </summary>
        private List<IPrintable> _printObjects = new List<IPrintable>();
        /// <summary>
        /// Kept with a trailing backslash so the settings file names can be appended directly; it
        /// stays empty when no folder is given, and the constructor then reads no files.
        /// </summary>
        private string _appStartupPath = "";

        private PrintElement _header;
        private PrintElement _footer;

        /// <summary>
        /// Rebuilt in OnBeginPrint; _printIndex survives between page events, so each page resumes
        /// at the first element the previous page could not fit.
        /// </summary>
        private List<PrintElement> _printElements;
        private int _printIndex;

        /// <summary>
        /// 1-based number of the page being laid out, counted for skipped pages as well;
        /// ReplaceTokens prints it.
        /// </summary>
        private int _pageNum;

        /// <summary>
        /// Set only while _listenIfPrinted is on, which is while ShowPreview has its dialog open,
        /// and tells whether the user sent the preview to a printer.
        /// </summary>
        private bool _printed;

        private bool _listenIfPrinted;

        public bool PrintHeaderAndFooter { get; set; }

        /// <summary>
        /// Receipt mode: no header or footer, a fixed height for every row and no minimum bottom
        /// margin.
        /// </summary>
        private bool _receiptPrint;

        // Print page numbers
        private bool _printPageNumbers = true;

        // Individual row height for receipt printing
        private float _receiptHeight = 14;

        /// <summary>
        /// Constructor for creating print engine
        /// </summary>
        private PrintEngine(string appStartupPath, string licenseOwner, ILogProvider log)
        {
            // Defaults are set first, so an engine without a startup folder, or with an unreadable
            // font file, still has a brush and a font.
            PrintBrush = Brushes.Black;
            PrintFont = new Font("Arial", 12);

            _log = log;

            // With a folder, the licence owner goes into the footer and the saved layout and font
            // are loaded; with an empty path the owner argument is not used and the footer's left
            // column stays blank.
            if (appStartupPath != "")
            {
                // A path without a trailing backslash gets one, so the settings file names can be
                // concatenated onto it.
                if (!appStartupPath.EndsWith(@"\"))
                {
                    appStartupPath = appStartupPath + @"\";
                }

                _appStartupPath = appStartupPath;
                CreateFooter(licenseOwner);
                LoadPageSettings();
                ReadFont();
            }
            else
            {
                CreateFooter("");
            }

            // OnBeginPrint and DoPrintPage check this flag before reserving or drawing header and
            // footer space.
            PrintHeaderAndFooter = true;
        }

        #region Print Engines

        /// <summary>
        /// Stays in manual mode with _fixedMargins left true, so ShowPreview keeps these margins
        /// instead of reloading the saved ones.
        /// </summary>
        public static PrintEngine CreateManualFixedMarginsA4Engine(string applicationStartupPath, int fontsize)
        {
            var engine = new PrintEngine(applicationStartupPath, "", null);

            // Replaces any font the constructor read from font.dat.
            engine.PrintFont = new Font("Arial", fontsize);

            // PaperSize and Margins are in hundredths of an inch, so 827 x 1169 is 8.27 x 11.69
            // inches (A4) and a margin of 60 is 0.6 inch; these are set after the constructor and
            // override any saved layout it loaded.
            engine.PageSetting.Landscape = false;
            engine.PageSetting.Margins.Bottom = 60;
            engine.PageSetting.Margins.Top = 60;
            engine.PageSetting.Margins.Left = 30;
            engine.PageSetting.Margins.Right = 50;
            engine.PageSetting.PaperSize = new PaperSize("A4", 827, 1169);

            engine._isDirectPrinter = false;

            return engine;
        }

        public static PrintEngine CreateDirectFixedMarginsA4Engine(string applicationStartupPath, int fontsize)
        {
            // Same fixed A4 layout, switched to direct mode, so DoPrint prints and the dialogs are
            // refused.
            var engine = CreateManualFixedMarginsA4Engine(applicationStartupPath, fontsize);

            engine.PrinterSettings.PrintRange = PrintRange.AllPages;
            engine.PrinterSettings.Copies = 1;
            engine._isDirectPrinter = true;
            return engine;
        }

        public static PrintEngine CreateDirectReceiptPrinterEngine(Font printFont, float receiptRowHeight)
        {
            // No startup folder, so no settings files are read and the footer is empty; the paper
            // height is set per receipt by PrintReceipt, and a null font falls back to 8-point
            // Courier New.
            var engine = new PrintEngine("", "", null);

            if (printFont == null)
            {
                engine.PrintFont = new Font("Courier New",
                                            8);
            }
            else
            {
                engine.PrintFont = printFont;
            }

            engine.PageSetting.Landscape = false;
            engine.PageSetting.Margins.Bottom = 0;
            engine.PageSetting.Margins.Top = 0;
            engine.PageSetting.Margins.Left = 1;
            engine.PageSetting.Margins.Right = 1;
            engine._receiptPrint = true;
            // Every element on a receipt takes this height, whatever its text measures.
            engine._receiptHeight = receiptRowHeight;
            engine._printPageNumbers = false;

            engine.PrinterSettings.PrintRange = PrintRange.AllPages;
            engine.PrinterSettings.Copies = 1;
            engine._isDirectPrinter = true;
            return engine;
        }

        /// <summary>
        /// The only factory that clears _fixedMargins, so ShowPreview reloads the saved page
        /// settings before each preview.
        /// </summary>
        public static PrintEngine CreateManualPrinterEngine(string appStartupPath,
                                                            string licenseOwner,
                                                            ILogProvider log)
        {
            var engine = new PrintEngine(appStartupPath, licenseOwner, log);
            engine._isDirectPrinter = false;
            engine._fixedMargins = false;
            return engine;
        }

        /// <summary>
        /// Direct engine that keeps whatever page settings and font the constructor loaded from the
        /// startup folder.
        /// </summary>
        public static PrintEngine CreateDirectPrinterEngine(string appStartupPath,
                                                            string licenseOwner,
                                                            ILogProvider log)
        {
            var engine = new PrintEngine(appStartupPath, licenseOwner, log);

            engine.PrinterSettings.PrintRange = PrintRange.AllPages;
            engine.PrinterSettings.Copies = 1;
            engine._isDirectPrinter = true;
            return engine;
        }

        #endregion

        public IEnumerable<IPrintable> PrintObjects
        {
            get { return _printObjects; }
        }

        public Brush PrintBrush { get; private set; }

        public Font PrintFont { get; private set; }

        /// <summary>
        /// Same object as DefaultPageSettings, so changes made through it change the document's
        /// settings.
        /// </summary>
        public PageSettings PageSetting
        {
            get { return DefaultPageSettings; }
        }

        public string LicenceOwner { get; private set; }

        // Important information for direct print
        private bool _fixedMargins = true;
        /// <summary>
        /// Defaults to direct, and every factory sets it explicitly; _fixedMargins only affects
        /// ShowPreview.
        /// </summary>
        private bool _isDirectPrinter = true;

        /// <summary>
        /// Only the queue is replaced; header, footer, font and page settings are kept.
        /// </summary>
        public void Reset()
        {
            _printObjects = new List<IPrintable>();
        }

        /// <summary>
        /// Rebuilds the whole footer, so all three columns are recreated; a null owner becomes an
        /// empty string.
        /// </summary>
        public void UpdateUserRightsOwner(string licenseOwner)
        {
            CreateFooter(licenseOwner);
        }

        public void SetHeader(PrintElement element)
        {
            _header = element;
        }

        public void ClearHeader()
        {
            _header = null;
        }

        /// <summary>
        /// Applied in memory before the file write, so a failed write only loses persistence and is
        /// logged. The nine lines are written in the exact order LoadPageSettings reads them by
        /// index, with numbers in invariant culture so they parse the same under any regional
        /// settings.
        /// </summary>
        public void SetPageSettings(PageSettings pageSettings)
        {
            if (this._isDirectPrinter)
            {
                return;
            }

            DefaultPageSettings = pageSettings;
            try
            {
                var paperSize = pageSettings.PaperSize;
                var margins = pageSettings.Margins;
                File.WriteAllLines(_appStartupPath + @"pagesettings.dat", new[]
                {
                    pageSettings.Landscape.ToString(),
                    paperSize.PaperName,
                    paperSize.Width.ToString(CultureInfo.InvariantCulture),
                    paperSize.Height.ToString(CultureInfo.InvariantCulture),
                    paperSize.RawKind.ToString(CultureInfo.InvariantCulture),
                    margins.Left.ToString(CultureInfo.InvariantCulture),
                    margins.Right.ToString(CultureInfo.InvariantCulture),
                    margins.Top.ToString(CultureInfo.InvariantCulture),
                    margins.Bottom.ToString(CultureInfo.InvariantCulture)
                });
            }
            catch (Exception ex)
            {
                Log("SetPageSettings", "", ex);
            }
        }

        /// <summary>
        /// Size uses the round-trip format R, so float.Parse restores the exact value; style and
        /// unit are written as enum names, and a combined style such as Bold, Italic reads back
        /// through Enum.Parse.
        /// </summary>
        public void SetFont(Font font)
        {
            if (this._isDirectPrinter)
            {
                return;
            }

            PrintFont = font;
            try
            {
                File.WriteAllLines(_appStartupPath + @"font.dat", new[]
                {
                    PrintFont.FontFamily.Name,
                    PrintFont.Size.ToString("R", CultureInfo.InvariantCulture),
                    PrintFont.Style.ToString(),
                    PrintFont.Unit.ToString()
                });
            }
            catch (Exception ex)
            {
                Log("SetFont", "", ex);
            }
        }

        /// <summary>
        /// Returns true only when the user printed from the preview; just closing the preview
        /// returns false.
        /// </summary>
        public bool ShowPreview(bool pageNumbers)
        {
            if (this._isDirectPrinter)
            {
                return false;
            }

            _printPageNumbers = pageNumbers;
            // The preview always covers every page, whatever range an earlier print dialog chose.
            PrinterSettings.PrintRange = PrintRange.AllPages;

            // Use correct default page setting
            if (!_fixedMargins)
            {
                LoadPageSettings();
            }

            var dialog = new PrintPreviewDialog();

            dialog.Document = this;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.WindowState = FormWindowState.Maximized;

            // The flags are armed only for the modal dialog; OnBeginPrint also runs for the
            // on-screen rendering, but only a PrintToPrinter job sets _printed.
            _listenIfPrinted = true;
            _printed = false;
            dialog.ShowDialog();

            var ret = _printed;
            // Both flags are cleared so that a later print outside the preview is not counted.
            _listenIfPrinted = false;
            _printed = false;

            return ret;
        }

        public bool ShowPrintDialog(bool pageNumbers)
        {
            if (this._isDirectPrinter)
            {
                return false;
            }

            PrinterSettings.PrintRange = PrintRange.AllPages;
            _printPageNumbers = pageNumbers;

            // Use correct default page setting
            LoadPageSettings();

            // Saved page settings were reloaded just before, even for fixed-margin engines. The
            // range starts as page 1 to 1, and AllowSomePages lets the user choose another range,
            // which DoPrintPage then honours.
            var dialog = new PrintDialog();
            dialog.PrinterSettings = PrinterSettings;
            PrinterSettings.FromPage = 1;
            PrinterSettings.ToPage = 1;
            PrinterSettings.Copies = 1;
            dialog.Document = this;
            dialog.AllowSomePages = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                PrinterSettings = dialog.PrinterSettings;

                // Print page range error!
                if (PrinterSettings.FromPage < 1 || PrinterSettings.FromPage > PrinterSettings.ToPage)
                {
                    // An invalid range, such as from 5 to 3 or a start page below 1, returns false
                    // without printing.
                    return false;
                }

                // Print runs OnBeginPrint once and then OnPrintPage for each page event.
                Print();
                return true;
            }

            return false;
        }

        public void ShowPageSettings()
        {
            if (this._isDirectPrinter)
            {
                return;
            }

            LoadPageSettings();

            // The dialog edits DefaultPageSettings directly; on OK the result is also written to
            // pagesettings.dat.
            var pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.EnableMetric = true;
            pageSetupDialog.PageSettings = DefaultPageSettings;

            if (pageSetupDialog.ShowDialog() == DialogResult.OK)
            {
                DefaultPageSettings = pageSetupDialog.PageSettings;
                SetPageSettings(DefaultPageSettings);
            }
        }

        /// <summary>
        /// Sets the paper height to fit the given number of rows, then prints every queued object.
        /// </summary>
        public void PrintReceipt(int printedRows)
        {
            if (!this._isDirectPrinter)
            {
                return;
            }
            CalculateReceiptPageSize(printedRows);
            Print();
        }

        /// <summary>
        /// Prints a page one unit high with whatever objects are queued, then blocks the calling
        /// thread for one second.
        /// </summary>
        public void PrintReceiptWakeUp()
        {
            if (!this._isDirectPrinter)
            {
                return;
            }

            PrintReceipt(0); // Print not needed, just create a page!
            Thread.Sleep(1000);
        }

        public void DoPrint(bool pageNumbers)
        {
            if (!this._isDirectPrinter)
            {
                return;
            }

            _printPageNumbers = pageNumbers;
            Print();
        }

        #region Settings

        /// <summary>
        /// Footer columns by page-width percentage: licence owner in 0–40, the page-number token
        /// centred in 40–60, a fixed label right-aligned in 60–100. The token is swapped for the
        /// number, or for nothing, each time the footer is drawn.
        /// </summary>
        private void CreateFooter(string licenseOwner)
        {
            LicenceOwner = licenseOwner ?? "";

            _footer = new PrintElement();
            _footer.AddText(LicenceOwner, 0, 40);
            _footer.AddText("[pagenum]",
                            StringAlignment.Center,
                            40, 60);
            _footer.AddText("ObriRio Pro", StringAlignment.Far, 60, 100);
        }

        /// <summary>
        /// Paper is 250 hundredths (2.5 inches) wide and _receiptHeight times the row count tall,
        /// rounded; for example 14 x 10 rows gives 140, or 1.4 inches. Zero or negative rows fall
        /// back to a height of 1.
        /// </summary>
        private void CalculateReceiptPageSize(int printedRows)
        {
            var height = 1; // Has to be >0
            if (printedRows > 0)
            {
                height = Convert.ToInt32(_receiptHeight*printedRows);
            }

            PageSetting.PaperSize = new PaperSize("POS", 250, height);
        }

        /// <summary>
        /// Reads the nine lines SetPageSettings writes. Every value is parsed before any is
        /// applied, so a short or malformed file changes nothing and is only logged; a missing file
        /// is ignored.
        /// </summary>
        private void LoadPageSettings()
        {
            try
            {
                if (File.Exists(_appStartupPath + @"pagesettings.dat"))
                {
                    var lines = File.ReadAllLines(_appStartupPath + @"pagesettings.dat");
                    var landscape = bool.Parse(lines[0]);
                    var paperSize = new PaperSize(lines[1],
                                                  int.Parse(lines[2], CultureInfo.InvariantCulture),
                                                  int.Parse(lines[3], CultureInfo.InvariantCulture));
                    paperSize.RawKind = int.Parse(lines[4], CultureInfo.InvariantCulture);
                    var margins = new Margins(int.Parse(lines[5], CultureInfo.InvariantCulture),
                                              int.Parse(lines[6], CultureInfo.InvariantCulture),
                                              int.Parse(lines[7], CultureInfo.InvariantCulture),
                                              int.Parse(lines[8], CultureInfo.InvariantCulture));

                    DefaultPageSettings.Landscape = landscape;
                    DefaultPageSettings.PaperSize = paperSize;
                    DefaultPageSettings.Margins = margins;
                }
            }
            catch (Exception ex)
            {
                Log("LoadPageSettings", "", ex);
            }
        }

        /// <summary>
        /// A missing file resets the font to Arial 12; an unreadable one is logged and leaves the
        /// current font.
        /// </summary>
        private void ReadFont()
        {
            try
            {
                if (File.Exists(_appStartupPath + @"font.dat"))
                {
                    var lines = File.ReadAllLines(_appStartupPath + @"font.dat");
                    PrintFont = new Font(lines[0],
                                         float.Parse(lines[1], CultureInfo.InvariantCulture),
                                         (FontStyle) Enum.Parse(typeof (FontStyle), lines[2]),
                                         (GraphicsUnit) Enum.Parse(typeof (GraphicsUnit), lines[3]));
                }
                else
                {
                    PrintFont = new Font("Arial", 12);
                }
            }
            catch (Exception ex)
            {
                Log("ReadFont", "", ex);
            }
        }

        /// <summary>
        /// Without an exception only the message is logged and the method name is dropped; every
        /// call in this class passes an exception, so the exception's message is what gets logged.
        /// </summary>
        private void Log(string method, string message, Exception ex = null)
        {
            if (_log != null)
            {
                if (ex != null)
                {
                    _log.FireLog(@"PrintEngine::" + method + "() : " + ex.Message);
                }
                else
                {
                    _log.FireLog(@"PrintEngine::" + message);
                }
            }
        }

        #endregion

        // ------------------------------------------------------------------

        public void AddPrintObject(IPrintable printObject)
        {
            _printObjects.Add(printObject);
        }

        /// <summary>
        /// Leaves printObject null when the index is out of range instead of throwing.
        /// </summary>
        public void GetPrintObject(ref IPrintable printObject, int index)
        {
            printObject = null;
            if (_printObjects != null && index >= 0 && index < _printObjects.Count)
            {
                printObject = _printObjects[index];
            }
        }

        // ------------------------------------------------------------------

       

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            // Reserves at least 0.6 inch at the bottom for the footer. This changes the stored
            // page settings, so the larger margin stays for later jobs.
            if (PageSetting.Margins.Bottom < 60 && !_receiptPrint && this.PrintHeaderAndFooter)
            {
                PageSetting.Margins.Bottom = 60;
            }

            // Print button from the preview
            if (_listenIfPrinted && e.PrintAction == PrintAction.PrintToPrinter)
            {
                _printed = true;
            }

            // Each job, preview or printer, starts over at page 1 with freshly built elements;
            // calling Print on each element passes it to its object before any page is laid out.
            _printElements = new List<PrintElement>();
            // Page number
            _pageNum = 0;
            _printIndex = 0;

            // Create print elements

            foreach (var obj in _printObjects)
            {
                PrintElement element = new PrintElement(obj);
                _printElements.Add(element);
                element.Print();
            }
        }

   
        /// <summary>
        /// DoPrintPage may lay out several pages within this one event when pages fall outside the
        /// chosen range.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            DoPrintPage(ref e);
        }


        /// <summary>
        /// Lays out one page starting at _printIndex. Outside a chosen range the page is measured
        /// but not drawn, and the method calls itself for the next page, so skipped pages use no
        /// printer event; for a range of 3–4 the first event lays out pages 1 and 2 invisibly and
        /// draws page 3.
        /// </summary>
        private void DoPrintPage(ref PrintPageEventArgs e)
        {
            _pageNum++;

            var isLastPage = false;
            var printCondition = false;
            // With AllPages every page is drawn and isLastPage never becomes true, so only running
            // out of elements ends the job.
            if (PrinterSettings.PrintRange == PrintRange.AllPages)
            {
                printCondition = true;
            }
            else
            {
                if (_pageNum <= PrinterSettings.ToPage && _pageNum >= PrinterSettings.FromPage)
                {
                    printCondition = true;

                    // Ends the job after the last requested page even if elements remain.
                    if (_pageNum == PrinterSettings.ToPage)
                    {
                        isLastPage = true;
                    }
                }
            }

            float headerHeight = 0;
            if (_header != null && !_receiptPrint && this.PrintHeaderAndFooter)
            {
                // The header is measured on every page and followed by a gap equal to the font's
                // size value, so the body starts below it.
                headerHeight = _header.CalculateHeight(this, e.Graphics) + PrintFont.Size;

                // Print header to all pages
                if (printCondition)
                {
                    _header.Draw(this, e.MarginBounds.Top, e.Graphics, e.MarginBounds);
                }
            }

            // Header and footer space is reserved whether or not the page is drawn, so skipped
            // pages break at the same places as printed ones.
            float footerHeight = 0;

            // Print footer to all pages
            if (!_receiptPrint && this.PrintHeaderAndFooter)
            {
                footerHeight = _footer.CalculateHeight(this, e.Graphics);
            }

            if (printCondition && !_receiptPrint && this.PrintHeaderAndFooter)
            {
                // The footer sits at the bottom of the margin area, raised by its own height.
                _footer.Draw(this, e.MarginBounds.Bottom - footerHeight, e.Graphics, e.MarginBounds);
            }


            // Body area between header and footer; for example, a margin top of 60 and height of
            // 1049 with a 30-high header and a 20-high footer leave 999 starting at 90.
            var pageBounds = new Rectangle(e.MarginBounds.Left,
                                           (int) (e.MarginBounds.Top + headerHeight),
                                           e.MarginBounds.Width,
                                           (int) (e.MarginBounds.Height - footerHeight - headerHeight));
            var yPos = (float) pageBounds.Top;

            var nextPage = false;

            var printCount = 0;

            while (_printIndex < _printElements.Count)
            {
                var printElement = _printElements[_printIndex];

                // Skip first empty line
                if (printCount == 0 && printElement.Empty)
                {
                    // Any number of empty elements before the first real one on a page are
                    // dropped, since printCount stays 0 until a non-empty element is placed.
                    _printIndex++;
                    continue;
                }


                // A multi-row block that would cross the page bottom moves whole to the next page,
                // unless it is the first thing on the page.
                if (printCount > 0 && printElement.IsMultirowElement())
                {
                    var multiRowHeight = printElement.CalculateMultiRowHeight(this, e.Graphics);

                    if (yPos + multiRowHeight > pageBounds.Bottom)
                    {
                        nextPage = true;
                        break;
                    }
                }

                var height = printElement.CalculateHeight(this, e.Graphics);
                if (_receiptPrint)
                {
                    // Receipt rows use the fixed row height instead of the measured text height.
                    height = _receiptHeight;
                }

                // With nothing yet on the page the element is placed anyway, so a forced break or
                // an element taller than the body cannot loop on blank pages.
                if (yPos + height > pageBounds.Bottom || printElement.RequiresNewPage)
                {
                    if (printCount > 0)
                    {
                        nextPage = true;
                        break;
                    }
                }

                // yPos and _printIndex advance even when nothing is drawn, which is how skipped
                // pages are measured.
                if (printCondition)
                {
                    printElement.Draw(this, yPos, e.Graphics, pageBounds);
                }
                yPos += height;
                _printIndex++;
                if (!printElement.Empty)
                {
                    printCount++;
                }
            }

            // HasMorePages keeps its default false on the last requested page or when everything
            // fit.
            if (printCondition)
            {
                // Check that we did not reach our end of pages
                if (!isLastPage)
                {
                    e.HasMorePages = nextPage;
                }
            }
            else if (nextPage)
            {
                // A skipped page with more content goes straight on to the next page in this same
                // event.
                DoPrintPage(ref e);
            }
        }

        /// <summary>
        /// Called by text primitives while drawing, so the number shown is the page being laid out
        /// at that moment.
        /// </summary>
        public string ReplaceTokens(string buf)
        {
            if (_printPageNumbers)
            {
                buf = buf.Replace("[pagenum]", _pageNum.ToString());
            }
            else
            {
                buf = buf.Replace("[pagenum]", "");
            }
            return buf;
        }

        /// <summary>
        /// Writes the queued objects as HTML to path, replacing any existing file; if the
        /// stylesheet cannot be opened, no style block is written. Elements are rebuilt here as in
        /// OnBeginPrint, and each then writes its raw text; no footer or page numbers are written.
        /// </summary>
        public void PrintToHtml(string path, string title, string cssPath)
        {
            PrinterSettings.PrintRange = PrintRange.AllPages;
            var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(new FileStream(cssPath, FileMode.Open, FileAccess.Read), Encoding.Default);
            }
            catch
            {
            }

            var sw = new StreamWriter(fileStream, Encoding.Default);

            WriteHtmlStart(title, sr, sw);

            if (_header != null)
            {
                sw.Write("<p class=\"header\">" + _header.ForceToString() + "</p>\r\n");
            }

            sw.Write("\r\n<h1>" + title + "</h1>\r\n");


            _printElements = new List<PrintElement>();

            // Create print elements

            foreach (var obj in _printObjects)
            {
                PrintElement element = new PrintElement(obj);
                _printElements.Add(element);
                element.Print();
            }

            foreach (var element in _printElements)
            {
                element.Print(sw);
            }

            WriteHtmlEnd(sw);

            // Closing the writer also closes the output file stream.
            sw.Close();
        }

        /// <summary>
        /// A non-blank template end replaces the default closing tags.
        /// </summary>
        private static void WriteHtmlEnd(StreamWriter sw)
        {
            var bodyEnd = HtmlTemplate.End();
            if (String.IsNullOrWhiteSpace(bodyEnd))
            {
                sw.Write("\r\n</body>\r\n\r\n</html>\r\n");
            }
            else
            {
                sw.Write(bodyEnd);
            }
        }

        /// <summary>
        /// A non-blank template start replaces the whole built-in head, so the title and stylesheet
        /// are not written there; the title still appears in the h1 written afterwards.
        /// </summary>
        private static void WriteHtmlStart(string title, StreamReader sr, StreamWriter sw)
        {
            var bodyStart = HtmlTemplate.Start();

            if (String.IsNullOrWhiteSpace(bodyStart))
            {
                // Html Normal start
                sw.Write("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\r\n");
                sw.Write(
                    "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n");
                sw.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"fi\" lang=\"fi\">\r\n");
                sw.Write("\r\n<head>\r\n<title>" + title + "</title>\r\n");
                sw.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\" />\r\n");
                sw.Write("<meta name=\"author\" content=\"Sample Software Ltd\" />\r\n");

                sw.Write(Html.GetGenerator());

                // Stylesheet content is copied inline; a read failure is ignored and the style
                // element is still closed.
                if (sr != null)
                {
                    sw.Write("\r\n<style type=\"text/css\">\r\n");

                    try
                    {
                        var data = sr.ReadToEnd();
                        sw.Write(data);
                    }
                    catch
                    {
                    }

                    sw.Write("</style>\r\n");
                }

                sw.Write("</head>\r\n\r\n<body>\r\n");
            }
            else
            {
                sw.Write(bodyStart);
            }
        }
    }
}
