/*
 * Records live event send attempts in two places. One is an in-memory list of recent items, newest
 * first, that can be shown as HTML. The other is a daily log file in a LiveService folder under
 * the given startup path. File problems never stop logging to memory: if the file cannot be
 * opened, or after Dispose, items are kept in memory only.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ObriRio.LiveManager {
    internal class LiveEventSendLogHandler : IDisposable {
        // Tiedostoon ja saraketuloutusta varten
        #region Handle output device
        TextWriter log;
        #endregion

        #region Storage
        List<LiveEventSendLogItem> sendingLog;
        #endregion
        
        #region Constructor
        public LiveEventSendLogHandler(string applicationStartupPath) {
            sendingLog = new List<LiveEventSendLogItem>();
            if (!applicationStartupPath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                applicationStartupPath = applicationStartupPath + Path.DirectorySeparatorChar;
            }
            applicationStartupPath += "LiveService" + Path.DirectorySeparatorChar;
            try {
                if (!Directory.Exists(applicationStartupPath)) {
                    Directory.CreateDirectory(applicationStartupPath);
                }
                DateTime dt = DateTime.Now;
                // The year keeps all its digits while month and day are padded to two, so each day
                // gets one file, and reopening on the same day appends to it.
                string fileName = String.Format("{0:00}{1:00}{2:00}.log", dt.Year, dt.Month, dt.Day);
                log = new StreamWriter(applicationStartupPath + fileName, true, Encoding.Default);
                log.WriteLine();
                log.WriteLine("START " + dt.ToLongDateString() + " " + dt.ToLongTimeString());
            }
            catch {
                // Any failure creating the folder or opening the file leaves log null, which turns
                // off every later file write.
                log = null;
            }
        }
        #endregion

        #region Dispose
        public void Dispose() {
            if (log != null) {
                log.Close();
                log.Dispose();
            }
            log = null;
            sendingLog.Clear();
        }        
        #endregion


        #region Log management
        public void AddNewLogItem(LiveEventSendLogItem newLogItem) {
            try {
                // Muistiin
                if (sendingLog.Count > 100) {
                    // Once more than 100 items are held, the oldest (last) one is dropped before
                    // the new one goes in front, so the list never exceeds 101 items.
                    sendingLog.RemoveAt(sendingLog.Count - 1);
                }
                sendingLog.Insert(0, newLogItem);
                // Levylle
                if (log != null) {
                    log.WriteLine(newLogItem.ToStringWithError());
                    // Flushing after each line writes every entry to disk as soon as it is added.
                    log.Flush();
                }
            } 
            catch { };

        }

        public string GetSendingLogAsHtml() {
            try {
                string o = "<html>\n<pre>\n";
                foreach (LiveEventSendLogItem item in sendingLog) {
                    o = o + item.ToString() + "<br>\n";
                }
                // The closing text ends with a NUL character, and so does the fallback returned on
                // failure.
                o = o + "</pre>\n</html>\0";
                return o;
            }
            catch {
                return "<html></html>\0";
            }
        }


        #endregion



    }
}
