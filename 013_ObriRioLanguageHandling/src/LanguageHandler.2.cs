using System;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
namespace ObriRio.LanguageHandling {
	/// <summary>
	/// Summary description for LanguageHandler.
	/// </summary>
	public class LanguageHandler
	{
		private
			Hashtable mapTranslations = null, 
			mapLangTexts = null, 
			mapStrings = null, 
			mapGroups = null;
		/// <summary>
		/// These persist across elements because end tags are never handled, so each Caption is
		/// filed under the most recent Group and String read before it.
		/// </summary>
		private
			string attrStringID = null,
			attrGroupName = null;

		private string nameSpace = null;
		private System.Reflection.Assembly parentAssembly = null;

		/// <param name="nameSpace">Full namespace of the XML language file's 'Group Name' group item ("name" attribute)</param>
		/// <param name="parentAssembly">The Assembly in which this library is called from</param>
		/// <param name="languageXmlFilename">Name of the Xml language file, text or string containig the data</param>
		public LanguageHandler(string nameSpace, Assembly parentAssembly, string languageXmlFilename)
		{
			this.nameSpace = nameSpace;
			this.parentAssembly = parentAssembly;

			XmlTextReader xmlReader = null;

			//get language info from file
			try{
				xmlReader = new XmlTextReader(languageXmlFilename);
				ParseXml(xmlReader); // the rest happens here...

				}catch(Exception e){ //TextReader
					System.Diagnostics.Debug.WriteLine(e.StackTrace);
					// Any parse error reaches the caller after its stack trace is written, and the
					// reader is closed either way.
					throw; //<- will throw an exception if the file does not exist
				}
			finally{
				if(xmlReader!=null)
					xmlReader.Close();
			}
		}

		private void ParseXml(XmlTextReader xmlReader)
		{
			while(xmlReader.Read())
			{
				XmlNodeType nType = xmlReader.NodeType;

				// if node type is an element
				if(nType == XmlNodeType.Element)
				{
					//id the tag
					Hashtable attrs = new Hashtable();
					string tagName = xmlReader.Name;

					//look for atts for each tag
					if(xmlReader.HasAttributes)
					{
						for(int i=0; i<xmlReader.AttributeCount; i++)
						{
							xmlReader.MoveToAttribute(i);
							// MoveToAttribute leaves the reader on an attribute; the next Read
							// still moves on to the following node.
							attrs.Add(xmlReader.Name,xmlReader.Value);
						}
					}
					//handle kids
					StartElement(tagName, attrs);
				}
			}
		}

		//element handlers ========================================

		private void StartElement(string tagName, Hashtable attrs)
		{
			// Elements without attributes carry no data for these handlers and are skipped.
			if(attrs.Count == 0)
				return;
            
			IDictionaryEnumerator attrEnum = attrs.GetEnumerator();

			//<Translation>
			//==================================================================
			if(tagName == "Translation")
			{
				string attrLanguageCode = "", attrLanguageName = "";

				while(attrEnum.MoveNext())
				{
					string attrName = (string)attrEnum.Key;
					string attrValue = (string)attrEnum.Value;

					if(attrName == "LanguageCode")
					{
						attrLanguageCode = attrValue;
					}

					if(attrName == "LanguageName")
					{
						attrLanguageName = attrValue;
					}						
				}

				if(mapTranslations == null)
					mapTranslations = new Hashtable();

				//only add it if it is not already there...
				string existingTranslation = (string)mapTranslations[attrLanguageCode];
				// The first LanguageName seen for a code wins. A Translation without LanguageCode
				// is stored under the empty string.
				if(existingTranslation == null)
					mapTranslations[attrLanguageCode] = attrLanguageName;
			}

			//<Group>
			//==================================================================
			if(tagName == "Group")
			{
				while(attrEnum.MoveNext())
				{
					string attrName = (string)attrEnum.Key;
					string attrValue = (string)attrEnum.Value;

					if(attrName == "name")
					{
						attrGroupName = attrValue;
					}
				}

				// mapGroups is only created here, so every String and Caption must come after at
				// least one Group element.
				if(mapGroups == null)
					mapGroups = new Hashtable();
			}

			//<String>
			//==================================================================
			if(tagName == "String")
			{
				while(attrEnum.MoveNext())
				{
					string attrName = (string)attrEnum.Key;
					string attrValue = (string)attrEnum.Value;

					if(attrName == "id")
					{
						attrStringID = attrValue;
					}
				}


				//prepare mapStrings and mapGroups...
				Hashtable mapStrings_InGroup = (Hashtable)mapGroups[attrGroupName];
				// A new mapStrings is only started when the group has no entry yet. For a known
				// group, the Caption handler reaches the existing map through mapGroups instead.
				if(mapStrings_InGroup == null)
					mapStrings  = new Hashtable();
			}

			//<Caption>
			//==================================================================
			if(tagName == "Caption")
			{
				string attrLanguage = "", attrText = "";

				while(attrEnum.MoveNext())
				{
					string attrName = (string)attrEnum.Key;
					string attrValue = (string)attrEnum.Value;

					if(attrName == "language")
					{
						attrLanguage = attrValue;
					}

					if(attrName == "text")
					{
						attrText = attrValue;
					}						
				}

				//now prepare the lang/text couple and add it to the related hashtables
				//1. Get the group
				Hashtable mapStrings_InGroup = (Hashtable)mapGroups[attrGroupName];
				if(mapStrings_InGroup != null)
				{
					//2. Get the string
					Hashtable mapLangText_ForString = (Hashtable)mapStrings_InGroup[attrStringID];
					if(mapLangText_ForString != null)
					{
						//3.2. this string already exists, add this language for it and update all the stuff
						mapLangText_ForString[attrLanguage] = attrText;
						mapStrings_InGroup[attrStringID] = mapLangText_ForString;
						mapGroups[attrGroupName] = mapStrings_InGroup;
					}
					else
					{
						//3.1. Create a new string map, add the text, the bidimensional map
						mapLangTexts = new Hashtable();
						mapLangTexts[attrLanguage] = attrText;
						mapStrings_InGroup[attrStringID] = mapLangTexts;
						mapGroups[attrGroupName] = mapStrings_InGroup;
                    }
				}
				else
				{
					//0.1. Create a new group, add to it the map of strings 
					//	   with the text of this language and string-id, add the group to the table
					mapLangTexts = new Hashtable();
					mapLangTexts[attrLanguage] = attrText;
					mapStrings[attrStringID] = mapLangTexts;
					mapGroups[attrGroupName] = mapStrings;
				}
			}
		}


