/*
 * Holds ready-made HTML and XHTML fragments as string constants that callers join into report
 * pages, plus one method that completes the generator meta tag. Block-level tags carry CRLF before
 * or after them so joined markup breaks onto separate lines, while inline fragments such as td,
 * bold and span carry none. The class has no instances; everything is reached through its const
 * and static members.
 */
using System;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Sisältää HTML-tagejä
    /// </summary>
    public sealed class Html
    {
        /// <summary>
        /// Line break shared by the constants below; being const, it can be joined into other const
        /// strings.
        /// </summary>
        private const string CRLF = "\r\n";

        public const string p_header = "<p class=\"header\">";
        public const string p_close = "</p>" + CRLF;
        public const string tr = "<tr>" + CRLF;
        public const string td = "<td>";
        public const string bold = "<b>";
        public const string bold_close = "</b>";
        /// <summary>
        /// Holds a {0} placeholder, as does td_colspan_aright, so callers must pass it through
        /// string.Format: string.Format(Html.td_colspan, 3) gives &lt;td colspan="3"&gt;.
        /// </summary>
        public const string td_colspan = "<td colspan=\"{0}\">";
        public const string td_colspan_aright = "<td colspan=\"{0}\" class=\"aright\">";
        public const string td_aright = "<td class=\"aright\">";
        public const string td_close = "</td>";
        public const string tr_close = CRLF + "</tr>";
        public const string table = CRLF + "<table>" + CRLF ;
        public const string table_close = CRLF + "</table>" + CRLF;
        public const string h1 = CRLF + "<h1>" ;
        public const string h1_close = "</h1>" + CRLF;
        public const string h2 = CRLF + "<h2>";
        public const string h2_close = "</h2>" + CRLF;
        public const string h3 = CRLF + "<h3>";
        public const string h3_close = "</h3>" + CRLF;
        public const string body = CRLF + "<body>" + CRLF;
        public const string body_close = CRLF + "</body>" + CRLF;
        public const string title = CRLF + "<title>";
        public const string title_close = "</title>" + CRLF;
        public const string head = CRLF + "<head>";
        public const string head_close = "</head>" + CRLF;
        /// <summary>
        /// Declares iso-8859-1, as meta_content does, so the file holding this markup should be
        /// written in that same encoding.
        /// </summary>
        public const string xml = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>" + CRLF;
        public const string doctype = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" + CRLF;
        public const string html = "<HTML xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"fi\" lang=\"fi\">" + CRLF;
        public const string html_close = CRLF + "</html>" + CRLF;
        public const string meta_content = "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\" />" + CRLF;
        public const string meta_author = "<meta name=\"author\" content=\"Pelrilin Solutions Oy\" />" + CRLF;
        /// <summary>
        /// Kept private because its {0} placeholder is unfilled; callers get it only through
        /// GetGenerator.
        /// </summary>
        private const string meta_generator = "<meta name=\"generator\" content=\"ObriRio Pro {0}\" />" + CRLF;

        public const string stylesheet = "<link rel=\"stylesheet\" type=\"text/css\" href=\"obririopro.css\" />" + CRLF;
        public const string style = CRLF + "<style type=\"text/css\">" + CRLF;
        public const string style_close = "</style>" + CRLF;

        public const string pre = CRLF + "<pre>";
        public const string pre_close = "</pre>" + CRLF;        
        
        public const string blockquote = CRLF + "<blockquote>";
        public const string blockquote_close = "</blockquote>" + CRLF;
                
        public const string span_highlight_start = "<span style=\"background:#f4f4f4;\">";
        public const string span_close = "</span>";
        
        
        /// <summary>
        /// Private constructor so no instance can be created.
        /// </summary>
        private Html()
        {
        }

        public static string GetGenerator()
        {
            // Fills the placeholder with a fixed version text; the result ends in CRLF like the
            // other meta tags.
            return string.Format(Html.meta_generator, "3.3.2.2013");
        }

  
    }
}
