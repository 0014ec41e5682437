/*
 * Reads a delimited text file line by line on a background thread and reports what happens through
 * a single callback. Read stores the path and starts the worker, which can count lines first, then
 * splits each line with Utilities.Split and raises one LineEventArgs for each outcome. Callers
 * tell events apart by EventType: a line count, content or an error for each line, a final
 * finished event, or a stopped error when opening or reading fails. Handlers run on the worker
 * thread, not the caller's, so UI code must marshal back itself.
 */
using System;
using System.Threading;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Carries one reader event; each factory sets only the fields that belong to its EventType,
    /// and the rest keep defaults such as a null Split or a LineNumber of zero.
    /// </summary>
    public class LineEventArgs : EventArgs
    {
        public enum EventTypes { EStoppedError, ELineError, ELineContent, ELineCount, EFinished }

        public string[] Split { get; private set; }
        public EventTypes EventType { get; private set; }
        public Exception Exception { get; private set; }
        public int LineCount { get; private set; }
        public int LineNumber { get; private set; }

        public static LineEventArgs CreateStoppedErrorEvent(Exception e)
        {
            LineEventArgs args = new LineEventArgs();

            args.EventType = EventTypes.EStoppedError;
            args.Exception = e;

            return args;
        }

        public static LineEventArgs CreateLineErrorEvent(Exception e, int lineNumber)
        {
            LineEventArgs args = new LineEventArgs();

            args.EventType = EventTypes.ELineError;
            args.Exception = e;
            args.LineNumber = lineNumber;

            return args;
        }

        public static LineEventArgs CreateLineCountEvent(int lines)
        {
            LineEventArgs args = new LineEventArgs();

            args.EventType = EventTypes.ELineCount;
            args.LineCount = lines;

            return args;
        }

        public static LineEventArgs CreateFinishedEvent()
        {
            LineEventArgs args = new LineEventArgs();

            args.EventType = EventTypes.EFinished;

            return args;
        }

        public static LineEventArgs CreateLineContentEvent(string[] split, int lineNumber)
        {
            LineEventArgs args = new LineEventArgs();

            args.EventType = EventTypes.ELineContent;
            args.Split = split;
            args.LineNumber = lineNumber;

            return args;
        }

        /// <summary>
        /// Private so instances come only from the Create factories, which keep EventType
        /// consistent with the fields that are filled in.
        /// </summary>
        private LineEventArgs() { }
    }

    public class CsvFileReader
    {
        public delegate void LineReadEventHandler(object sender, LineEventArgs e);

        private event LineReadEventHandler lineRead;

        private string delimiter = ",";
        private string filePath = "";
        private Encoding encoding;

        /// <summary>
        /// When true, the file is read twice: once to count lines for an ELineCount event, then
        /// again for the content.
        /// </summary>
        private bool readNumberOfFilesFirst;

        public CsvFileReader(LineReadEventHandler lineReadCallBack, Encoding encoding, string delimiter, bool readNumberOfFilesFirst)
        {
            this.lineRead += lineReadCallBack;
            this.delimiter = delimiter;
            this.readNumberOfFilesFirst = readNumberOfFilesFirst;
            this.encoding = encoding;
        }

        /// <summary>
        /// Returns false only when the user cancels the dialog; otherwise it returns whatever Read
        /// returns.
        /// </summary>
        public bool QueryFileAndRead(string fileNameFilter)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = fileNameFilter;

            if (dlg.ShowDialog() == DialogResult.Cancel)
                return false;
            
            return Read(dlg.FileName);
        }

        /// <summary>
        /// Returns true as soon as the thread starts; open and read failures arrive later as
        /// EStoppedError events, not as a return value. IsBackground lets the process exit without
        /// waiting for the read to finish.
        /// </summary>
        public bool Read(string filePath) 
        {
            this.filePath = filePath;

            Thread thr = new Thread(new ThreadStart(ReadFile));
            thr.IsBackground = true;
            thr.Start();

            return true;
        }

        private void ReadFile()
        {
            FileStream fs = null;
            StreamReader sr = null;

            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, encoding);
            }
            catch (Exception e)
            {
                if (fs != null) { fs.Close(); }
                if (sr != null)
                {
                    try { sr.Close(); }
                    catch { }
                }

                SendEvent(LineEventArgs.CreateStoppedErrorEvent(e));
                return;
            }

            try
            {
                int line = 0;

                if (readNumberOfFilesFirst)
                {
                    // Counting pass: Peek returns -1 at end of stream, so "a\nb\nc" and
                    // "a\nb\nc\n" both give three ReadLine calls and an ELineCount of 3.
                    while (sr.Peek() >= 0)
                    {
                        sr.ReadLine();
                        line++;
                    }

                    SendEvent(LineEventArgs.CreateLineCountEvent(line));

                    // Rewinding the base stream is not enough on its own, because the reader's
                    // buffer still holds text it has already read; without DiscardBufferedData the
                    // content pass would continue from that stale data.
                    sr.BaseStream.Seek(0, SeekOrigin.Begin);
                    sr.DiscardBufferedData();
                }

                // Content lines are numbered from 1, so LineNumber matches the line in the file,
                // and every physical line, blank ones included, advances it.
                line = 1;
                while (sr.Peek() >= 0)
                {
                    string s = sr.ReadLine();

                    // A failure on one line, whether from the split or from the handler itself,
                    // becomes an ELineError for that line, and reading continues with the next
                    // line.
                    try
                    {
                        string[] split = Utilities.Split(s, delimiter, true);

                        SendEvent(LineEventArgs.CreateLineContentEvent(split, line));
                    }
                    catch (Exception e)
                    {
                        SendEvent(LineEventArgs.CreateLineErrorEvent(e, line));
                    }

                    line++;
                }

                // EFinished is raised only after a complete pass; if reading stops on an
                // exception, the caller gets EStoppedError instead and no EFinished.
                sr.Close();
                fs.Close();

                SendEvent(LineEventArgs.CreateFinishedEvent());
            }
            catch (Exception e)
            {
                if (sr != null)
                {
                    try { sr.Close(); }
                    catch { }
                }
                if (fs != null)
                {
                    try { fs.Close(); }
                    catch { }
                }

                SendEvent(LineEventArgs.CreateStoppedErrorEvent(e));
            }
        }

        /// <summary>
        /// Invokes the callback synchronously on the calling thread, which during a read is the
        /// worker thread.
        /// </summary>
        public void SendEvent(LineEventArgs args)
        {
            lineRead(this, args);
        }

        /// <summary>
        /// Reads a text file as lines.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> ReadLines(string filePath, Encoding encoding)
        {
            // Loads the whole file into memory at once instead of streaming it.
            return File.ReadAllLines(filePath, encoding);
        }
    }
}