		//info public func
		public Hashtable GetAvailableTranslations()
		{
			return mapTranslations;
		}

		public string GetLanguageString(string groupName, string textName, string lang)
		{
			string retText = "";
			
			//- check for the group
			//- check for the string id
			//- produce the resulting language string
			if(mapGroups != null)
			{
				Hashtable mapStrings_InGroup = (Hashtable)mapGroups[groupName];
				Hashtable mapLangTexts_ForString = null;

				if(mapStrings_InGroup != null)
					mapLangTexts_ForString = (Hashtable)mapStrings_InGroup[textName];

				if(mapLangTexts_ForString != null)
				{
					// When the string exists but has no text for lang, the cast gives null. The
					// Replace calls below then throw and are swallowed, retText stays null, the
					// resource fallback is skipped, and the method returns an empty string.
					retText = (string)mapLangTexts_ForString[lang];
				}

				//replace the \n and \r chars
				try
				{
					// An escaped "\n" typed in the XML attribute arrives as a backslash plus n and
					// is turned into a real line break here.
					if(retText != "")
						retText = retText.Replace("\\n","\n");
				}
				catch(Exception) {
					// does nothing, leave the string as it is
				}
				try
				{
					if(retText != "")
						retText = retText.Replace("\\r","\r");
				}
				catch(Exception) {
					// does nothing, leave the string as it is
				}
			}
			
			if(retText == "")
			{
				string nSName = "";

				//Try to get it from resources
				if(nameSpace != "")
					nSName = nameSpace + ".";

				// The base name joins namespace, assembly name and group with dots, e.g. "App",
				// "Tool" and "MainForm" give "App.Tool.MainForm".
				nSName = nSName + parentAssembly.GetName().Name + "." + groupName;
				ResourceManager rm = new ResourceManager(nSName,parentAssembly);

				try
				{
					// GetString(name) picks the culture from the current UI culture, not from
					// lang. If the resource set is missing it throws, and retText keeps its empty
					// value.
					retText = rm.GetString(textName);

					if(retText != null)
						retText = retText.Replace("\\n","\n");
				}
				catch(Exception) {
					// does nothing, leave the string as it is
				}
				try
				{
					retText = rm.GetString(textName);

					if(retText != null)
						retText = retText.Replace("\\n","\n");
				}
				catch(Exception) {
					// does nothing, leave the string as it is
				}
				try
				{
					if(retText != null)
						retText = retText.Replace("\\r","\r");
				}
				catch(Exception) {
					// does nothing, leave the string as it is
				}
			}

			if(retText == null)
				retText = "";

			return retText;
		}


		//functional public func
		public void ChangeLanguage(System.Windows.Forms.Form form, string language)
		{
			// The private helpers read the language from this field instead of taking it as a
			// parameter.
			this.language = language;

			//do the form
			ChangeFormLanguage(form);

			//do childs
			foreach(Form childForm in form.MdiChildren)
			{
				// Only MDI children open at this moment are translated; forms opened later need
				// their own call.
				ChangeFormLanguage(childForm);
            }
		}

		private string language = null;

