/*
 * Where database backups are written. The folder is kept in the program's own settings file.
 */
namespace ObriRio.SettingsHandler
{
    public static class DatabaseBackupSettings
    {
        private const string SETTINGS_DATABASE_BACKUP_SECTION = "DatabaseBackup";
        private const string SETTINGS_DATABASE_BACKUP_FOLDER = "folder";

        /// <summary>
        /// The configured backup folder, or an empty string when none is set.
        /// </summary>
        public static string GetBackupFolder()
        {
            return new Settings().GetSection(SETTINGS_DATABASE_BACKUP_SECTION).GetEntryValue(SETTINGS_DATABASE_BACKUP_FOLDER, string.Empty);
        }

        /// <summary>
        /// Stores the backup folder read by GetBackupFolder.
        /// </summary>
        public static void SetBackupFolder(string folder)
        {
            new Settings().GetSection(SETTINGS_DATABASE_BACKUP_SECTION).SetEntryValue(SETTINGS_DATABASE_BACKUP_FOLDER, folder);
        }
    }
}
