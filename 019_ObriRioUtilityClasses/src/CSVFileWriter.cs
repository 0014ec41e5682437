/*
 * Writes a list of strings to a text file, one string per line, either to a path the user picks in
 * a save dialog or directly to a given path. For the dialog form, CreateWriter stores the lines,
 * encoding and file filter on an instance, and Write uses them.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ObriRio.UtilityClasses
{
    public class CsvFileWriter
    {
        private List<string> lines;

        private Encoding encoding;
        private string filter;

        private CsvFileWriter() { }

        public static CsvFileWriter CreateWriter(List<string> lines, Encoding encoding, string filter)
        {
            CsvFileWriter csv = new CsvFileWriter();

            csv.lines = lines;
            csv.encoding = encoding;
            csv.filter = filter;

            return csv;
        }

        /// <summary>
        /// Returns false both on cancel and on failure; ex stays null on cancel and holds the
        /// exception on failure, which is how callers tell the two apart. The chosen file is
        /// overwritten, not appended to.
        /// </summary>
        public bool Write(out Exception ex)
        {
            ex = null;
            TextWriter tsr = null;

            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = filter;

                if (dlg.ShowDialog() == DialogResult.Cancel)
                    return false;

                tsr = new StreamWriter(dlg.FileName, false, encoding);

                foreach (string line in lines)
                {
                    tsr.WriteLine(line);
                }

                tsr.Close();

                return true;
            }
            catch (Exception e)
            {
                if (tsr != null)
                {
                    try { tsr.Close(); }
                    catch { }
                }

                ex = e;
                return false;
            }
        }

        /// <summary>
        /// Writes each string as one line to filePath, replacing an existing file.
        /// </summary>
        public static void Write(IEnumerable<string> lines, Encoding encoding, string filePath)
        {
            // Runs synchronously on the caller's thread without any dialog, and exceptions
            // propagate to the caller.
            File.WriteAllLines(filePath, lines, encoding);
        }
    }
}
