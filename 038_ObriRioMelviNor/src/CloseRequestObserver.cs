/*
 * Waits for a stop request by checking the results folder for a file named kill.me every half
 * second on the thread that calls Start. When the file appears, it asks the observer to close and
 * returns. OnlineReaderForm runs Start on a background thread, so the loop never blocks the UI.
 */
using ObriRio.UtilityClasses;
using System;
using System.Threading;
using System.IO;

namespace ObriRio.MelviNor {
    class CloseRequestObserver {
        private ILogProvider _log;
        private ICloseRequestObserver observer = null;
        private string folder = "";

        public CloseRequestObserver(string folder, ICloseRequestObserver observer, ILogProvider log) {
            this.folder = folder;
            // Ensures the folder ends with a backslash so that appending "kill.me" gives a path
            // inside it, for example "C:\Cards" becomes "C:\Cards\kill.me".
            if (!this.folder.EndsWith(@"\")) this.folder += @"\";
            this.observer = observer;
            _log = log;
        }

        public void Start() {
            while (true) {
                try {
                    if (File.Exists(folder + "kill.me")) {
                        Log("kill.me found");
                        observer.CloseForm();
                        break;
                    } else {
                        Thread.Sleep(500);
                    }
                } catch (Exception ex) {
                    Log(ex.Message);
                    observer.CloseForm();
                    break;
                }
            }
        }

        private void Log(string message) {
            if (_log != null) _log.FireLog("CloseRequestObserver::" + message);
        }
    }
}
