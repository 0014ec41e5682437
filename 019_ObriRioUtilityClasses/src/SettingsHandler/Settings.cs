/*
 * Settings file access: one file of named sections holding name/value entries. The file is either
 * an XML file (the program's .exe.xml) or a plain INI file (language.ini). Every SetEntryValue and
 * RemoveEntry writes the file at once, so callers have no Save to call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace ObriRio.SettingsHandler
{
    /// <summary>
    /// Keeps name/value entries grouped in named sections of one settings file, stored either as
    /// XML or as INI text. An instance holds only the file name and format. ReadEntry loads the
    /// whole file on every call, and WriteEntry loads it, changes one entry and rewrites the whole
    /// file, both under the instance's lock. Section objects from GetSection are the public way in
    /// and call these two methods. A missing or unreadable file reads as empty, and the first write
    /// creates it together with its folder.
    /// </summary>
    public class Settings
    {
        private const string RACE_CLIENT_SETTINGS_FILE = "RaceClient.exe.xml";

        private readonly bool isIniFile;
        private readonly string fileName;
        private readonly object fileLock = new object();

        /// <summary>
        /// Settings of the running program: the XML file named after its executable (X.exe.xml).
        /// </summary>
        public Settings()
            : this(false, DefaultFileName())
        {
        }

        /// <summary>
        /// isIniFile true reads and writes an INI file, false an XML file.
        /// </summary>
        public Settings(bool isIniFile, string fileName)
        {
            this.isIniFile = isIniFile;
            this.fileName = fileName;
        }

        /// <summary>
        /// The race client settings file, next to the executables.
        /// </summary>
        public static Settings CreateRaceClientSettings()
        {
            // Built from the program folder rather than the entry assembly, so every executable
            // there shares the same RaceClient.exe.xml.
            return new Settings(false, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RACE_CLIENT_SETTINGS_FILE));
        }

        public Section GetSection(string name)
        {
            return new Section(this, name);
        }

        private static string DefaultFileName()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            // GetEntryAssembly gives null when no managed executable started the process, and the
            // race client file is used then.
            if (entry == null)
            {
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RACE_CLIENT_SETTINGS_FILE);
            }
            // The executable's full path plus .xml, so Race\Client.exe gives Race\Client.exe.xml.
            return entry.Location + ".xml";
        }

        #region -- file reading and writing --

        internal string ReadEntry(string section, string entry)
        {
            lock (fileLock)
            {
                Dictionary<string, string> entries;
                string value;
                // A missing section and a missing entry both give null, which
                // Section.GetEntryValue turns into the caller's default.
                if (Load().TryGetValue(section, out entries) && entries.TryGetValue(entry, out value))
                {
                    return value;
                }
                return null;
            }
        }

        internal void WriteEntry(string section, string entry, string value)
        {
            lock (fileLock)
            {
                // The load, change and store all happen inside one lock, so two writes through the
                // same instance cannot lose each other's entry.
                Dictionary<string, Dictionary<string, string>> all = Load();
                Dictionary<string, string> entries;
                if (!all.TryGetValue(section, out entries))
                {
                    // Removing from a section the file doesn't have leaves the file untouched.
                    if (value == null)
                    {
                        return;
                    }
                    entries = new Dictionary<string, string>();
                    all.Add(section, entries);
                }
                if (value == null)
                {
                    // Removing an entry that isn't there returns before Store, so the file is not
                    // rewritten.
                    if (!entries.Remove(entry))
                    {
                        return;
                    }
                }
                else
                {
                    entries[entry] = value;
                }
                Store(all);
            }
        }

        // Sections keep the file's order; a missing or unreadable file reads as empty.
        private Dictionary<string, Dictionary<string, string>> Load()
        {
            var all = new Dictionary<string, Dictionary<string, string>>();
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return all;
            }
            if (isIniFile)
            {
                Dictionary<string, string> current = null;
                foreach (string raw in File.ReadAllLines(fileName, Encoding.UTF8))
                {
                    string line = raw.Trim();
                    // Blank lines and lines starting with ; or # are comments, and Store does not
                    // write them back, so they are gone after the next write.
                    if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                    {
                        continue;
                    }
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        string name = line.Substring(1, line.Length - 2).Trim();
                        // A section header that appears twice merges into the first one's entries.
                        if (!all.TryGetValue(name, out current))
                        {
                            current = new Dictionary<string, string>();
                            all.Add(name, current);
                        }
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    // eq > 0 drops lines with no key such as "=5", and lines before the first
                    // header are dropped too. Only the first = splits the line, so "a=b=c" gives
                    // key a and value b=c.
                    if (current != null && eq > 0)
                    {
                        // Key and value are trimmed, and a later duplicate key overwrites the
                        // earlier one.
                        current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(fileName);
                }
                catch (XmlException)
                {
                    // Malformed XML reads as empty, like a missing file, so the next write stores
                    // a file holding only that write's entry.
                    return all;
                }
                // Only section elements directly under the root are read, and the root's own name
                // is not checked.
                foreach (XmlNode sectionNode in doc.DocumentElement.SelectNodes("section"))
                {
                    // A section without a name attribute is filed under the empty name.
                    string name = sectionNode.Attributes["name"] == null ? string.Empty : sectionNode.Attributes["name"].Value;
                    Dictionary<string, string> entries;
                    if (!all.TryGetValue(name, out entries))
                    {
                        entries = new Dictionary<string, string>();
                        all.Add(name, entries);
                    }
                    foreach (XmlNode entryNode in sectionNode.SelectNodes("entry"))
                    {
                        if (entryNode.Attributes["name"] != null)
                        {
                            // InnerText flattens any markup inside an entry into its text.
                            entries[entryNode.Attributes["name"].Value] = entryNode.InnerText;
                        }
                    }
                }
            }
            return all;
        }

        private void Store(Dictionary<string, Dictionary<string, string>> all)
        {
            // GetFullPath resolves a bare file name against the current directory, so there is a
            // folder to check and create.
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            if (isIniFile)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, Dictionary<string, string>> section in all)
                {
                    sb.Append('[').Append(section.Key).Append(']').AppendLine();
                    foreach (KeyValuePair<string, string> entry in section.Value)
                    {
                        sb.Append(entry.Key).Append('=').Append(entry.Value).AppendLine();
                    }
                    sb.AppendLine();
                }
                // Encoding.UTF8 writes a byte order mark, which ReadAllLines with UTF8 skips on
                // the next Load.
                File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement root = doc.CreateElement("settings");
                doc.AppendChild(root);
                foreach (KeyValuePair<string, Dictionary<string, string>> section in all)
                {
                    XmlElement sectionNode = doc.CreateElement("section");
                    sectionNode.SetAttribute("name", section.Key);
                    foreach (KeyValuePair<string, string> entry in section.Value)
                    {
                        XmlElement entryNode = doc.CreateElement("entry");
                        entryNode.SetAttribute("name", entry.Key);
                        // InnerText escapes characters such as < and &, so values containing them
                        // come back unchanged from Load.
                        entryNode.InnerText = entry.Value;
                        sectionNode.AppendChild(entryNode);
                    }
                    root.AppendChild(sectionNode);
                }
                doc.Save(fileName);
            }
        }

        #endregion
    }
}
