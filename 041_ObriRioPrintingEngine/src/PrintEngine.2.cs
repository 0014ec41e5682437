/*
 * Wraps PrintDocument to lay out a queue of IPrintable objects into pages with an optional header,
 * a footer carrying the licence owner and a page number, and a content area between them. Callers
 * build an engine with a factory method, queue objects with AddPrintObject, then print through a
 * preview or print dialog, directly without a dialog, or to an HTML file. At each print pass
 * OnBeginPrint wraps every queued object in a PrintElement, and each OnPrintPage call then draws
 * elements from where the previous page stopped. Manual engines keep the page settings and font in
 * pagesettings.dat and font.dat under the startup path. Direct engines ignore the dialog and
 * settings methods, while manual engines ignore the direct-print methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    public class PrintEngine : PrintDocument
    {
        /// <summary>
        /// Objects queued for the next print; Reset replaces the list rather than clearing it.
        /// </summary>
        private List<IPrintable> _printObjects = new List<IPrintable>();
        private ILogProvider _log;
        private PrintElement _header;
        private PrintElement _footer;
        /// <summary>
        /// Rebuilt from _printObjects at the start of every print pass and HTML export.
        /// </summary>
        private List<PrintElement> _printElements;

        /// <summary>
        /// Index of the next element to lay out. It lives across OnPrintPage calls so each page
        /// resumes where the previous one stopped.
        /// </summary>
        private int _printIndex;
        /// <summary>
        /// Current page number, reset per pass and substituted for the [pagenum] token by
        /// ReplaceTokens.
        /// </summary>
        private int _pageNum;

        private string _appStartupPath = "";

        /// <summary>
        /// Set by OnBeginPrint when a preview started by ShowPreview is sent to a real printer;
        /// _listenIfPrinted limits this to that dialog.
        /// </summary>
        private bool _printed;
        private bool _receiptPrint;
        private bool _printPageNumbers = true;
        private bool _listenIfPrinted;
        /// <summary>
        /// Row height used for every element in receipt mode, and the per-row factor for receipt
        /// paper height.
        /// </summary>
        private float _receiptHeight = 14;

        public bool PrintHeaderAndFooter { get; set; }

        public Brush PrintBrush { get; private set; }
        public Font PrintFont { get; private set; }

        public string LicenceOwner { get; private set; }

        public IEnumerable<IPrintable> PrintObjects
        {
            get { return _printObjects;}
        }

        public PageSettings PageSetting
        {
            get { return this.DefaultPageSettings; }
        }

        /// <summary>
        /// When false, ShowPreview reloads the saved page settings before every preview.
        /// </summary>
        private bool _fixedMargins = true;

        /// <summary>
        /// Decides which group of public methods is active; see the early returns in each of them.
        /// </summary>
        private bool _isDirectPrinter = true;

        /// <summary>
        /// The object initializer runs after the constructor, so the Arial font, A4 paper and fixed
        /// margins here replace any font or page settings the constructor loaded from the startup
        /// path. Paper size is in hundredths of an inch, so 827 x 1169 is 8.27 x 11.69 inches.
        /// </summary>
        public static PrintEngine CreateManualFixedMarginsA4Engine(string applicationStartupPath, int fontsize)
        {
            return new PrintEngine(applicationStartupPath, "", null)
                       {
                           PrintFont = new Font("Arial", fontsize),
                           PageSetting =
                               {
                                   Landscape = false,
                                   Margins =
                                       {
                                           Bottom = 60,
                                           Top = 60,
                                           Left = 30,
                                           Right = 50
                                       },
                                   PaperSize = new PaperSize("A4", 827, 1169)
                               },
                           _isDirectPrinter = false,
                       };
        }

        public static PrintEngine CreateDirectFixedMarginsA4Engine(string applicationStartupPath, int fontsize)
        {
            // Reuses the A4 setup and then switches it to direct printing of all pages as a single
            // copy.
            PrintEngine engine = PrintEngine.CreateManualFixedMarginsA4Engine(applicationStartupPath, fontsize);

            engine.PrinterSettings.PrintRange = PrintRange.AllPages;
            engine.PrinterSettings.Copies = 1;

            engine._isDirectPrinter = true;

            return engine;
        }

        public static PrintEngine CreateDirectReceiptPrinterEngine(float receiptRowHeight, int fontsize)
        {
            // The empty startup path skips loading settings and gives a blank licence owner.
            // Receipt mode turns off header, footer and page numbers, and sets a fixed row height.
            // The paper size is set per print by CalculateReceiptPageSize.
            return new PrintEngine("", "", null)
                                    {
                                        PrintFont = new Font("Courier New", fontsize),
                                        PageSetting =
                                            {
                                                Landscape = false,
                                                Margins =
                                                    {
                                                        Bottom = 0,
                                                        Top = 0,
                                                        Left = 1,
                                                        Right = 1
                                                    }
                                            },
                                        _receiptPrint = true,
                                        _receiptHeight = receiptRowHeight,
                                        _printPageNumbers = false,
                                        PrinterSettings =
                                            {
                                                PrintRange = PrintRange.AllPages,
                                                Copies = 1
                                            },
                                        _isDirectPrinter = true,
                                    };
        }

        public static PrintEngine CreateManualPrinterEngine(string appStartupPath, string licenseOwner, ILogProvider log)
        {
            // Keeps page settings editable: _fixedMargins false makes previews pick up the last
            // saved pagesettings.dat.
            return new PrintEngine(appStartupPath, licenseOwner, log)
                       {
                           _isDirectPrinter = false,
                           _fixedMargins = false
                       };
        }

        public static PrintEngine CreateDirectPrinterEngine(string appStartupPath, string licenseOwner, ILogProvider log)
        {
            return new PrintEngine(appStartupPath, licenseOwner, log)
            {
                PrinterSettings =
                    {
                        PrintRange = PrintRange.AllPages,
                        Copies = 1
                    },
                _isDirectPrinter = true
            };
        }

        private PrintEngine(string appStartupPath, string licenseOwner, ILogProvider log)
        {
            PrintBrush = Brushes.Black;
            PrintFont = new Font("Arial", 12);
            _log = log;

            // Without a startup path no settings files are read and the default Arial 12 font
            // stays.
            if (appStartupPath != "")
            {
                // The trailing backslash is needed because file names are appended to this path
                // directly.
                if (!appStartupPath.EndsWith("\\"))
                {
                    appStartupPath += "\\";
                }
                _appStartupPath = appStartupPath;

                CreateFooter(licenseOwner);

                this.LoadPageSettings();
                this.ReadFont();
            }
            else
            {
                CreateFooter("");
            }

            // Header and footer are on by default; callers can turn them off through the property.
            this.PrintHeaderAndFooter = true;
        }

        public void Reset()
        {
            _printObjects = new List<IPrintable>();
        }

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
        /// Ignored by direct engines. Otherwise applies the settings and saves them to
        /// pagesettings.dat. A failed save is only logged and the settings stay applied in memory.
        /// </summary>
        public void SetPageSettings(PageSettings pageSettings)
        {
            if (_isDirectPrinter)
            {
                return;
            }

            this.DefaultPageSettings = pageSettings;

            try
            {
                Stream stream = File.Open(this._appStartupPath + "pagesettings.dat", FileMode.Create);
                WritePageSettings(stream, pageSettings);
                stream.Close();
            }
            catch(Exception e)
            {
                Log("SetPageSettings", "", e);
            }
        }

        /// <summary>
        /// Same pattern as SetPageSettings: the font is applied first, then saved to font.dat, and
        /// a failed save is only logged.
        /// </summary>
        public void SetFont(Font font)
        {
            if (_isDirectPrinter)
            {
                return;
            }

            this.PrintFont = font;

            try
            {
                Stream stream = File.Open(this._appStartupPath + "font.dat", FileMode.Create);
                WriteFont(stream, this.PrintFont);
                stream.Close();
            }
            catch(Exception e)
            {
                Log("SetFont", "", e);
            }
        }

        /// <summary>
        /// Returns true only if the user actually printed from the preview window. Previewing alone
        /// returns false, because OnBeginPrint sets _printed only for PrintAction.PrintToPrinter.
        /// </summary>
        public bool ShowPreview(bool pageNumbers)
        {
            if (_isDirectPrinter)
            {
                return false;
            }

            _printPageNumbers = pageNumbers;
            this.PrinterSettings.PrintRange = PrintRange.AllPages;
            if (!_fixedMargins)
            {
                this.LoadPageSettings();
            }

            PrintPreviewDialog previewDialog = new PrintPreviewDialog();
            previewDialog.Document = this;
            previewDialog.StartPosition = FormStartPosition.CenterParent;
            previewDialog.WindowState = FormWindowState.Maximized;

            _listenIfPrinted = true;
            _printed = false;

            previewDialog.ShowDialog();

            bool printed = _printed;

            // Both flags are cleared so later prints do not leave a stale result for the next
            // preview.
            _listenIfPrinted = false;
            _printed = false;

            return printed;
        }

        /// <summary>
        /// Presets the range to page 1 to 1 and a single copy before showing the dialog. The user's
        /// choice decides PrintRange, which DoPrintPage uses to skip pages outside the range.
        /// </summary>
        public bool ShowPrintDialog(bool pageNumbers)
        {
            if (_isDirectPrinter)
            {
                return false;
            }

            this.PrinterSettings.PrintRange = PrintRange.AllPages;

            _printPageNumbers = pageNumbers;
            this.LoadPageSettings();
            PrintDialog printDialog = new PrintDialog();
            printDialog.PrinterSettings = this.PrinterSettings;
            this.PrinterSettings.FromPage = 1;
            this.PrinterSettings.ToPage = 1;
            this.PrinterSettings.Copies = 1;
            printDialog.Document = this;
            printDialog.AllowSomePages = true;

            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                this.PrinterSettings = printDialog.PrinterSettings;
                // A range with FromPage below 1 or after ToPage is rejected and nothing is
                // printed.
                if (this.PrinterSettings.FromPage < 1 || this.PrinterSettings.FromPage > this.PrinterSettings.ToPage)
                {
                    return false;
                }
                Print();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The dialog edits the current DefaultPageSettings, and OK saves the result through
        /// SetPageSettings.
        /// </summary>
        public void ShowPageSettings()
        {
            if (_isDirectPrinter)
            {
                return;
            }

            this.LoadPageSettings();

            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            pageSetupDialog.EnableMetric = true;
            pageSetupDialog.PageSettings = this.DefaultPageSettings;
            if (pageSetupDialog.ShowDialog() == DialogResult.OK)
            {
                this.DefaultPageSettings = pageSetupDialog.PageSettings;
                this.SetPageSettings(this.DefaultPageSettings);
            }
        }

        /// <summary>
        /// Only for direct engines. The paper height is sized to the number of rows before
        /// printing.
        /// </summary>
        public void PrintReceipt(int printedRows)
        {
            if (!_isDirectPrinter)
            {
                return;
            }

            this.CalculateReceiptPageSize(printedRows);
            Print();
        }

        /// <summary>
        /// Prints an empty receipt (height 1) and then blocks the calling thread for one second.
        /// </summary>
        public void PrintReceiptWakeUp()
        {
            if (!_isDirectPrinter)
            {
                return;
            }

            this.PrintReceipt(0);
            Thread.Sleep(1000);
        }

        public void DoPrint(bool pageNumbers)
        {
            if (!_isDirectPrinter)
            {
                return;
            }

            _printPageNumbers = pageNumbers;
            Print();
        }

        /// <summary>
        /// Footer layout: owner text in 0–40, the [pagenum] token centred in 40–60 and a fixed
        /// product label right-aligned in 60–100. The token is replaced with the page number when
        /// pages are drawn.
        /// </summary>
        private void CreateFooter(string licenseOwner)
        {
            this.LicenceOwner = licenseOwner ?? "";

            _footer = new PrintElement(null);
            _footer.AddText(this.LicenceOwner, 0, 40);
            _footer.AddText("[pagenum]", StringAlignment.Center, 40, 60);
            _footer.AddText("ObriRio Pro", StringAlignment.Far, 60, 100);
        }

        /// <summary>
        /// Height is rows times _receiptHeight, rounded by Convert.ToInt32. For example, 10 rows at
        /// the default 14 gives 140 hundredths of an inch on a 250-wide page. Zero or negative rows
        /// give height 1.
        /// </summary>
        private void CalculateReceiptPageSize(int printedRows)
        {
            int printedHeight = 1;

            if (printedRows > 0)
            {
                printedHeight = Convert.ToInt32(_receiptHeight*printedRows);
            }

            this.PageSetting.PaperSize = new PaperSize("POS", 250, printedHeight);
        }

        /// <summary>
        /// A missing or unreadable file is only logged, and the current DefaultPageSettings stay in
        /// use.
        /// </summary>
        private void LoadPageSettings()
        {
            try
            {
                Stream stream = File.Open(this._appStartupPath + "pagesettings.dat", FileMode.Open);
                this.DefaultPageSettings = ReadPageSettings(stream);
                stream.Close();
            }
            catch (Exception e)
            {
                Log("LoadPageSettings", "", e);
            }
        }

        /// <summary>
        /// Falls back to Arial 12 if font.dat is missing or cannot be parsed.
        /// </summary>
        private void ReadFont()
        {
            try
            {
                Stream stream = File.Open(this._appStartupPath + "font.dat", FileMode.Open);
                this.PrintFont = ReadFont(stream);
                stream.Close();
            }
            catch(Exception e)
            {
                Log("ReadFont", "", e);
                this.PrintFont = new Font("Arial", 12);
            }
        }

        /// <summary>
        /// Nine lines in this order: printer name, landscape flag, left, right, top and bottom
        /// margins, paper name, width, height. Numbers use the invariant culture so the file reads
        /// back the same under any locale.
        /// </summary>
        private static void WritePageSettings(Stream stream, PageSettings pageSettings)
        {
            StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
            writer.WriteLine(pageSettings.PrinterSettings.PrinterName ?? "");
            writer.WriteLine(pageSettings.Landscape.ToString());
            writer.WriteLine(pageSettings.Margins.Left.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(pageSettings.Margins.Right.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(pageSettings.Margins.Top.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(pageSettings.Margins.Bottom.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(pageSettings.PaperSize.PaperName ?? "");
            writer.WriteLine(pageSettings.PaperSize.Width.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(pageSettings.PaperSize.Height.ToString(CultureInfo.InvariantCulture));
            // The writer is not disposed, and the caller closes the stream directly, so this flush
            // is what actually writes the buffered text.
            writer.Flush();
        }

        private static PageSettings ReadPageSettings(Stream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            PageSettings pageSettings = new PageSettings();

            string printerName = reader.ReadLine();
            // An empty printer name keeps the system default printer.
            if (!string.IsNullOrEmpty(printerName))
            {
                pageSettings.PrinterSettings.PrinterName = printerName;
            }

            // Any missing line or bad value throws here or in the int.Parse calls below.
            // LoadPageSettings catches that and keeps the existing settings.
            pageSettings.Landscape = bool.Parse(reader.ReadLine());

            int left = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            int right = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            int top = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            int bottom = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            // The Margins constructor takes left, right, top, bottom, which is the same order the
            // values were written.
            pageSettings.Margins = new Margins(left, right, top, bottom);

            string paperName = reader.ReadLine();
            int width = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            int height = int.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
            pageSettings.PaperSize = new PaperSize(paperName, width, height);

            return pageSettings;
        }

        private static void WriteFont(Stream stream, Font font)
        {
            StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
            // FontConverter's invariant string holds family, size and style on one line; ReadFont
            // parses the same format back.
            writer.WriteLine(new FontConverter().ConvertToInvariantString(font));
            writer.Flush();
        }

        private static Font ReadFont(Stream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            return (Font)new FontConverter().ConvertFromInvariantString(reader.ReadLine());
        }

        /// <summary>
        /// Logs nothing without a log provider. When there is an exception, its message is logged
        /// with the method name and the message argument is not used.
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

        public void AddPrintObject(IPrintable printObject)
        {
            _printObjects.Add(printObject);
        }

        /// <summary>
        /// Sets printObject to null when the index is outside the queue.
        /// </summary>
        public void GetPrintObject(ref IPrintable printObject, int index)
        {
            printObject = null;

            if(_printObjects!=null)
                if (0 <= index && index < _printObjects.Count)
                {
                    printObject = _printObjects[index];
                }

        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {

            // Raises the bottom margin to at least 60 while a header and footer are printed.
            // Receipt printing keeps its zero margins.
            if (this.PageSetting.Margins.Bottom < 60 && !_receiptPrint && this.PrintHeaderAndFooter)
            {
                this.PageSetting.Margins.Bottom = 60;
            }

            if (_listenIfPrinted && e.PrintAction == PrintAction.PrintToPrinter)
            {
                _printed = true; //Document was actually printed, not just Print Preview;
            }

            this._printElements = new List<PrintElement>();
            // Counters reset on every pass, because preview and printing each run a full pass over
            // the same document.
            this._pageNum = 0;
            this._printIndex = 0;

            PrintElement newElement;
            foreach (var printObject in _printObjects)
            {
                newElement = new PrintElement(printObject);
                this._printElements.Add(newElement);
                // Every element is prepared up front, before any page is laid out.
                newElement.Print();
            }
        }

        // suorittaa kunkin sivun tulostuksen tulostimelle
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            this.DoPrintPage(ref e);
        }

        /// <summary>
        /// Lays out one page and draws it only if it falls inside the selected range. When a page
        /// is outside the range, this method calls itself to lay out the next page within the same
        /// print event. This continues until it reaches a page to draw or runs out of elements.
        /// </summary>
        private void DoPrintPage(ref PrintPageEventArgs e)
        {
            this._pageNum++;

            bool lastPage = false;
            bool print = false;
            if (this.PrinterSettings.PrintRange == PrintRange.AllPages)
            {
                print = true;
            }
            else if (this._pageNum <= this.PrinterSettings.ToPage && this._pageNum >= this.PrinterSettings.FromPage)
            {
                print = true;
                // On ToPage, HasMorePages is left at false below so printing stops there even if
                // elements remain.
                if (this._pageNum == this.PrinterSettings.ToPage)
                {
                    lastPage = true;
                }
            }
            

            float headerHeight = 0;
            if (this._header != null && !_receiptPrint && this.PrintHeaderAndFooter)
            {
                // One font size is added below the header as a gap before the content.
                headerHeight =  this._header.CalculateHeight(this,e.Graphics) + this.PrintFont.Size;

                if (print)
                {
                    this._header.Draw(this,e.MarginBounds.Top, e.Graphics, e.MarginBounds);
                }
            }

            float footerHeight = 0;

            if (!_receiptPrint && this.PrintHeaderAndFooter)
            {
                footerHeight = this._footer.CalculateHeight(this,e.Graphics);
            }

            if (print && !_receiptPrint && this.PrintHeaderAndFooter)
            {
                // The footer sits at the bottom of the margin area, and its height is removed from
                // the content area below.
                this._footer.Draw(this, e.MarginBounds.Bottom - footerHeight, e.Graphics, e.MarginBounds);
            }

            
            Rectangle newRectangle = new Rectangle(e.MarginBounds.Left, (int)(e.MarginBounds.Top + headerHeight), e.MarginBounds.Width, (int)(e.MarginBounds.Height - footerHeight - headerHeight));
            PrintElement element;
            float yOffset = newRectangle.Top;
            bool newPageNeeded = false;
            int onPageCount = 0;
            while (this._printIndex < this._printElements.Count)
            {
                element = this._printElements[this._printIndex];

                // Empty elements at the top of a page are dropped, so a page never starts with
                // blank lines.
                if (onPageCount == 0 && element.Empty)
                {
                    ++this._printIndex;
                    continue;
                }

                // A multirow block that no longer fits is moved whole to the next page. When it is
                // the first thing on a page it is drawn anyway, so the loop cannot stall.
                if (onPageCount != 0 && element.IsMultirowElement())
                {
                    float mrheight = element.CalculateMultiRowHeight(this, e.Graphics);
                    if (yOffset + mrheight > newRectangle.Bottom)
                    {
                        newPageNeeded = true;
                        break;
                    }                    
                }
                    

                float height = element.CalculateHeight(this,e.Graphics);
                if(_receiptPrint)
                {
                    height = _receiptHeight;
                }

                // Overflow or a forced page break ends the page only if something is already on
                // it. For example, with the content bottom at 1000, an element of height 30 at
                // yOffset 980 reaches 1010 and goes to the next page. A single element taller than
                // the page is still drawn on an empty page.
                if ((yOffset + height) > newRectangle.Bottom || element.RequiresNewPage)
                {
                    if (onPageCount != 0)
                    {
                        newPageNeeded = true;
                        break;
                    }
                }

                if (print)
                {
                    element.Draw(this,yOffset, e.Graphics, newRectangle);    
                }
                
                yOffset += height;
                ++this._printIndex;
                // Empty elements advance the position but do not count as page content.
                if(!element.Empty)
                    ++onPageCount;
            }


            if (print)
            {
                // HasMorePages asks for another OnPrintPage call, which continues from
                // _printIndex.
                if (!lastPage)
                    e.HasMorePages = newPageNeeded;
                return;
            }
            else if (newPageNeeded)
                this.DoPrintPage(ref e);
        }

        /// <summary>
        /// Replaces the [pagenum] token with the current page number, or removes it when page
        /// numbers are off.
        /// </summary>
        public string ReplaceTokens(string buf)
        {
            if (_printPageNumbers)
            {
                buf = buf.Replace("[pagenum]", this._pageNum.ToString());
            }
            else
            {
                buf = buf.Replace("[pagenum]", "");
            }
                       
            return buf;
        }

        /// <summary>
        /// Writes the queued objects as an XHTML page to path, replacing any existing file. The
        /// title is used both in the head and in an h1.
        /// </summary>
        public void PrintToHtml(string path, string title, string cssPath)
        {
            this.PrinterSettings.PrintRange = PrintRange.AllPages;
            FileStream fos = new FileStream(path, FileMode.Create, FileAccess.Write);
            FileStream fis = null;
            StreamReader csr = null;

            // If the CSS file cannot be opened, csr stays null and the page is written without a
            // style block.
            try
            {
                fis = new System.IO.FileStream(cssPath, System.IO.FileMode.Open,
                System.IO.FileAccess.Read);
                
                csr = new System.IO.StreamReader(fis, Encoding.Default);

            }
            catch
            {
            }
            
            StreamWriter sw = new StreamWriter(fos, Encoding.Default);

            sw.Write("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\r\n");
            sw.Write("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n");
            sw.Write("<HTML xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"fi\" lang=\"fi\">\r\n");
            sw.Write("\r\n<head>\r\n<title>" + title + "</title>\r\n");
            sw.Write("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\" />\r\n");
            sw.Write("<meta name=\"author\" content=\"Pelrilin Solutions Oy\" />\r\n");
            sw.Write(Html.GetGenerator());


            if (csr != null)
            {
                sw.Write("\r\n<style type=\"text/css\">\r\n");

                try
                {
                    string line = csr.ReadToEnd();
                    sw.Write(line);
                }
                catch
                {
                }

                sw.Write("</style>\r\n");
            }

            sw.Write("</head>\r\n\r\n<body>\r\n");

            if (_header != null)
            {
                // The page header becomes a paragraph with class "header"; the footer is not
                // written.
                sw.Write("<p class=\"header\">" + _header.ForceToString() + "</p>\r\n");
            }


            sw.Write("\r\n<h1>" + title + "</h1>\r\n");

            // Elements are rebuilt and prepared just as in OnBeginPrint, and then each one writes
            // itself to the HTML writer.
            this._printElements = new List<PrintElement>();
            foreach (var printObject in _printObjects)
            {
                PrintElement newElement = new PrintElement(printObject);
                this._printElements.Add(newElement);
                newElement.Print();
            }

            foreach (var printElement in _printElements)
            {
                printElement.Print(sw);
            }

            sw.Write("\r\n</body>\r\n\r\n</html>\r\n");

            // Closing the writer also closes the underlying file stream.
            sw.Close();                     
        }
    }
}
