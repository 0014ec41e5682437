/*
 * Plain data objects behind the export settings: a named set of export fields with its delimiter,
 * a text encoding paired with a display name, and an export field with an id and an on/off flag.
 * Each class's ToString returns its name, so a control that shows objects through ToString
 * displays that name.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;

namespace ObriRio.PreRaceClient
{
    class PredefinedSet
    {
        #region Public member variables

        public string Delimiter { get { return delimiter; } }
        /// <summary>
        /// Returns the list field itself, so changes made by callers also change this set.
        /// </summary>
        public List<ExportItem> Items { get { return items; } }
        
        #endregion Public member variables


        #region private member variables

        private string name;
        private List<ExportItem> items;
        private string delimiter = ",";

        #endregion private member variables


        #region Constructor

        public PredefinedSet(string name, string delimiter)
        {
            this.name = name;
            this.delimiter = delimiter;
            items = new List<ExportItem>();
        }

        #endregion Constructor


        #region Public methods

        /// <summary>
        /// Appends without any check, so duplicates and null are kept, and items stay in the order
        /// they were added.
        /// </summary>
        public void Add(ExportItem item)
        {
            items.Add(item);
        }

        public override string ToString()
        {
            return name;
        }

        #endregion Public methods
    }





    public class EncodingItem
    {
        #region Public Properties

        public Encoding Encoding { get; private set; }

        public string Name { get; private set; }




        #endregion Public Properties

        #region Constructor
        public EncodingItem(string name, Encoding encoding)
        {
            this.Name = name;
            this.Encoding = encoding;
        }
        #endregion Constructor

        #region Public Methods
        public override string ToString()
        {
            return this.Name;
        }
        #endregion Public Methods
    }





    public class ExportItem
    {
        #region Private member variables

        private string id;
        private string name;
        private bool selected;

        #endregion


        #region Public Properties
        /// <summary>
        /// Reads and writes the flag given to the constructor as selected; the id and name cannot
        /// change after construction.
        /// </summary>
        public bool Checked
        {
            get { return selected; }
            set { selected = value; }
        }
        public string Id
        {
            get { return id; }
        }
        #endregion

        #region Constructor
        public ExportItem(string id, string name, bool selected)
        {
            this.id = id; 
            this.name = name;
            this.selected = selected;
        }
        #endregion

        #region Public methods
        public override string ToString()
        {
            return this.name;
        }
        #endregion
    }
}
