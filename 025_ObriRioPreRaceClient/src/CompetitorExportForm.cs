/*
 * Runs a dialog where the user builds a column layout for competitor lists, then formats each
 * competitor as one delimited line from that layout. The constructor fills a combo box of
 * predefined column sets. It then fills a checked list of columns restored from the "export"
 * settings section, where each column id stores a "position_tick" string such as "3_1". Picking a
 * set reloads the list from that set's ExportItem objects. Ticking or moving a column switches the
 * combo box back to the custom entry. On OK the input is checked, copied into fields and saved by
 * SaveItems; callers then read Delimiter, Items, Import, AllDays, Encoding and
 * SetImportedAsLateEntrant, and call FormatLine once per competitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;


namespace ObriRio.PreRaceClient {
    public partial class CompetitorExportForm : Form {
        /// <summary>
        /// The values follow the import radio buttons: EAddOnly for import-only, EAddAndReplace for
        /// import-and-update, EReplaceOnly for update-only. On export the hidden group keeps
        /// import-only checked, so the result is EAddOnly.
        /// </summary>
        public enum ImportMethod { EAddOnly, EAddAndReplace, EReplaceOnly };

        /// <summary>
        /// While true, the ItemCheck handler leaves the combo box alone. LoadPredefinedSet sets it
        /// while filling the list from a set, so that set stays selected.
        /// </summary>
        private bool noUpdate = false;
        private LanguageHandler langHandler;
        private string languageCode;
        /// <summary>
        /// The custom entry is given no columns, so selecting it keeps the layout the list already
        /// shows. Moves and tick changes select it to mark the layout as hand-made.
        /// </summary>
        private PredefinedSet setCustom;
        /// <summary>
        /// Snapshot of the list's columns in display order, taken by SaveItems on OK. It is null
        /// until then, and null if saving throws.
        /// </summary>
        private List<ExportItem> items;
        private ImportMethod importMethod;
        /// <summary>
        /// For multi-day events the days column starts ticked in the first Pirilä set, the second
        /// Pirilä set is offered, and import is held to adding only.
        /// </summary>
        bool multiday;
        /// <summary>
        /// true for export, false for import. It decides which controls show, whether the
        /// long_club_name column exists (17 columns versus 16) and which sets are offered.
        /// </summary>
        private bool export = true;
        private string title = "";
        /// <summary>
        /// Copied from the text box on OK; until then the Delimiter property returns ",".
        /// </summary>
        private string delimiter = ",";
        /// <summary>
        /// Copied on OK as the inverse of the current-day check box. It stays true if that box is
        /// hidden or the dialog is cancelled.
        /// </summary>
        private bool allDays = true;

        /// <summary>
        /// May be null; in that case long club names fall back to the short club text.
        /// </summary>
        private RunnerRegisterDatabase _rdb;
        /// <summary>
        /// Club list filled on first use by GetLongClubName and kept for the life of the form.
        /// </summary>
        private List<RunnerRegisterClub> _runnerRegisterClubs;

        /// <summary>
        /// true: Users who are imported with these methods are mark as late registrants when closing 
        /// true: Die Benutzer die über diese Methoden importiert wurden, als Spätmeldungen markiert werden
        /// </summary>
        public bool SetImportedAsLateEntrant { get; private set; } 

        /// <summary>
        /// The fields are set before the Load calls because those read export, multiday and the
        /// language handler. LoadPredefinedSets runs first and ends on the empty custom set, so the
        /// layout then read from settings by LoadExportItems is what the list shows.
        /// </summary>
        public CompetitorExportForm(LanguageHandler langHandler, string languageCode, string title, bool export, bool multiday, RunnerRegisterDatabase rdb) {
            InitializeComponent();
            _rdb = rdb;
            this.title = title;
            this.export = export;
            // The import mode group is only meaningful when importing.
            groupBoxImportType.Visible = !export;
            radioButtonImportOnly.Checked = true;
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.multiday = multiday;
            LoadPredefinedSets();
            LoadExportItems();
            // The current-day option is offered only for a multi-day export.
            if(!export || !this.multiday) {
                checkBoxExportOnlyCurrentDay.Visible = false;
            }
            // Late-entrant marking applies only to imports, so the group is hidden on export.
            if(export) {
                this.groupBoxOtherSettings.Visible = false;
            }
            // Multi-day events start with both update modes disabled. EnableMultidayUpdate can
            // later re-enable update-only for the sts.virit.in set, but import-and-update stays
            // off.
            if(multiday) {
                radioButtonImportOnly.Checked = true;
                radioButtonUpdateOnly.Enabled = false;
                radioButtonImportAndUpdate.Enabled = false;
            }
            LoadEncodings();
        }

        /// <summary>
        /// Each entry pairs a caption with an Encoding, and the Encoding property casts the
        /// selected entry back. Index 0, Encoding.Default (the system code page on .NET Framework)
        /// with a localized caption, is preselected so SelectedItem is never null.
        /// </summary>
        private void LoadEncodings() {
            comboBoxEncoding.Items.Add(new EncodingItem(GetString("RECOMMENDED_DEFAULT.Text"), Encoding.Default));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF7", Encoding.UTF7));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF8", Encoding.UTF8));
            comboBoxEncoding.Items.Add(new EncodingItem("UTF32", Encoding.UTF32));
            comboBoxEncoding.Items.Add(new EncodingItem("Ascii", Encoding.ASCII));
            comboBoxEncoding.Items.Add(new EncodingItem("Unicode", Encoding.Unicode));
            comboBoxEncoding.Items.Add(new EncodingItem("Big Endian Unicode", Encoding.BigEndianUnicode));
            comboBoxEncoding.SelectedIndex = 0;
        }

        /// <summary>
        /// Each set lists every column once, in its own column order, with a default tick.
        /// LoadPredefinedSet needs exactly 17 items on export and 16 on import, which is why
        /// long_club_name is added only when export is true. Sets shown: custom, a Pirilä set, a
        /// second Pirilä set only for multi-day, Kompakt O-service with ";", and sts.virit.in only
        /// for import.
        /// </summary>
        private void LoadPredefinedSets() {
            comboBoxSet.Items.Clear();
            setCustom = new PredefinedSet(GetString("CUSTOM.Text"), ",");
            comboBoxSet.Items.Add(setCustom);
            // In multi-day mode this set keeps its localized caption; otherwise it is replaced by
            // a plain "Pirilä" set before any column is added.
            PredefinedSet set1 = new PredefinedSet(GetString("PIRILA_WITHOUT_COUNTRY.Text"), ",");
            if(!multiday) {
                set1 = new PredefinedSet("Pirilä", ",");
            }
            set1.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), true));
            set1.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), true));
            set1.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), true));
            set1.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), true));
            set1.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), true));
            set1.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), true));
            // The days column is ticked by default only for multi-day events.
            set1.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), multiday));
            set1.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
            set1.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
            set1.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
            set1.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
            set1.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), false));
            set1.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
            set1.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
            set1.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
            set1.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
            if(export) {
                set1.Add(new ExportItem("long_club_name", GetString("LONG_CLUB_NAME.Text"), false));
            }
            comboBoxSet.Items.Add(set1);
            PredefinedSet set2;
            if(multiday) {
                set2 = new PredefinedSet(GetString("PIRILA_WITH_COUNTRY.Text"), ",");
                set2.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), true));
                set2.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), true));
                set2.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), true));
                set2.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), true));
                set2.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), true));
                set2.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), true));
                // Unlike the first Pirilä set, this one places last_name seventh, before days.
                set2.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
                set2.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), multiday));
                set2.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
                set2.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
                set2.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
                set2.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
                set2.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), false));
                set2.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
                set2.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
                set2.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
                if(export) {
                    set2.Add(new ExportItem("long_club_name", GetString("LONG_CLUB_NAME.Text"), false));
                }
                comboBoxSet.Items.Add(set2);
            }
            // set2 is reused for this set, which is added in every mode with ";" as its delimiter.
            set2 = new PredefinedSet("Kompakt O-service", ";");
            set2.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), true));
            set2.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), true));
            set2.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), true));
            set2.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), true));
            set2.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), false));
            set2.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), false));
            set2.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), false));
            set2.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
            set2.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
            set2.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
            set2.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
            set2.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), false));
            set2.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
            set2.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
            set2.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
            set2.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
            if(export) {
                set2.Add(new ExportItem("long_club_name", GetString("LONG_CLUB_NAME.Text"), false));
            }
            comboBoxSet.Items.Add(set2);
            // sts.virit.in is offered only for import. In multi-day mode it is the one set that
            // allows update-only import; EnableMultidayUpdate finds it by matching its name as
            // text.
            if(!export) {
                PredefinedSet set3 = new PredefinedSet("sts.virit.in", ";");
                set3.Add(new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), true));
                set3.Add(new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), false));
                set3.Add(new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), false));
                set3.Add(new ExportItem("license", GetString("COLUMN_LICENSE.Text"), true));
                set3.Add(new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), true));
                set3.Add(new ExportItem("club", GetString("COLUMN_CLUB.Text"), false));
                set3.Add(new ExportItem("days", GetString("COLUMN_DAYS.Text"), false));
                set3.Add(new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), false));
                set3.Add(new ExportItem("loancard", GetString("LOAN_CARD.Text"), false));
                set3.Add(new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), false));
                set3.Add(new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), false));
                set3.Add(new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), false));
                set3.Add(new ExportItem("resulttime", GetString("RESULT.Text"), false));
                set3.Add(new ExportItem("course", GetString("COLUMN_COURSE.Text"), false));
                set3.Add(new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), false));
                set3.Add(new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), false));
                comboBoxSet.Items.Add(set3);
            }
            // Index 0 is the custom set, which has no columns, so the change handler leaves the
            // list untouched.
            comboBoxSet.SelectedIndex = 0;
            EnableMultidayUpdate();
        }

        #region Manage Items

        /// <summary>
        /// Each column id holds "position_tick", defaulting to "N_0" with N its place in a fixed
        /// order, so a first run shows every column unticked in that order. Entries go into a
        /// dictionary keyed by position and are added to the list for positions 1 to 17 (16 on
        /// import). A duplicate position throws in Add, a gap throws on lookup, and either one, or
        /// a malformed value, ends in RestoreDefaults. Example: if an export stored long_club_name
        /// at position 5, an import reading the other 16 finds no key 5 and falls back to defaults.
        /// </summary>
        private void LoadExportItems() {
            try {
                Settings settings = new Settings();
                Section section = settings.GetSection("export");
                string delimiter = section.GetEntryValue("delimiter", ",");
                // The delimiter is shown before the columns are parsed, so it stays set even when
                // the columns fall back to defaults.
                textBoxDelimiter.Text = delimiter;
                Dictionary<int, ExportItem> selectedItems = new Dictionary<int, ExportItem>();
                string itemText = section.GetEntryValue("category", "1_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("category", GetString("COLUMN_CATEGORY.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("license", "2_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("license", GetString("COLUMN_LICENSE.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("name", "3_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("name", GetString("COLUMN_COURSE_NAME.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("club", "4_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("club", GetString("COLUMN_CLUB.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("card", "5_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("card", GetString("COLUMN_CARD_NO.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("byear", "6_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("byear", GetString("COLUMN_BYEAR.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("loancard", "7_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("loancard", GetString("LOAN_CARD.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("late", "8_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("late", GetString("TOOLTIP_LATE_FEE.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("outsider", "9_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("outsider", GetString("TOOLTIP_COLUMN_OUTSIDE_COMPETITION.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("compno", "10_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("compno", GetString("COLUMN_COMPETITOR_NUMBER.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("starttime", "11_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("starttime", GetString("COLUMN_START_TIME.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("resulttime", "12_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("resulttime", GetString("RESULT.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("course", "13_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("course", GetString("COLUMN_COURSE.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("first_name", "14_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("first_name", GetString("COLUMN_FIRSTNAME.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("last_name", "15_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("last_name", GetString("COLUMN_LASTNAME.Text"), GetSelected(itemText)));
                itemText = section.GetEntryValue("days", "16_0");
                selectedItems.Add(GetOrder(itemText), new ExportItem("days", GetString("COLUMN_DAYS.Text"), GetSelected(itemText)));
                if(export) {
                    itemText = section.GetEntryValue("long_club_name", "17_0");
                    selectedItems.Add(GetOrder(itemText), new ExportItem("long_club_name", GetString("LONG_CLUB_NAME.Text"), GetSelected(itemText)));
                }
                // 17 columns on export and 16 on import, where long_club_name is not read.
                int numberOfItems = 17;
                if(!export) {
                    numberOfItems--;
                }
                for(int i = 1; i <= numberOfItems; i++) {
                    ExportItem item = selectedItems[i];
                    checkedListBoxExportItems.Items.Add(item, item.Checked);
                }
            } catch(Exception) {
                RestoreDefaults();
            }
        }

        /// <summary>
        /// Replaces the list with every column unticked in the fixed default order, with
        /// long_club_name last and only on export. The delimiter text box is not touched. If
        /// building the list throws, the list is left empty.
        /// </summary>
        private void RestoreDefaults() {
            try {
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
                if(export) {
                    checkedListBoxExportItems.Items.Add(new ExportItem("long_club_name", GetString("LONG_CLUB_NAME.Text"), false));
                }
            } catch(Exception) {
                checkedListBoxExportItems.Items.Clear();
            }
        }

        /// <summary>
        /// Returns the number before the first underscore: "12_1" gives 12. Text without an
        /// underscore makes Substring throw, which LoadExportItems catches before restoring
        /// defaults.
        /// </summary>
        private int GetOrder(string itemText) {
            return Convert.ToInt32(itemText.Substring(0, itemText.IndexOf("_")));
        }

        /// <summary>
        /// Reports whether the first column with this id is ticked; an unticked match and an
        /// unknown id both give false. It reads the ExportItem flag, not the list box check state.
        /// </summary>
        public bool IsSelected(string item) {
            foreach(ExportItem exportItem in checkedListBoxExportItems.Items) {
                if(exportItem.Id == item) {
                    if(!exportItem.Checked) {
                        break;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the number after the underscore: "12_1" gives true and "12_0" gives false. Text
        /// that is not a number gives false instead of throwing.
        /// </summary>
        private bool GetSelected(string itemText) {
            try {
                int value = Convert.ToInt32(itemText.Substring(itemText.IndexOf("_") + 1));
                return value > 0;
            } catch(Exception) {
                return false;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e) {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// OK goes ahead only when the delimiter is exactly one character and at least one column
        /// is ticked in the list box. Otherwise the click is ignored without a message.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e) {
            if(textBoxDelimiter.Text.Length != 1) {
                return;
            }
            if((checkedListBoxExportItems.CheckedItems == null) || (checkedListBoxExportItems.CheckedItems.Count < 1)) {
                return;
            }
            if(!export) {
                // validate import data
                bool isUpdate = !radioButtonImportOnly.Checked;
                // On import, the update modes need a card or license column. Plain adding needs a
                // category column and at least one name column (full, first or last name).
                bool hasCategory = false;
                bool hasName = false;
                bool hasCard = false;
                bool hasLicense = false;
                foreach(ExportItem item in checkedListBoxExportItems.Items) {
                    if(item.Id == "category" && item.Checked) {
                        hasCategory = true;
                    }
                    if(item.Id == "name" && item.Checked || item.Id == "first_name" && item.Checked || item.Id == "last_name" && item.Checked) {
                        hasName = true;
                    }
                    if(item.Id == "card" && item.Checked) {
                        hasCard = true;
                    }
                    if(item.Id == "license" && item.Checked) {
                        hasLicense = true;
                    }
                }
                if(isUpdate) {
                    if(!hasCard && !hasLicense) {
                        Utilities.OkMessageBox(GetString("PROVIDE_CARD_OR_LICENSE_NUMBER.Text"), MessageBoxIcon.Asterisk);
                        return;
                    }
                } else {
                    if(!hasCategory || !hasName) {
                        Utilities.OkMessageBox(GetString("CATEGORY_AND_NAME_ARE_MANDATORY.Text"), MessageBoxIcon.Asterisk);
                        return;
                    }
                }
            }
            // Maps the radio buttons to ImportMethod. During export the hidden group still has
            // import-only checked, which gives EAddOnly.
            if(radioButtonImportOnly.Checked) {
                this.importMethod = ImportMethod.EAddOnly;
            } else {
                if(radioButtonImportAndUpdate.Checked) {
                    this.importMethod = ImportMethod.EAddAndReplace;
                } else { // update only
                    this.importMethod = ImportMethod.EReplaceOnly;
                }
            }
            // DialogResult is set to OK before Close so the caller sees OK. The result fields are
            // copied here and SaveItems fills Items, so these values are only meaningful after OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            delimiter = textBoxDelimiter.Text;
            allDays = !checkBoxExportOnlyCurrentDay.Checked;
            SetImportedAsLateEntrant = checkBoxSetAsLateEntrant.Checked;
            SaveItems();
            Close();
        }

        /// <summary>
        /// True unless the current-day-only box was ticked when OK was pressed.
        /// </summary>
        public bool AllDays {
            get {
                return allDays;
            }
        }

        public string Delimiter {
            get {
                return delimiter;
            }
        }

        /// <summary>
        /// Columns in display order with their Checked flags, filled on OK. It is null after Cancel
        /// or if saving failed.
        /// </summary>
        public List<ExportItem> Items {
            get {
                return items;
            }
        }
        public ImportMethod Import {
            get {
                return importMethod;
            }
        }

        /// <summary>
        /// Reads the combo box at call time, so it reflects the current selection rather than a
        /// value stored on OK.
        /// </summary>
        public Encoding Encoding {
            get {
                return ((EncodingItem)comboBoxEncoding.SelectedItem).Encoding;
            }
        }

        /// <summary>
        /// A move counts as a manual change, so the custom set is selected first; that set has no
        /// columns, so the list is not reloaded. An item removed and reinserted comes back unticked
        /// in the list box, so it is ticked again afterwards. The moved item is made the selection
        /// before SetItemChecked because the ItemCheck handler writes to the item at the selected
        /// index. Any exception resets the list with RestoreDefaults.
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e) {
            try {
                int index = checkedListBoxExportItems.SelectedIndex;
                if(index > 0) {
                    comboBoxSet.SelectedItem = setCustom;
                    ExportItem item = (ExportItem)checkedListBoxExportItems.SelectedItem;
                    checkedListBoxExportItems.Items.Remove(item);
                    checkedListBoxExportItems.Items.Insert(index - 1, item);
                    checkedListBoxExportItems.SelectedItem = item;
                    if(item.Checked) {
                        checkedListBoxExportItems.SetItemChecked(index - 1, true);
                    }
                }
            } catch(Exception) {
                RestoreDefaults();
            }
        }

        /// <summary>
        /// Works like buttonUp_Click but one row lower; the bounds check needs a selected row that
        /// is not the last one.
        /// </summary>
        private void buttonDown_Click(object sender, EventArgs e) {
            try {
                int index = checkedListBoxExportItems.SelectedIndex;
                if((index >= 0) && (index < checkedListBoxExportItems.Items.Count - 1)) {
                    comboBoxSet.SelectedItem = setCustom;
                    ExportItem item = (ExportItem)checkedListBoxExportItems.SelectedItem;
                    checkedListBoxExportItems.Items.Remove(item);
                    checkedListBoxExportItems.Items.Insert(index + 1, item);
                    checkedListBoxExportItems.SelectedItem = item;
                    if(item.Checked) {
                        checkedListBoxExportItems.SetItemChecked(index + 1, true);
                    }
                }
            } catch(Exception) {
                RestoreDefaults();
            }
        }

        /// <summary>
        /// In multi-day mode, forces import-only and disables update-only. It runs after every tick
        /// change and for any set other than sts.virit.in.
        /// </summary>
        private void DisableMultidayUpdate() {
            if(multiday) {
                radioButtonImportOnly.Checked = true;
                radioButtonUpdateOnly.Enabled = false;
            }
        }

        /// <summary>
        /// In multi-day mode, only the sts.virit.in set, found by comparing the selected item's
        /// text, re-enables update-only. Any other selection goes through DisableMultidayUpdate.
        /// Outside multi-day mode nothing changes.
        /// </summary>
        private void EnableMultidayUpdate() {
            if(multiday) {
                if(comboBoxSet.SelectedItem.ToString() == "sts.virit.in") {
                    radioButtonUpdateOnly.Enabled = true;
                } else {
                    DisableMultidayUpdate();
                }
            }
        }

        #endregion

        /// <summary>
        /// Appends one column's text to line, followed by the delimiter from the text box. An
        /// unticked column adds just the delimiter when addEmptyIfNotChecked is true, which keeps
        /// later columns in place, and adds nothing otherwise. The late, loancard and outsider
        /// columns add a localized letter only when the flag is set, so an unset flag gives an
        /// empty field. An id not listed here also gives an empty field.
        /// </summary>
        private void WriteValue(Person p, string categoryName, string course, ExportItem item, ref string line, bool addEmptyIfNotChecked) {
            if(item.Checked) {
                if(item.Id == "category") {
                    line += categoryName;
                } else if(item.Id == "license") {
                    line += p.License.ToString();
                } else if(item.Id == "name") {
                    line += p.Name;
                } else if(item.Id == "byear") {
                    line += p.BirthYear.ToString();
                } else if(item.Id == "card") {
                    line += p.CardNo.ToString();
                } else if(item.Id == "club") {
                    line += p.Club;
                } else if(item.Id == "compno") {
                    line += p.CompNo.ToString();
                } else if(item.Id == "course") {
                    line += course;
                } else if(item.Id == "first_name") {
                    line += Utilities.GetGivenName(p.Name);
                } else if(item.Id == "last_name") {
                    line += Utilities.GetFamilyName(p.Name);
                } else if(item.Id == "late") {
                    if(p.LateRegistered) {
                        line += GetString("LATE_FEE_LETTER.Text");
                    }
                } else if(item.Id == "loancard") {
                    if(p.LoanCard) {
                        line += GetString("LOAN_LETTER.Text");
                    }
                } else if(item.Id == "outsider") {
                    if(p.Outsider > 0) {
                        line += GetString("OUTSIDE_COMPETITION_LETTER.Text");
                    }
                } else if(item.Id == "resulttime") {
                    line += Utilities.GetTimeFromSeconds(p.ResultTime, true);
                } else if(item.Id == "starttime") {
                    line += Utilities.GetTimeFromTimeSpan(p.StartTime, true);
                } else if(item.Id == "days") {
                    line += p.Days;
                } else if(item.Id == "long_club_name") {
                    line += GetLongClubName(p.Club);
                }
                // The delimiter follows every written value, including the last, so each line ends
                // with it.
                line += textBoxDelimiter.Text;
            } else {
                if(addEmptyIfNotChecked) {
                    line += textBoxDelimiter.Text;
                }
            }
        }

        /// <summary>
        /// First finds the index of the last ticked column, then writes every column, padding
        /// unticked ones only before that index. Example with delimiter "," and columns category
        /// (ticked), license, name (ticked), club: last is 2, so the line is "H21," then "," for
        /// license, then "Ann,", then nothing for club, giving "H21,,Ann,". With no ticked column
        /// the result is "". It reads the list box and text box directly, not the Items or
        /// Delimiter properties.
        /// </summary>
        public string FormatLine(Person person, string categoryName, string course) {
            int last = 0;
            int ind = 0;
            foreach(ExportItem item in checkedListBoxExportItems.Items) {
                if(item.Checked) {
                    last = ind;
                }
                ind++;
            }
            string s = "";
            ind = 0;
            foreach(ExportItem item in checkedListBoxExportItems.Items) {
                WriteValue(person, categoryName, course, item, ref s, ind < last);
                ind++;
            }
            return s;
        }

        /// <summary>
        /// Looks up localized text in the "Stringtable" table for the dialog's language code.
        /// </summary>
        private string GetString(string name) {
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        /// <summary>
        /// A tick change counts as a manual change and selects the custom set, except while
        /// LoadPredefinedSet runs with noUpdate set. The new state is stored on the ExportItem at
        /// the selected index, because that flag, not the list box state, drives IsSelected,
        /// FormatLine and SaveItems. If that item came from a predefined set, the set's own item
        /// changes too. Errors, such as having no selection, are swallowed.
        /// </summary>
        private void checkedListBoxExportItems_ItemCheck(object sender, ItemCheckEventArgs e) {
            try {
                if(!noUpdate) {
                    comboBoxSet.SelectedItem = setCustom;
                }
                if(e.NewValue == CheckState.Checked) {
                    ((ExportItem)checkedListBoxExportItems.Items[checkedListBoxExportItems.SelectedIndex]).Checked = true;
                } else {
                    ((ExportItem)checkedListBoxExportItems.Items[checkedListBoxExportItems.SelectedIndex]).Checked = false;
                }
                // Any tick change in multi-day mode returns the import mode to adding only.
                DisableMultidayUpdate();
            } catch(Exception) {
                // ignore
            }
        }

        /// <summary>
        /// Save settings
        /// </summary>
        private void SaveItems() {
            // Stores the delimiter, then each column's 1-based position and tick through
            // FormatValue, so the next LoadExportItems rebuilds the same layout. For example, a
            // ticked column in third place is stored as "3_1". The same loop builds Items. On
            // import long_club_name is not in the list, so its stored entry keeps its earlier
            // value.
            try {
                Settings settings = new Settings();
                Section section = settings.GetSection("export");
                section.SetEntryValue("delimiter", textBoxDelimiter.Text);
                items = new List<ExportItem>();
                for(int l = 0; l < checkedListBoxExportItems.Items.Count; l++) {
                    ExportItem item = (ExportItem)checkedListBoxExportItems.Items[l];
                    items.Add(item);
                    section.SetEntryValue(item.Id, FormatValue(l + 1, item.Checked));
                }
            } catch(Exception) {
                // Ignore errors
                items = null;
            }
        }

        /// <summary>
        /// Replaces the list with the set's columns in the set's order with their default ticks,
        /// then takes the set's delimiter. Items are keyed by position and read for 1 to 17 (16 on
        /// import), so a set with fewer items throws and the combo box handler restores defaults.
        /// The set's own ExportItem objects go into the list, not copies.
        /// </summary>
        private void LoadPredefinedSet(PredefinedSet set) {
            noUpdate = true;
            checkedListBoxExportItems.Items.Clear();
            Dictionary<int, ExportItem> stored = new Dictionary<int,ExportItem>();
            for(int i = 0; i < set.Items.Count; i++) {
                stored.Add(i + 1, set.Items[i]);
            }

            int maimExportItems = 17;
            if(!export) {
                maimExportItems--;
            }
            for(int i = 1; i <= maimExportItems; i++) {
                ExportItem item = stored[i];
                checkedListBoxExportItems.Items.Add(item, item.Checked);
            }

            textBoxDelimiter.Text = set.Delimiter;
            noUpdate = false;
        }

        /// <summary>
        /// Erstellt ein Value
        /// </summary>
        /// <param name="index"></param>
        /// <param name="selected"></param>
        /// <returns>ganze Value</returns>
        private string FormatValue(int index, bool selected) {
            // Builds the "position_tick" string that GetOrder and GetSelected read back: index 4
            // with selected true gives "4_1".
            if(selected) {
                return string.Format("{0}_{1}", index, 1);
            } else {
                return string.Format("{0}_{1}", index, 0);
            }
        }

        /// <summary>
        /// A null selection makes the cast-and-count throw; the catch rebuilds the default list and
        /// selects the custom set. A set with no columns, such as the custom set, keeps the current
        /// list.
        /// </summary>
        private void comboBoxSet_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if((comboBoxSet.SelectedItem as PredefinedSet).Items.Count > 0) {
                    LoadPredefinedSet(comboBoxSet.SelectedItem as PredefinedSet);
                }
                EnableMultidayUpdate();
            } catch(Exception) {
                RestoreDefaults();
                comboBoxSet.SelectedItem = setCustom;
            }
        }

        /// <summary>
        /// Once the form is shown, the title passed to the constructor replaces the caption from
        /// resources.
        /// </summary>
        private void CompetitorExportForm_Shown(object sender, EventArgs e) {
            Text = title;
        }

        /// <summary>
        /// Maps a club's short name to its full name using the clubs from the register database,
        /// loaded once and cached. With no database or no clubs, the cache stays empty for the life
        /// of the form. The first club whose Acronym equals the text wins; with no match the input
        /// is returned unchanged.
        /// </summary>
        private string GetLongClubName(string club) {
            var l_result = club;

            if(_runnerRegisterClubs == null) {
                _runnerRegisterClubs = new List<RunnerRegisterClub>();
                if(_rdb != null) {
                    var l_clubsFromLdb = _rdb.GetAllClubsFromLDB();
                    if(l_clubsFromLdb != null && l_clubsFromLdb.Any()) {
                        _runnerRegisterClubs.AddRange(l_clubsFromLdb);
                    }
                }
            }

            var l_match = _runnerRegisterClubs.FirstOrDefault(c=>c.Acronym == club);
            if(l_match != null) {
                l_result = l_match.FullName;
            }
            return l_result;
        }
    }
}
