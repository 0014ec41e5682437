/*
 * Appends one line of text to an existing log file, retrying up to ten times with a half-second
 * pause after each failed attempt. The Synchronized attribute makes concurrent Write calls on one
 * instance run one at a time. Each failed attempt is reported through the optional log provider.
 * If every attempt fails, the file is renamed from .log to .err and the last exception is rethrown
 * to the caller.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Writes data to file.
    /// </summary>
    internal class BackupLogWriter
    {
        private ILogProvider log;
        private string logFilePath = "";

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="logFilePath">path to log file</param> 
        public BackupLogWriter(string logFilePath, ILogProvider log)
        {
            this.logFilePath = logFilePath;
            this.log = log;
        }

        /// <summary>
        /// Failures are reported only when a log provider was given, and the message always names
        /// Write as its source.
        /// </summary>
        private void Log(Exception ex)
        {
            if (log != null)
                log.FireLog("BackupLogWriter::Write() " + ex.Message);
        }

        /// <summary>
        /// Writes data to file.
        /// </summary>
        /// <param name="data">data to write</param> 
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool Write(string data)
        {
            Exception ex = null;
            // The file is never created here, so a missing file returns false without retrying,
            // renaming or throwing.
            if (!File.Exists(logFilePath))
                return false;
            string s = data.ToString();
            bool ret = false;
            FileStream fs = null;
            StreamWriter w = null;
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    // FileShare.Read lets other readers keep the file open while this attempt
                    // appends to it.
                    fs = new FileStream(logFilePath, FileMode.Append, FileAccess.Write, FileShare.Read);
                    w = new StreamWriter(fs, Encoding.GetEncoding("iso-8859-1"));
                    w.WriteLine(s);
                    w.Close();
                    ret = true;
                }
                catch (Exception ex2)
                {
                    ex = ex2;
                    if (w != null)
                    {
                        try { w.Close(); }
                        catch { }
                    }
                    if (fs != null)
                    {
                        try { fs.Close(); }
                        catch { }
                    }
                    Log(ex2);
                }
                // Success clears the stored exception so nothing is rethrown after the loop, and
                // the pause below is skipped.
                if (ret)
                {
                    ex = null;
                    break;
                }
                Thread.Sleep(500);
            }
            if (!ret)
            {
                try
                {
                    // Every ".log" in the path is replaced, so race.log becomes race.err, and a
                    // failed rename is ignored.
                    File.Move(logFilePath, logFilePath.Replace(".log", ".err"));
                }
                catch { }
            }
            if (ex != null)
                throw ex;
            return ret;
        }
    }
}
