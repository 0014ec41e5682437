/*
 * Two small holder types back export choices. PredefinedSet keeps a named, ordered list of
 * ExportItem entries together with the field delimiter that goes with them. EncodingItem pairs a
 * display name with a text Encoding. Both override ToString to return only their name, so string
 * conversion shows that name.
 */
using System.Collections.Generic;
using System.Text;

namespace ObriRio.PreRaceClient {
    internal class PredefinedSet {
        #region Fields (2) 

        private string name;
        private List<ExportItem> items; 
        /// <summary>
        /// The "," initializer never survives construction, because the only constructor assigns
        /// delimiter from its argument whatever that argument is.
        /// </summary>
        private string delimiter = ",";

        #endregion Fields 

        #region Constructors (1) 

        public PredefinedSet(string name, string delimiter) {
            this.name = name;
            this.delimiter = delimiter;
            items = new List<ExportItem>();
        }

        #endregion Constructors 

        #region Properties (2) 

        public string Delimiter {
            get { return delimiter; }
        }

        /// <summary>
        /// This returns the list object itself, so adding or removing through it changes the set
        /// directly, the same as calling Add.
        /// </summary>
        public List<ExportItem> Items {
            get { return items; }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        public void Add(ExportItem item) {
            items.Add(item);
        }

        public override string ToString() {
            return name;
        }

        #endregion Methods 
    }

    /// <summary>
    /// Name and Encoding have private setters and are set only in the constructor, so an instance
    /// doesn't change after it is built.
    /// </summary>
    public class EncodingItem {
        #region Constructors (1) 

        public EncodingItem(string name, Encoding encoding) {
            Name = name;
            Encoding = encoding;
        }

        #endregion Constructors 

        #region Properties (2) 

        public Encoding Encoding {
            get;
            private set;
        }

        public string Name {
            get;
            private set;
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        public override string ToString() {
            return Name;
        }

        #endregion Methods 
    }
}
