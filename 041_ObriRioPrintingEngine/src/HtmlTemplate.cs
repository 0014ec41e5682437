/*
 * Splits the template.html next to the executing assembly at a marker comment: Start returns the
 * text before the marker, End the text after it. A missing file, a read error or a missing marker
 * give an empty string, and each call reads the file again.
 */
using System;
using System.IO;
using System.Reflection;

namespace ObriRio.PrintingEngine
{
    public static class HtmlTemplate
    {
        static string ResultsArea = "<!--RESULTS AREA-->";
        public static string Start()
        {
            string s = ReadTemplate();
            int index = s.IndexOf(ResultsArea);
            if (index >= 0)
            {
                return s.Substring(0, index);
            }
            return string.Empty;
        }
        public static string End()
        {
            string s = ReadTemplate();
            int index = s.IndexOf(ResultsArea);
            if (index >= 0)
            {
                // Skips the marker itself, so neither part contains it.
                return s.Substring(index + ResultsArea.Length);
            }
            return string.Empty;
        }
        private static string ReadTemplate()
        {
            try
            {
                string t = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\template.html";
                if (File.Exists(t))
                {
                    return File.ReadAllText(t);
                }
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
