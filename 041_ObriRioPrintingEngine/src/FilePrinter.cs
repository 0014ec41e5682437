/*
 * Writes list output either to a newly created text or HTML file or, when the path is empty, only
 * returns each formatted line as a string. Create opens the file and, for HTML, writes the
 * document start. The Write methods then strip tags if asked and pass each line to the
 * IPrintHandler, while the HTML-only helpers add headings, numbered anchors and pre blocks. Close
 * must come last to write the HTML end and release the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
	public class FilePrinter
	{
		private FileStream fs = null;
		private IPrintHandler handler;
		private PrintMedias printMedia;
		private string title;
		private bool removeHtmlTags;

		public StreamWriter File { get; private set; }

		private string filePath = ""; 
		
		private FilePrinter()
		{
		}

		/// <summary>
		/// Returns null if any step throws, for example when an existing file cannot be deleted, so
		/// callers must check. With an empty path no file or handler is set, and Write then only
		/// returns text.
		/// </summary>
		public static FilePrinter Create(string filePath, string title, IPrintHandler handler, bool removeHtmlTags)
		{
			FilePrinter fPrinter = new FilePrinter();

			try
			{
				if (filePath != "")
				{
					// Deleting first and then opening in Append mode gives an empty file.
					// ReadWrite sharing lets other processes open it while it is being written.
					if (System.IO.File.Exists(filePath))
					{
						System.IO.File.Delete(filePath);
					}
				
					fPrinter.fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					fPrinter.File = new StreamWriter(fPrinter.fs, Encoding.Default);
					fPrinter.handler = handler;
					fPrinter.printMedia = handler.PrintMedia;
					fPrinter.title = title;
					fPrinter.filePath = filePath;
					fPrinter.Init();
				}

				// Set outside the path check, so tag stripping also applies when only strings are
				// returned.
				fPrinter.removeHtmlTags = removeHtmlTags;
				return fPrinter;
			}
			catch
			{
				return null;
			}
		}

		private void Init()
		{
			if (printMedia == PrintMedias.EHtml)
			{
				PrintHandler.PrintHtmlFileStart(File, title);
			}
		}
		
		public string Write(string line)
		{
			return Write(line, false);
		}

		public string WriteBold(string line)
		{
			if (printMedia == PrintMedias.EHtml)
			{
				return Write("<b>" + line + "</b>");
			}

			return Write(line);
		}

		/// <summary>
		/// Tags are stripped before the highlight span is added. With removeHtmlTags on, the span
		/// survives but tags from WriteBold or WriteTitle do not.
		/// </summary>
		public string Write(string line, bool highlight)
		{
			line = RemoveHtmlTags(line);

			if (File == null)
			{
				return line + ObriRio.UtilityClasses.Utilities.NewLine();
			}
			if (highlight && printMedia == PrintMedias.EHtml)
			{
				string highlightedLine = "<span style=\"background:#f4f4f4;\">" + line + "</span>";
				return handler.PrintToFile(File, highlightedLine);
			}
			
			return handler.PrintToFile(File, line);
		}

		private string RemoveHtmlTags(string line)
		{
			if (removeHtmlTags)
			{
				// Each pass removes the text from the first '<' through the next '>'; for example,
				// "a<b>c</b>" becomes "ac" after two passes. The loop stops when no complete tag
				// remains and is capped at 5000 removals.
				for (int loopSafeCount = 0; loopSafeCount < 5000; loopSafeCount++)
				{
					int indexOfOpen = line.IndexOf("<");
					if (indexOfOpen < 0)
					{
						break;
					}
					int indexOfClose = line.IndexOf(">", indexOfOpen);
					if (indexOfClose < 0)
					{
						break;
					}
					line = line.Remove(indexOfOpen, indexOfClose - indexOfOpen + 1);
				}
			}
			return line;
		}

		public void WriteHeader(Competition competition)
		{
			if (printMedia == PrintMedias.EHtml)
			{
                string header = PrintHandler.FormatPrintHeader(competition);
				Write("\r\n<h2>" + header + "</h2>\r\n");
			}
		}

		public string WriteTitle(string header, int linkIndex)
		{
			if (printMedia == PrintMedias.EHtml)
			{
				return Write("<h3 id=\"" + linkIndex + "\">" + header + "</h3>\r\n");
			}
			
			return Write(header);
		}

		public string AddEmptyLine()
		{
			return Write("");	
		}

		public void WriteCategoryLinks(CategoryPrints[] catsToPrint)
		{
			int indexCount = 1;
			if (printMedia == PrintMedias.EHtml && catsToPrint.Length > 1)
			{
				string line = "";
				foreach (CategoryPrints catToPrint in catsToPrint)
				{
					// Categories with no entries get no link and do not use up a number.
					// WriteTitle ids must therefore count only the non-empty categories, starting
					// at 1.
					if (catToPrint.TotalCount >= 1)
					{
						line = line + " <a href=\"#" + indexCount + "\">" + catToPrint.Name + "</a> ";
						indexCount++;
					}
				}
				Write(line);
			}
		}

		public void WriteLinks(IEnumerable<string> linkTexts)
		{
			int indexCount = 1;
			if (printMedia == PrintMedias.EHtml && linkTexts.Any())
			{
				string line = "";
				foreach (string linkText in linkTexts)
				{
					line = line + " <a href=\"#" + indexCount + "\">" + linkText + "</a> ";
					indexCount++;
				}
				Write(line);
			}
		}

		public void StartHtmlPreSection()
		{
			if (printMedia == PrintMedias.EHtml)
			{
				Write("\r\n<pre>");			
			}
		}

		public void EndHtmlPreSection()
		{
			if (printMedia == PrintMedias.EHtml)
			{
				Write("</pre>\r\n");						
			}
		}

		/// <summary>
		/// With error set, the file is also deleted after closing. Failures in closing or deleting
		/// are ignored.
		/// </summary>
		public void Close(bool error = false)
		{
			if (printMedia == PrintMedias.EHtml && File != null)
			{
				PrintHandler.PrintHtmlFileEnd(File);
			}

			try
			{
				if(File != null)
				{
					File.Close();
				}
				if(fs != null)
				{
					fs.Close();
				}
			}
			catch{}
			if(error && filePath != null)
			{
				try
				{
					System.IO.File.Delete(filePath);	
				}
				catch{}
			}
		}
	}
}
