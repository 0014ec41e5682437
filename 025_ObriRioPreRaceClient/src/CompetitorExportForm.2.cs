/*
 * Dialog for choosing which competitor columns go into a delimited text file, in what order, with
 * which one-character delimiter and text encoding, and, when importing, how rows are merged with
 * existing data. On opening, the column list is restored from the "export" settings section. The
 * user can replace it with a predefined set from the combo box, or edit it by checking and moving
 * rows. When OK passes validation, the list is written back to settings. The caller then reads
 * Items, Delimiter, Import, AllDays and Encoding, and calls FormatLine for each competitor to
 * build one output line. The ExportItem.Checked flags, kept in step with the list box by the
 * ItemCheck handler, are what formatting, saving and IsSelected read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;

namespace ObriRio.PreRaceClient
{
  public class CompetitorExportForm : Form
  {
    /// <summary>
    /// How imported rows are merged; buttonOk_Click maps the three radio buttons onto these values
    /// in declaration order.
    /// </summary>
    public enum ImportMethod
    {
      EAddOnly,
      EAddAndReplace,
      EReplaceOnly
    }

    /// <summary>
    /// True when the dialog configures an export, false for an import; it decides whether the
    /// import options group is shown and whether OK runs the import column checks.
    /// </summary>
    private bool export = true;

    /// <summary>
    /// Raised by LoadPredefinedSet while it refills the list, so check events during the refill do
    /// not switch the combo back to the custom entry.
    /// </summary>
    private bool noUpdate;
    private string title = "";
    private string delimiter = ",";
    private bool allDays = true;
    private LanguageHandler langHandler;
    private string languageCode;
    private PredefinedSet setCustom;
    /// <summary>
    /// Stays null until OK succeeds, and is set back to null if saving to settings throws.
    /// </summary>
    private List<ExportItem> items;
    private ImportMethod importMethod;
    private bool multiday;

    private IContainer components;
    private Button buttonOk;
    private Button buttonCancel;
    private CheckedListBox checkedListBoxExportItems;
    private Button buttonUp;
    private Button buttonDown;
    private Label labelDelimiter;
    private TextBox textBoxDelimiter;
    private ComboBox comboBoxSet;
    private Label labelPredefinedFormat;
    private GroupBox groupBoxImportType;
    private RadioButton radioButtonImportOnly;
    private RadioButton radioButtonUpdateOnly;
    private RadioButton radioButtonImportAndUpdate;
    private CheckBox checkBoxExportOnlyCurrentDay;
    private GroupBox groupBoxEncoding;
    private ComboBox comboBoxEncoding;

    public bool AllDays
    {
      get
      {
        return allDays;
      }
    }

    public string Delimiter
    {
      get
      {
        return delimiter;
      }
    }

    public List<ExportItem> Items
    {
      get
      {
        return items;
      }
    }

    public ImportMethod Import
    {
      get
      {
        return importMethod;
      }
    }

    /// <summary>
    /// Always holds a value, because LoadEncodings selects index 0 (the system default encoding)
    /// and the combo is a drop-down list that cannot be left empty.
    /// </summary>
    public Encoding Encoding
    {
      get
      {
        return ((EncodingItem)comboBoxEncoding.SelectedItem).Encoding;
      }
    }

    /// <summary>
    /// The call order matters: controls must exist before anything is filled. LoadPredefinedSets
    /// runs first, so setCustom is in the combo before the list-editing handlers select it.
    /// LoadEncodings runs last. Multi-day events allow only add-only imports, and the current-day
    /// checkbox appears only for multi-day exports.
    /// </summary>
    public CompetitorExportForm(LanguageHandler langHandler, string languageCode, string title, bool export, bool multiday)
    {
      InitializeComponent();
      this.title = title;
      this.export = export;
      this.groupBoxImportType.Visible = !export;
      this.radioButtonImportOnly.Checked = true;
      this.langHandler = langHandler;
      this.languageCode = languageCode;
      this.multiday = multiday;

      LoadPredefinedSets();
      LoadExportItems();

      if (!export || !this.multiday)
        this.checkBoxExportOnlyCurrentDay.Visible = false;

      if (multiday)
      {
        this.radioButtonImportOnly.Checked = true;
        this.radioButtonUpdateOnly.Enabled = false;
        this.radioButtonImportAndUpdate.Enabled = false;
      }

      LoadEncodings();
    }

    /// <summary>
    /// The localized default entry is added first so that index 0, the preselected choice, is
    /// Encoding.Default; the other names are shown as written.
    /// </summary>
    private void LoadEncodings()
    {
      comboBoxEncoding.Items.Add(new EncodingItem(
        GetString("RECOMMENDED_DEFAULT.Text"), Encoding.Default));
      comboBoxEncoding.Items.Add(new EncodingItem("UTF7", Encoding.UTF7));
      comboBoxEncoding.Items.Add(new EncodingItem("UTF8", Encoding.UTF8));
      comboBoxEncoding.Items.Add(new EncodingItem("UTF32", Encoding.UTF32));
      comboBoxEncoding.Items.Add(new EncodingItem("Ascii", Encoding.ASCII));
      comboBoxEncoding.Items.Add(new EncodingItem("Unicode", Encoding.Unicode));
      comboBoxEncoding.Items.Add(new EncodingItem("Big Endian Unicode", Encoding.BigEndianUnicode));

      comboBoxEncoding.SelectedIndex = 0;
    }

    /// <summary>
    /// Fills the preset combo. Index 0 is the custom set with no items, so choosing it leaves the
    /// current list alone. The other sets each add 16 items, one per column id, which
    /// LoadPredefinedSet needs. In the first set the "days" column is checked only for multi-day
    /// events, and its display name changes with the same flag. The second set exists only for
    /// multi-day events. Setting SelectedIndex to 0 fires comboBoxSet_SelectedIndexChanged, which
    /// does nothing for the empty custom set.
    /// </summary>
    private void LoadPredefinedSets()
    {
      comboBoxSet.Items.Clear();

      setCustom = new PredefinedSet(GetString("CUSTOM.Text"), ",");
      comboBoxSet.Items.Add(setCustom);

      PredefinedSet setPirila = new PredefinedSet(GetString("PIRILA_WITHOUT_COUNTRY.Text"), ",");
      if(!multiday)
        setPirila = new PredefinedSet("Pirilä", ",");
      setPirila.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), true));
      setPirila.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), true));
      setPirila.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), true));
      setPirila.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), true));
      setPirila.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), true));
      setPirila.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), true));
      setPirila.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), multiday));
      setPirila.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
      setPirila.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
      setPirila.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
      setPirila.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
      setPirila.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), false));
      setPirila.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
      setPirila.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
      setPirila.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
      setPirila.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
      comboBoxSet.Items.Add(setPirila);

      if (multiday)
      {
        PredefinedSet setPirila2 = new PredefinedSet(GetString("PIRILA_WITH_COUNTRY.Text"), ",");
        setPirila2.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), true));
        setPirila2.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), true));
        setPirila2.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), true));
        setPirila2.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), true));
        setPirila2.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), true));
        setPirila2.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), true));
        setPirila2.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
        setPirila2.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), multiday));
        setPirila2.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
        setPirila2.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
        setPirila2.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
        setPirila2.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
        setPirila2.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), false));
        setPirila2.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
        setPirila2.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
        setPirila2.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
        comboBoxSet.Items.Add(setPirila2);
      }

      PredefinedSet setCompact = new PredefinedSet("Kompakt O-service", ";");
      setCompact.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), true));
      setCompact.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), true));
      setCompact.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), true));
      setCompact.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), true));
      setCompact.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), false));
      setCompact.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), false));
      setCompact.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), false));
      setCompact.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
      setCompact.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
      setCompact.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
      setCompact.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
      setCompact.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), false));
      setCompact.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
      setCompact.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
      setCompact.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
      setCompact.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
      comboBoxSet.Items.Add(setCompact);

      comboBoxSet.SelectedIndex = 0;
    }

    /// <summary>
    /// Each settings entry is stored as "order_checked". For example, "3_1" puts the column third
    /// and checked, and the fallback "1_0" puts it first and unchecked. The dictionary keyed by
    /// order must end up holding exactly the keys 1 to 16. A duplicate order makes Add throw, and a
    /// missing one makes the indexer throw. In either case, or with a value lacking "_", the catch
    /// rebuilds the default list. The delimiter text box is set before any of this and keeps its
    /// loaded value.
    /// </summary>
    private void LoadExportItems()
    {
      try
      {
        var settings = new Settings();
        var section = settings.GetSection("export");
        
        string delimiter = section.GetEntryValue("delimiter", ",");
        textBoxDelimiter.Text = delimiter;

        Dictionary<int, ExportItem> loadedItems = new Dictionary<int, ExportItem>();
        string val = section.GetEntryValue("category", "1_0");
        loadedItems.Add(GetOrder(val), new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), GetSelected(val)));
        val = section.GetEntryValue("license", "2_0");
        loadedItems.Add(GetOrder(val), new ExportItem("license", GetString("COLUMN_LICENSE.Text"), GetSelected(val)));
        val = section.GetEntryValue("name", "3_0");
        loadedItems.Add(GetOrder(val), new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), GetSelected(val)));
        val = section.GetEntryValue("club", "4_0");
        loadedItems.Add(GetOrder(val), new ExportItem("club", GetString("COLUMN_CLUB.Text"), GetSelected(val)));
        val = section.GetEntryValue("card", "5_0");
        loadedItems.Add(GetOrder(val), new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), GetSelected(val)));
        val = section.GetEntryValue("byear", "6_0");
        loadedItems.Add(GetOrder(val), new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), GetSelected(val)));
        val = section.GetEntryValue("loancard", "7_0");
        loadedItems.Add(GetOrder(val), new ExportItem("loancard", GetString("LOAN_CARD.Text"), GetSelected(val)));
        val = section.GetEntryValue("late", "8_0");
        loadedItems.Add(GetOrder(val), new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), GetSelected(val)));
        val = section.GetEntryValue("outsider", "9_0");
        loadedItems.Add(GetOrder(val), new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), GetSelected(val)));
        val = section.GetEntryValue("compno", "10_0");
        loadedItems.Add(GetOrder(val), new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), GetSelected(val)));
        val = section.GetEntryValue("starttime", "11_0");
        loadedItems.Add(GetOrder(val), new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), GetSelected(val)));
        val = section.GetEntryValue("resulttime", "12_0");
        loadedItems.Add(GetOrder(val), new ExportItem("resulttime", GetString("RESULT.Text"), GetSelected(val)));
        val = section.GetEntryValue("course", "13_0");
        loadedItems.Add(GetOrder(val), new ExportItem("course", GetString("COLUMN_COURSE.Text"), GetSelected(val)));
        val = section.GetEntryValue("first_name", "14_0");
        loadedItems.Add(GetOrder(val), new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), GetSelected(val)));
        val = section.GetEntryValue("last_name", "15_0");
        loadedItems.Add(GetOrder(val), new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), GetSelected(val)));
        val = section.GetEntryValue("days", "16_0");
        loadedItems.Add(GetOrder(val), new ExportItem("days", GetString("COLUMN_DAYS.Text"), GetSelected(val)));

        // Adding rows in key order rebuilds the saved column order, whatever order the settings
        // entries were read in.
        for(int i = 1; i <= 16; i ++)
        {
          ExportItem item = loadedItems[i];
          checkedListBoxExportItems.Items.Add(item, item.Checked);
        }

      }
      catch
      {
        RestoreDefaults();
      }
    }

    /// <summary>
    /// Rebuilds all 16 columns unchecked, in the same order as the settings defaults. The list is
    /// cleared first, so a partly filled list from a failed load or move is discarded.
    /// </summary>
    private void RestoreDefaults()
    {
      try
      {
        checkedListBoxExportItems.Items.Clear();

        checkedListBoxExportItems.Items.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
        checkedListBoxExportItems.Items.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), false));
      }
      catch
      {
        checkedListBoxExportItems.Items.Clear();
      }
    }

    /// <summary>
    /// Reads the digits before the first "_"; "12_1" gives 12. With no "_" the Substring call
    /// throws, which callers catch.
    /// </summary>
    private int GetOrder(string itemText)
    {
      return Convert.ToInt32(itemText.Substring(0, itemText.IndexOf("_")));
    }

    /// <summary>
    /// Linear search by Id that returns the Checked flag of the first match, or false when no
    /// column has that Id.
    /// </summary>
    public bool IsSelected(string item)
    {
      for(int i = 0; i < checkedListBoxExportItems.Items.Count; i++)
      {
        if(((ExportItem)checkedListBoxExportItems.Items[i]).Id == item)
          return ((ExportItem)checkedListBoxExportItems.Items[i]).Checked;
      }

      return false;
    }

    /// <summary>
    /// Treats any number above zero after the "_" as checked, so "4_1" gives true and "4_0" gives
    /// false. Text that does not parse also gives false.
    /// </summary>
    private bool GetSelected(string itemText)
    {
      try
      {
        int i = Convert.ToInt32(itemText.Substring(itemText.IndexOf("_") + 1));
        return i > 0;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// DialogResult is Cancel and nothing is saved, so Items stays null.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// If the delimiter is not exactly one character or no row is checked, the click does nothing
    /// and shows no message.
    /// </summary>
    private void buttonOk_Click(object sender, EventArgs e)
    {
      if(textBoxDelimiter.Text.Length == 1 &&
         checkedListBoxExportItems.CheckedItems != null &&
         checkedListBoxExportItems.CheckedItems.Count > 0)
      {
        if (!export)
        {
          // Any choice other than add-only counts as an update, which must match existing
          // competitors by card or license number. Adding new ones instead needs a category and at
          // least one of the three name columns.
          bool update = radioButtonImportOnly.Checked ? false : true;
          bool selectedCategory = false;
          bool selectedName = false;
          bool selectedCard = false;
          bool selectedLicense = false;

          foreach (ExportItem itm in checkedListBoxExportItems.Items)
          {
            if (itm.Id == "category" && itm.Checked)
              selectedCategory = true;
            if ((itm.Id == "name" && itm.Checked) || (itm.Id == "first_name" && itm.Checked) ||
               itm.Id == "last_name" && itm.Checked)
              selectedName = true;
            if (itm.Id == "card" && itm.Checked)
              selectedCard = true;
            if (itm.Id == "license" && itm.Checked)
              selectedLicense = true;
          }

          if (update)
          {
            if (!selectedCard && !selectedLicense)
            {
              Utilities.OkMessageBox(GetString("PROVIDE_CARD_OR_LICENSE_NUMBER.Text"), MessageBoxIcon.Asterisk);
              return;
            }
          }
          else
          {
            if (!selectedCategory || !selectedName)
            {
              Utilities.OkMessageBox(GetString("CATEGORY_AND_NAME_ARE_MANDATORY.Text"), MessageBoxIcon.Asterisk);
              return;
            }
          }
        }

        if(radioButtonImportOnly.Checked)
          importMethod = ImportMethod.EAddOnly;
        else if(radioButtonImportAndUpdate.Checked)
          importMethod = ImportMethod.EAddAndReplace;
        else
          importMethod = ImportMethod.EReplaceOnly;


        // The delimiter and AllDays are copied from the controls only on a successful OK, so the
        // defaults from the field initializers stay after a cancel. AllDays is the inverse of a
        // checkbox that stays unchecked whenever it is hidden.
        DialogResult = DialogResult.OK;
        delimiter = textBoxDelimiter.Text;
        allDays = !checkBoxExportOnlyCurrentDay.Checked;
        SaveItems();
        Close();
      }
    }

    /// <summary>
    /// The list box keeps checked state by position, so the item is re-checked at its new index
    /// from its own Checked flag after Remove and Insert. The preset combo switches to the custom
    /// entry because the list no longer matches any set. Any exception resets the list to defaults.
    /// </summary>
    private void buttonUp_Click(object sender, EventArgs e)
    {
      try
      {
        int index = checkedListBoxExportItems.SelectedIndex;
        if(index > 0)
        {
          comboBoxSet.SelectedItem = setCustom;
          ExportItem item = ((ExportItem)checkedListBoxExportItems.SelectedItem);
          checkedListBoxExportItems.Items.Remove(item);
          checkedListBoxExportItems.Items.Insert(index - 1, item);
          checkedListBoxExportItems.SelectedItem = item;
          if(item.Checked)
            checkedListBoxExportItems.SetItemChecked(index - 1, true);
        }        
      }
      catch
      {
        RestoreDefaults();
      }
    }

    /// <summary>
    /// Mirror of buttonUp_Click. The bound check keeps the last row, and a state with nothing
    /// selected (index -1), from moving.
    /// </summary>
    private void buttonDown_Click(object sender, EventArgs e)
    {
      try
      {
        int index = checkedListBoxExportItems.SelectedIndex;
        if(index >= 0 && index < checkedListBoxExportItems.Items.Count - 1)
        {
          comboBoxSet.SelectedItem = setCustom;
          ExportItem item = ((ExportItem)checkedListBoxExportItems.SelectedItem);
          checkedListBoxExportItems.Items.Remove(item);
          checkedListBoxExportItems.Items.Insert(index + 1, item);
          checkedListBoxExportItems.SelectedItem = item;
          if(item.Checked)
            checkedListBoxExportItems.SetItemChecked(index + 1, true);
        }
      }
      catch
      {
        RestoreDefaults();
      }
    }

    /// <summary>
    /// Appends one column's text and then the delimiter. Flag columns add their localized letter
    /// only when the flag is set, but still add the delimiter, which leaves an empty field. An
    /// unchecked column adds just a delimiter when addEmptyIfNotChecked is true, and nothing
    /// otherwise.
    /// </summary>
    private void WriteValue(Person p, string categoryName, string course, ExportItem item, ref string line,bool addEmptyIfNotChecked)
    {
      if (item.Checked)
      {
        if (item.Id == "category")
          line += categoryName;
        else if (item.Id == "license")
          line += p.License;
        else if (item.Id == "name")
          line += p.Name;
        else if (item.Id == "byear")
          line += p.BirthYear;
        else if (item.Id == "card")
          line += p.CardNo;
        else if (item.Id == "club")
          line += p.Club;
        else if (item.Id == "compno")
          line += p.CompNo;
        else if (item.Id == "course")
          line += course;
        else if (item.Id == "first_name")
          line += Utilities.GetGivenName(p.Name);
        else if (item.Id == "last_name")
          line += Utilities.GetFamilyName(p.Name);
        else if (item.Id == "late")
        {
          if (p.LateRegistered)
            line += GetString("LATE_FEE_LETTER.Text");
        }
        else if (item.Id == "loancard")
        {
          if (p.LoanCard)
            line += GetString("LOAN_LETTER.Text");
        }
        else if (item.Id == "outsider")
        {
          if (p.Outsider > 0)
            line += GetString("OUTSIDE_COMPETITION_LETTER.Text");
        }
        else if (item.Id == "resulttime")
          line += Utilities.GetTimeFromSeconds(p.ResultTime, true);
        else if (item.Id == "starttime")
          line += Utilities.GetTimeFromTimeSpan(p.StartTime, true);
        else if (item.Id == "days")
          line += p.Days;

        line += textBoxDelimiter.Text;

      }
      else
      {
        if (addEmptyIfNotChecked)
          line += textBoxDelimiter.Text;
      }
    }

    /// <summary>
    /// The first pass finds the index of the last checked column. Unchecked columns before it
    /// become empty fields, and those after it are dropped. For example, with columns A checked, B
    /// unchecked, C checked and D unchecked, and delimiter ",", lastIndex is 2 and the line is
    /// "a,,c,". A checked value is always followed by the delimiter, so the line ends with one.
    /// With nothing checked the result is "".
    /// </summary>
    public string FormatLine(Person person, string categoryName, string course)
    {
      int lastIndex = 0;
      int current = 0;

      foreach (ExportItem item in checkedListBoxExportItems.Items)
      {
        if (item.Checked)
          lastIndex = current;
        current++;
      }

      string ret = "";
      current = 0;
      foreach (ExportItem item in checkedListBoxExportItems.Items)
      {
        WriteValue(person, categoryName, course, item, ref ret, (current < lastIndex));
        current++;
      }

      return ret;
    }

    /// <summary>
    /// Looks up a text from the "Stringtable" table in the language chosen at construction.
    /// </summary>
    private string GetString(string name)
    {
      return langHandler.GetLanguageString("Stringtable", name, languageCode);
    }

    /// <summary>
    /// Copies the new check state onto the ExportItem, because formatting, saving and IsSelected
    /// read ExportItem.Checked rather than the control. Exceptions are swallowed, so a failed
    /// update never stops the check from happening.
    /// </summary>
    private void checkedListBoxExportItems_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      try
      {
        if(!this.noUpdate)
          comboBoxSet.SelectedItem = setCustom;

        if(e.NewValue == CheckState.Checked)
          ((ExportItem)checkedListBoxExportItems.Items[checkedListBoxExportItems.SelectedIndex]).Checked = true;
        else
          ((ExportItem)checkedListBoxExportItems.Items[checkedListBoxExportItems.SelectedIndex]).Checked = false;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Writes each row's 1-based position and check state in the "order_checked" form that
    /// LoadExportItems reads back. Items gets the same rows in display order.
    /// </summary>
    private void SaveItems()
    {
      try
      {
        var settings = new Settings();
        var section = settings.GetSection("export");
        
        section.SetEntryValue("delimiter", textBoxDelimiter.Text);

        items = new List<ExportItem>();

        for(int i = 0; i < checkedListBoxExportItems.Items.Count; i++)
        {
          var item = ((ExportItem)checkedListBoxExportItems.Items[i]);
          items.Add(item);
          section.SetEntryValue(item.Id, FormatValue(i + 1, item.Checked));
        }
      }
      catch
      {
        items = null;
      }
    }

    /// <summary>
    /// Needs the set to contain exactly 16 items. Fewer makes the lookup of a missing key throw,
    /// which comboBoxSet_SelectedIndexChanged catches by restoring defaults. Rows are added with
    /// their preset check state, and the set's delimiter replaces the text box value.
    /// </summary>
    private void LoadPredefinedSet(PredefinedSet set)
    {
      noUpdate = true;

      checkedListBoxExportItems.Items.Clear();

      Dictionary<int, ExportItem> loadedItems = new Dictionary<int, ExportItem>();

      for(int i = 0; i < set.Items.Count; i++)
      {
        loadedItems.Add(i + 1, set.Items[i]);
      }

      for(int i = 1; i <= 16; i ++)
      {
        ExportItem item = loadedItems[i];
        checkedListBoxExportItems.Items.Add(item, item.Checked);
      }

      textBoxDelimiter.Text = set.Delimiter;

      noUpdate = false;
    }

    /// <summary>
    /// The index comes first and then 1 or 0; position 7 checked gives "7_1".
    /// </summary>
    private string FormatValue(int index, bool selected)
    {
      if(selected)
        return string.Format("{0}_{1}", index, 1);
      else
        return string.Format("{0}_{1}", index, 0);
    }

    /// <summary>
    /// The custom entry has no items and is skipped, so selecting it keeps the user's edits. On
    /// failure the list is reset and the combo points back to the custom entry.
    /// </summary>
    private void comboBoxSet_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        if(((PredefinedSet)comboBoxSet.SelectedItem).Items.Count > 0)
          LoadPredefinedSet((PredefinedSet)comboBoxSet.SelectedItem);
      }
      catch
      {
        RestoreDefaults();
        comboBoxSet.SelectedItem = setCustom;
      }
    }


    /// <summary>
    /// The caller's title is applied when the form is first shown.
    /// </summary>
    private void CompetitorExportForm_Shown(object sender, EventArgs e)
    {
      this.Text = title;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls and wires their events, with layout and texts taken from the form's
    /// resources. CheckOnClick lets a single click toggle a row, and both combos are drop-down
    /// lists, so only listed entries can be chosen.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CompetitorExportForm));
      this.buttonOk = new Button();
      this.buttonCancel = new Button();
      this.checkedListBoxExportItems = new CheckedListBox();
      this.buttonUp = new Button();
      this.buttonDown = new Button();
      this.labelDelimiter = new Label();
      this.textBoxDelimiter = new TextBox();
      this.comboBoxSet = new ComboBox();
      this.labelPredefinedFormat = new Label();
      this.groupBoxImportType = new GroupBox();
      this.radioButtonUpdateOnly = new RadioButton();
      this.radioButtonImportAndUpdate = new RadioButton();
      this.radioButtonImportOnly = new RadioButton();
      this.checkBoxExportOnlyCurrentDay = new CheckBox();
      this.groupBoxEncoding = new GroupBox();
      this.comboBoxEncoding = new ComboBox();
      this.groupBoxImportType.SuspendLayout();
      this.groupBoxEncoding.SuspendLayout();
      this.SuspendLayout();

      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.UseVisualStyleBackColor = true;
      this.buttonOk.Click += new EventHandler(this.buttonOk_Click);

      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

      this.checkedListBoxExportItems.CheckOnClick = true;
      this.checkedListBoxExportItems.FormattingEnabled = true;
      resources.ApplyResources(this.checkedListBoxExportItems, "checkedListBoxExportItems");
      this.checkedListBoxExportItems.Name = "checkedListBoxExportItems";
      this.checkedListBoxExportItems.ItemCheck += new ItemCheckEventHandler(this.checkedListBoxExportItems_ItemCheck);

      resources.ApplyResources(this.buttonUp, "buttonUp");
      this.buttonUp.Name = "buttonUp";
      this.buttonUp.UseVisualStyleBackColor = true;
      this.buttonUp.Click += new EventHandler(this.buttonUp_Click);

      resources.ApplyResources(this.buttonDown, "buttonDown");
      this.buttonDown.Name = "buttonDown";
      this.buttonDown.UseVisualStyleBackColor = true;
      this.buttonDown.Click += new EventHandler(this.buttonDown_Click);

      resources.ApplyResources(this.labelDelimiter, "labelDelimiter");
      this.labelDelimiter.Name = "labelDelimiter";

      resources.ApplyResources(this.textBoxDelimiter, "textBoxDelimiter");
      this.textBoxDelimiter.Name = "textBoxDelimiter";

      this.comboBoxSet.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBoxSet.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxSet, "comboBoxSet");
      this.comboBoxSet.Name = "comboBoxSet";
      this.comboBoxSet.SelectedIndexChanged += new EventHandler(this.comboBoxSet_SelectedIndexChanged);

      resources.ApplyResources(this.labelPredefinedFormat, "labelPredefinedFormat");
      this.labelPredefinedFormat.Name = "labelPredefinedFormat";

      this.groupBoxImportType.Controls.Add(this.radioButtonUpdateOnly);
      this.groupBoxImportType.Controls.Add(this.radioButtonImportAndUpdate);
      this.groupBoxImportType.Controls.Add(this.radioButtonImportOnly);
      resources.ApplyResources(this.groupBoxImportType, "groupBoxImportType");
      this.groupBoxImportType.Name = "groupBoxImportType";
      this.groupBoxImportType.TabStop = false;

      resources.ApplyResources(this.radioButtonUpdateOnly, "radioButtonUpdateOnly");
      this.radioButtonUpdateOnly.Name = "radioButtonUpdateOnly";
      this.radioButtonUpdateOnly.UseVisualStyleBackColor = true;

      resources.ApplyResources(this.radioButtonImportAndUpdate, "radioButtonImportAndUpdate");
      this.radioButtonImportAndUpdate.Name = "radioButtonImportAndUpdate";
      this.radioButtonImportAndUpdate.UseVisualStyleBackColor = true;

      resources.ApplyResources(this.radioButtonImportOnly, "radioButtonImportOnly");
      this.radioButtonImportOnly.Checked = true;
      this.radioButtonImportOnly.Name = "radioButtonImportOnly";
      this.radioButtonImportOnly.TabStop = true;
      this.radioButtonImportOnly.UseVisualStyleBackColor = true;

      resources.ApplyResources(this.checkBoxExportOnlyCurrentDay, "checkBoxExportOnlyCurrentDay");
      this.checkBoxExportOnlyCurrentDay.Name = "checkBoxExportOnlyCurrentDay";
      this.checkBoxExportOnlyCurrentDay.UseVisualStyleBackColor = true;

      this.groupBoxEncoding.Controls.Add(this.comboBoxEncoding);
      resources.ApplyResources(this.groupBoxEncoding, "groupBoxEncoding");
      this.groupBoxEncoding.Name = "groupBoxEncoding";
      this.groupBoxEncoding.TabStop = false;

      this.comboBoxEncoding.DropDownStyle = ComboBoxStyle.DropDownList;
      this.comboBoxEncoding.FormattingEnabled = true;
      resources.ApplyResources(this.comboBoxEncoding, "comboBoxEncoding");
      this.comboBoxEncoding.Name = "comboBoxEncoding";

      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.groupBoxEncoding);
      this.Controls.Add(this.checkBoxExportOnlyCurrentDay);
      this.Controls.Add(this.groupBoxImportType);
      this.Controls.Add(this.labelPredefinedFormat);
      this.Controls.Add(this.comboBoxSet);
      this.Controls.Add(this.textBoxDelimiter);
      this.Controls.Add(this.labelDelimiter);
      this.Controls.Add(this.buttonDown);
      this.Controls.Add(this.buttonUp);
      this.Controls.Add(this.checkedListBoxExportItems);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOk);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CompetitorExportForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Shown += new EventHandler(this.CompetitorExportForm_Shown);
      this.groupBoxImportType.ResumeLayout(false);
      this.groupBoxImportType.PerformLayout();
      this.groupBoxEncoding.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
