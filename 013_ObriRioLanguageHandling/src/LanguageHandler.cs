/*
 * Reads a language XML file once at construction into nested tables of group name, string id and
 * language code, plus a table of the translations the file declares. GetLanguageString looks up
 * one text and falls back to the assembly's embedded resources when the file has none.
 * ChangeLanguage stores the language code in a field, then walks a form and its MDI children. It
 * sets the caption, tooltips and child control texts, then uses reflection over the form's fields
 * to reach menu items, status bar panels, list columns and toolbar buttons.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace ObriRio.LanguageHandling
{
	/// <summary>
	///		Loads application strings from a language xml file and applies them to forms.
	/// </summary>
	public class LanguageHandler
	{
		/// <summary>
		/// mapGroups maps group name to a table of string id, and each string id maps language code
		/// to text; mapTranslations maps language code to language name; mapStrings and
		/// mapLangTexts are scratch tables used while parsing.
		/// </summary>
		private Hashtable mapTranslations, mapLangTexts, mapStrings, mapGroups;
		/// <summary>
		/// Parsing state carried between elements: the id of the most recent String and the name of
		/// the most recent Group, which later Caption elements are filed under.
		/// </summary>
		private string attrStringID;
		private string attrGroupName;

		/// <summary>
		/// Prefix of the resource base name used by the fallback lookup; an empty value leaves the
		/// prefix out.
		/// </summary>
		private string nameSpace;
		/// <summary>
		/// Language code set by ChangeLanguage and read by every helper that applies texts.
		/// </summary>
		private string language;
		private Assembly parentAssembly;

		/// <summary>
		/// Constructor for the LanguageHandler class.
		/// </summary>
		/// <param name="languageXmlFilename">
		/// The path and xml filename of the language xml file.
		/// </param>
		public LanguageHandler(string nameSpace, Assembly parentAssembly, string languageXmlFilename)
		{
			this.nameSpace = nameSpace;
			this.parentAssembly = parentAssembly;
			XmlTextReader xmlReader = null;

			try
			{
				xmlReader = new XmlTextReader(languageXmlFilename);
				// With no resolver, external resources such as DTDs are not fetched while reading.
				xmlReader.XmlResolver = null;
				ParseXml(xmlReader);
			}
			catch (Exception)
			{
				// Any read or parse error reaches the caller, and the finally block still closes
				// the reader first.
				throw;
			}
			finally
			{
				if (xmlReader != null)
					xmlReader.Close();
			}

		}

		/// <summary>
		/// Only start tags are handled; end tags are never seen, so nesting is inferred purely from
		/// document order through the parsing fields.
		/// </summary>
		private void ParseXml(XmlTextReader xmlReader)
		{

			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					Hashtable mapAttrs = new Hashtable();
					string tagName = xmlReader.Name;
					if (xmlReader.HasAttributes)
					{
						for (int i = 0; i < xmlReader.AttributeCount; i++)
						{
							// Moving onto each attribute in turn collects every name and value
							// before StartElement runs.
							xmlReader.MoveToAttribute(i);
							mapAttrs.Add(xmlReader.Name, xmlReader.Value);
						}
					}
					StartElement(tagName, mapAttrs);
				}
			}
		}

		#region Element Starts

		private void StartElement(string tagName, Hashtable attrs)
		{
			// Elements without attributes carry no data and are skipped entirely.
			if (attrs.Count == 0)
				return;

			IDictionaryEnumerator enumAttrs = attrs.GetEnumerator();

			if (tagName == "Translation")
			{
				string langCode = "";
				string langName = "";
				while (enumAttrs.MoveNext())
				{
					string key = (string)enumAttrs.Key;
					string value = (string)enumAttrs.Value;

					if (key == "LanguageCode")
						langCode = value;
					if (key == "LanguageName")
						langName = value;
				}

				if (mapTranslations == null)
					mapTranslations = new Hashtable();

				// The first name seen for a language code wins; a Translation without LanguageCode
				// is stored under the empty key.
				if ((string)mapTranslations[langCode] == null)
					mapTranslations[langCode] = langName;
			}

			if (tagName == "Group")
			{
				while (enumAttrs.MoveNext())
				{
					string key = (string)enumAttrs.Key;
					string value = (string)enumAttrs.Value;

					if (key == "name")
						attrGroupName = value;
				}

				if (mapGroups == null)
					mapGroups = new Hashtable();
			}

			if (tagName == "String")
			{
				while (enumAttrs.MoveNext())
				{
					string key = (string)enumAttrs.Key;
					string value = (string)enumAttrs.Value;

					if (key == "id")
						attrStringID = value;
				}

				// A new string table is started only while the current group has none registered
				// yet; the table is registered by the first Caption that follows.
				if ((Hashtable)mapGroups[attrGroupName] == null)
					mapStrings = new Hashtable();
			}

			if (tagName == "Caption")
			{
				string lang = "";
				string text = "";
				while (enumAttrs.MoveNext())
				{
					string key = (string)enumAttrs.Key;
					string value = (string)enumAttrs.Value;

					if (key == "language")
						lang = value;

					if (key == "text")
						text = value;
				}

				// Example: Group name="MainForm", String id="this.Text", Caption language="en"
				// text="Main" gives mapGroups["MainForm"]["this.Text"]["en"] = "Main".
				Hashtable htGroup = (Hashtable)mapGroups[attrGroupName];

				if (htGroup != null)
				{
					Hashtable htGroupStrings = (Hashtable)htGroup[attrStringID];
					if (htGroupStrings != null)
					{
						htGroupStrings[lang] = text;
						htGroup[attrStringID] = htGroupStrings;
						mapGroups[attrGroupName] = htGroup;
					}
					else
					{
						mapLangTexts = new Hashtable();
						mapLangTexts[lang] = text;
						htGroup[attrStringID] = mapLangTexts;
						mapGroups[attrGroupName] = htGroup;
					}

				}
				else
				{
					mapLangTexts = new Hashtable();
					mapLangTexts[lang] = text;
					mapStrings[attrStringID] = mapLangTexts;
					mapGroups[attrGroupName] = mapStrings;
				}
			}
		}

		#endregion

		#region Language handling functions
		/// <summary>
		/// Returns language code to language name, or null when the file had no Translation element
		/// with attributes.
		/// </summary>
		public Hashtable GetAvailableTranslations()
		{
			return mapTranslations;
		}

		/// <summary>
		/// Gets a particular application string for a given group, text and language.
		/// </summary>
		/// <param name="groupName">
		///	The group containing the application strings.
		/// </param>
		/// <param name="textName">
		/// The named application string to retrieve.
		/// </param>
		/// <param name="lang">
		/// The language code to retrieve.  For a list of language codes see the
		/// ISO639 Page (http://www.w3.org/WAI/ER/IG/ert/iso639.htm).
		/// </param>
		/// <returns>
		/// A string containing the requested application string, or an empty
		/// string if no text is found.
		/// </returns>
		public string GetLanguageString(string groupName, string textName, string lang)
		{
			string str = "";

			if (mapGroups != null)
			{
				Hashtable htGroupStrings = (Hashtable)mapGroups[groupName];
				Hashtable ht = null;

				if (htGroupStrings != null)
					ht = (Hashtable)htGroupStrings[textName];

				if (ht != null)
					str = (string)ht[lang];

				try
				{
					// Caption texts store line breaks as the two characters backslash and n, which
					// are turned into real control characters here.
					if (str != "")
						str = str.Replace("\\n", "\n");
				}
				catch { }

				try
				{
					if (str != "")
						str = str.Replace("\\r", "\r");
				}
				catch { }
			}

			// An empty caption or a missing group, string or language all lead to the embedded
			// resource lookup.
			if (string.IsNullOrEmpty(str))
			{
				string actualGroupName = "";
				if (nameSpace != "")
					actualGroupName = nameSpace + ".";

				// Example: nameSpace "App", assembly "Tool", group "MainForm" gives the base name
				// "App.Tool.MainForm"; with an empty nameSpace it is "Tool.MainForm".
				actualGroupName = actualGroupName + parentAssembly.GetName().Name + "." + groupName;

				ResourceManager resManager = new ResourceManager(actualGroupName, parentAssembly);

				try
				{
					str = resManager.GetString(textName);
					if (str != null)
						str = str.Replace("\\n", "\n");
				}
				catch { }

				try
				{
					str = resManager.GetString(textName);
					if (str != null)
						str = str.Replace("\\n", "\n");
				}
				catch { }

				try
				{
					str = resManager.GetString(textName);
					if (str != null)
						str = str.Replace("\\r", "\r");
				}
				catch { }

			}

			// Callers compare the result against "" to decide whether to overwrite a text, so null
			// is never returned.
			if (str == null)
				str = "";

			return str;
		}

		/// <summary>
		/// Changes the language of the specified form by setting all of
		/// of the child controls text attributes to the language specified.
		/// </summary>
		/// <param name="form">
		/// The form to change the language for.
		/// </param>
		/// <param name="language">
		/// The language code of the language to be changed.
		/// </param>
		public void ChangeLanguage(Form form, string language)
		{
			// Must be stored before any helper runs, since they all read this field rather than
			// take a parameter.
			this.language = language;
			ChangeFormLanguage(form);
			foreach (Form frm in form.MdiChildren)
			{
				ChangeFormLanguage(frm);
			}
		}

		private void ChangeFormLanguage(Form form)
		{
			form.SuspendLayout();
			Cursor.Current = Cursors.WaitCursor;
			// The form's own caption uses the key "this.Text" in the group named after form.Name.
			string text = GetLanguageString(form.Name, "this.Text", language);
			if (text != "")
				form.Text = text;

			ToolTip toolTip = GetToolTip(form);
			// The form is passed both as the top container, whose name is the group for every key,
			// and as the first level to walk.
			RecurControls(form, form, toolTip);
			ScanNonControls(form);
			form.ResumeLayout();
		}

		/// <summary>
		///	Reloads the text for the selected control.  If you use a custom
		///	control, you can override this method to allow the loading of
		///	application strings for yours.
		/// </summary>
		/// <param name="container">
		/// The container object that houses the child control that will
		/// get the desired application string.
		/// </param>
		/// <param name="control">
		/// The control that will recieved the application string.
		/// </param>
		protected virtual void ReloadTextForSelectedControls(Control container, Control control)
		{
			// Only these control kinds get a text lookup; other controls keep their text unless an
			// override handles them.
			if (control is AxHost
					|| control is ButtonBase
					|| control is GroupBox
					|| control is Label
					|| control is ScrollableControl
					|| control is StatusBar
					|| control is TabControl
					|| control is ToolBar)
			{
				string text = GetLanguageString(container.Name, control.Name + ".Text", language);
				if (text != "")
					control.Text = text;
			}
		}

		/// <summary>
		///	Scans non-control elements on a form for language specific text.  By default
		///	this function scans all fields on the specified form after the form has been
		///	rebuilt.  If you extend the form class to build your own MDI form, you can override
		///	this method to provide language handling for your additional controls.
		/// </summary>
		/// <param name="form">
		/// The form containing the non-control elements to have loaded with text.
		/// </param>
		protected virtual void ScanNonControls(Form form)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			// Fields are matched by their declared field name, not by the component's Name
			// property; a field named mnuFile is looked up as "mnuFile.Text".
			FieldInfo[] fields = form.GetType().GetFields(flags);
			for (int i = 0; i < fields.Length; i++)
			{
				object controlField = fields[i].GetValue(form);
				string fieldName = fields[i].Name;

				if (controlField is ToolStripMenuItem)
				{
					ToolStripMenuItem mnuItem = (ToolStripMenuItem)controlField;
					string text = GetLanguageString(form.Name, fieldName + ".Text", language);
					if (text != "")
						mnuItem.Text = text;
				}

				if (controlField is StatusBarPanel)
				{
					StatusBarPanel statBarPanel = (StatusBarPanel)controlField;
					string text = GetLanguageString(form.Name, fieldName + ".Text", language);
					if (text != "")
						statBarPanel.Text = text;

					// Panels and toolbar buttons have a second key with the suffix ToolTipText for
					// their tooltip.
					text = GetLanguageString(form.Name, fieldName + ".ToolTipText", language);
					if (text != "")
						statBarPanel.ToolTipText = text;
				}

				if (controlField is ColumnHeader)
				{
					ColumnHeader columnHeader = (ColumnHeader)controlField;
					string text = GetLanguageString(form.Name, fieldName + ".Text", language);
					if (text != "")
						columnHeader.Text = text;
				}

				if (controlField is ToolBarButton)
				{
					ToolBarButton toolBarButton = (ToolBarButton)controlField;
					string text = GetLanguageString(form.Name, fieldName + ".Text", language);
					if (text != "")
						toolBarButton.Text = text;
					text = GetLanguageString(form.Name, fieldName + ".ToolTipText", language);
					if (text != "")
						toolBarButton.ToolTipText = text;
				}
			}
		}

		/// <summary>
		/// Returns the value of the first field holding a ToolTip, or null, in which case
		/// RecurControls does no tooltip lookups.
		/// </summary>
		private ToolTip GetToolTip(Control control)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
			FieldInfo[] fieldInfos = control.GetType().GetFields(flags);
			foreach (FieldInfo fieldInfo in fieldInfos)
			{
				object controlField = fieldInfo.GetValue(control);
				if (controlField is ToolTip)
					return (ToolTip)controlField;
			}

			return null;
		}

		private void RecurControls(Control control, Control parent, ToolTip toolTip)
		{
			foreach (Control ctrl in parent.Controls)
			{
				if (toolTip != null)
				{
					// Tooltip keys use the child's name with the suffix ".ToolTip", always in the
					// top container's group.
					string text = GetLanguageString(control.Name, ctrl.Name + ".ToolTip", language);
					if (text != "")
						toolTip.SetToolTip(ctrl, text);
				}

				// Text lookups and descent into nested children happen only when the top container
				// is not a UserControl.
				if (!(control is UserControl))
				{
					ReloadTextForSelectedControls(control, ctrl);
					if (ctrl.Controls.Count > 0)
						RecurControls(control, ctrl, toolTip);
				}
			}
		}

		#endregion
	}
}
