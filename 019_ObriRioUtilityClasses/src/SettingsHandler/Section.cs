/*
 * One named section of a settings file. Values are read from and written to the file on each call.
 */
namespace ObriRio.SettingsHandler
{
    public class Section
    {
        private readonly Settings settings;
        private readonly string name;

        internal Section(Settings settings, string name)
        {
            this.settings = settings;
            this.name = name;
        }

        /// <summary>
        /// The stored value, or null if the entry is not in the file.
        /// </summary>
        public string GetEntryValue(string entry)
        {
            return settings.ReadEntry(name, entry);
        }

        /// <summary>
        /// The stored value, or defaultValue if the entry is not in the file.
        /// </summary>
        public string GetEntryValue(string entry, string defaultValue)
        {
            string value = settings.ReadEntry(name, entry);
            return value ?? defaultValue;
        }

        public void SetEntryValue(string entry, string value)
        {
            settings.WriteEntry(name, entry, value ?? string.Empty);
        }

        public void RemoveEntry(string entry)
        {
            settings.WriteEntry(name, entry, null);
        }

        public override string ToString()
        {
            return name;
        }
    }
}