		//functional, private
		private void ChangeFormLanguage(Form form)
		{
			form.SuspendLayout();
			Cursor.Current = Cursors.WaitCursor;

			//can't do this in the recursion because we look and handle the parent forms...
			string localizedText = GetLanguageString(form.Name,"this.Text", language);
			if(localizedText != "")
				form.Text = localizedText;

            //Get any potential tooltips
			System.Windows.Forms.ToolTip tt = GetToolTip(form);
			
			//Do the whole form	- but not the main menu now!
			RecurControls(form, form, tt);

			//picks up any left-overs...
			ScanNonControls(form);

			form.ResumeLayout();
		}

		//redefine this public method if you have custom controls defined.
		protected virtual void ReloadTextForSelectedControls(Control container, Control control){
			// Controls of other types keep their text; derived classes can widen this list.
			if(
					control is AxHost
					|| control is ButtonBase
					|| control is GroupBox
					|| control is Label
					|| control is ScrollableControl
					|| control is StatusBar
					|| control is TabControl
					|| control is ToolBar
				)
			{
				// An empty result leaves the designer text in place. Keys are "<control
				// name>.Text" in the container's group.
				string localizedText = GetLanguageString(container.Name,control.Name +".Text", language);
				if(localizedText != "")
					control.Text = localizedText;
			}
		}

		
		//variuos controls types handled separately
		/// <summary>
		/// //Test, catches the status-bar's main panel text, etc
		/// </summary>
		/// <param name="form"></param>
		protected virtual void ScanNonControls(Form form)
		{
			BindingFlags filter = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			// Private fields are included because the designer declares components as private
			// fields. Private fields of a base form are not returned, only those of the form's own
			// class. The key uses the field name, since these components are not in the Controls
			// tree.
			FieldInfo[] fields = form.GetType().GetFields(filter);

			for(int i=0; i < fields.Length; i++)
			{
				object nonControlObj = fields[i].GetValue(form);
				string nonControlName = fields[i].Name;

				if(nonControlObj is ToolStripMenuItem)
				{
					ToolStripMenuItem mi = (ToolStripMenuItem) nonControlObj;

					string localizedText = GetLanguageString(form.Name, nonControlName+".Text", language);
					if(localizedText != "")
						mi.Text = localizedText;
				}

				if(nonControlObj is StatusBarPanel)
				{
					StatusBarPanel bar = (StatusBarPanel) nonControlObj;

					string localizedText = GetLanguageString(form.Name, nonControlName +".Text", language);
					if(localizedText != "")
						bar.Text = localizedText;

					localizedText = GetLanguageString(form.Name, nonControlName +".ToolTipText", language);
					if(localizedText != "")
						bar.ToolTipText = localizedText;
				}

				if(nonControlObj is ColumnHeader)
				{
					ColumnHeader ch = (ColumnHeader)nonControlObj;

					string localizedText = GetLanguageString(form.Name, nonControlName +".Text", language);
					if(localizedText != "")
						ch.Text = localizedText;
				}

				if(nonControlObj is ToolBarButton)
				{
					ToolBarButton tb = (ToolBarButton)nonControlObj;

					string localizedText = GetLanguageString(form.Name, nonControlName +".Text", language);
					if(localizedText != "")
						tb.Text = localizedText;

					localizedText = GetLanguageString(form.Name, nonControlName +".ToolTipText", language);
					if(localizedText != "")
						tb.ToolTipText = localizedText;
				}
			}
		}

		//Gets the existing tooltip if any is defined
		private ToolTip GetToolTip(Control control)
		{
			BindingFlags filter = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			// Reflection gives no fixed field order, so with several ToolTip fields any one of
			// them may be returned.
			FieldInfo[] fields = control.GetType().GetFields(filter);
			
			for(int i=0; i < fields.Length; i++)
			{
				object nonControlObj = fields[i].GetValue(control);
				if(nonControlObj is ToolTip)
				{
					return (ToolTip)nonControlObj;
				}
			}
			return null;
		}

		//come on baby, do the RECURSION... there and back again!! you don't wanna stop here
		private void RecurControls(Control control, Control parent, ToolTip toolTip)
		{
			//really important, <parent.Controls> works, while <parent.Container> IS WRONG!!!!
			foreach(Control c in parent.Controls) //MAGIC, DON'T TOUCH!!!!!!!!!!
			{
				//handle the toolTip stuff
				if(toolTip != null)
				{
					// control stays the top-level form through the whole recursion. Every nested
					// control, at any depth, is looked up in the form's group by its own Name,
					// e.g. "okButton.ToolTip".
					string localizedText = GetLanguageString(control.Name, c.Name +".ToolTip", language);
					if(localizedText != "")
						toolTip.SetToolTip(c,localizedText);
				}

				//recusion stop for user controls: they have to reload it themselves
				if(!(control is UserControl))
				{
					//handle the all the material
					ReloadTextForSelectedControls(control,c);
					if(c.Controls.Count > 0)
					{
                        // Passing control unchanged keeps the form as the group while parent walks
                        // one level deeper.
                        RecurControls(control,c, toolTip);
					}
				}
			}
		}
	}
}
