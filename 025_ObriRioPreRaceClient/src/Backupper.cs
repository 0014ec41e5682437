/*
 * Copies one file into a backup directory, creating the directory when missing. The copy's name
 * depends only on a minute value fixed at construction, so repeated calls on one instance
 * overwrite the same backup, and any failure is swallowed.
 */
using System.IO;

namespace ObriRio.PreRaceClient
{
    internal class Backupper
    {
        private string whereTo;
        private string what;
        private int minute;

        public Backupper(string whereTo, string what, int minute)
        {
            this.whereTo = whereTo;
            this.what = what;
            this.minute = minute;
        }

        public void Backup()
        {
            try
            {
                if (!Directory.Exists(whereTo))
                {
                    Directory.CreateDirectory(whereTo);
                }
                // whereTo is joined without a separator: "bak\\" and 15 give "bak\\15_backup.edb".
                string backupFile = string.Format("{0}{1}_backup.edb", whereTo, minute);
                File.Copy(what, backupFile, true);
            }
            catch
            {
            }
        }
    }
}
