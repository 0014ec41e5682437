using System;
using System.Collections;
using System.Windows.Forms;

namespace ObriRio.DrameTra {
    /// <summary>
    /// A "sortable" extension of the Windows Forms ComboBox
    /// </summary>
    public class SortableComboBox : ComboBox {
        private IComparer compareClass;

        /// <summary>
        /// Gets or sets the compare class.
        /// </summary>
        /// <value>The compare class.</value>
        public IComparer CompareClass {
            get { return compareClass; }
            set { compareClass = value; }
        }


        /// <summary>
        /// Creates a new sortable combobox.
        /// </summary>
        public SortableComboBox() {
            // The built-in sort is turned off so Sort can apply compareClass instead.
            this.Sorted = false; //we will do the sorting manually
        }

        /// <summary>
        /// Sorts the items currently in the combobox.
        /// </summary>
        public void DoSort() {
            this.Sort();
        }

        /// <summary>
        /// Performs the actual sorting algorithm.
        /// </summary>
        protected void Sort() {
            if (compareClass == null) {
                // With no comparer set, DefaultSort is used and is kept for later sorts.
                compareClass = new DefaultSort();
            }

            ArrayList tempList = new ArrayList();
            foreach (object o in this.Items) {
                tempList.Add(o);
            }

            // Items are cleared and added again only when there is something to sort.
            if (tempList.Count > 0) {
                tempList.Sort(compareClass);
                this.Items.Clear();
                this.Items.AddRange(tempList.ToArray());
            }
        }
    }

    /// <summary>
    /// An default sort class as a seperate class.
    /// </summary>
    public class DefaultSort : IComparer {

        public DefaultSort() {
        }

        public int Compare(object x, object y) {
            string a = x.ToString();
            string b = y.ToString();

            //check for integer
            int aInt = 0;
            try {
                // A text that is not a number stays 0, so it is compared as a string below.
                aInt = Convert.ToInt32(a);
            } catch { }
            int bInt = 0;
            try {
                bInt = Convert.ToInt32(b);
            } catch { }

            // Both texts above 0 are compared as numbers, so "9" sorts before "10".
            if (aInt > 0 && bInt > 0) {
                //sort with numbers
                if (aInt < bInt) {
                    return -1;
                } else if (aInt == bInt) {
                    return 0;
                }
                return 1;
            } else if (aInt > 0 && bInt < 0) {
                return -1;
            } else if (aInt < 0 && bInt > 0) {
                return 1;
            } else {
                //sort with strings
                return string.Compare(a, b, true);
            }
        }
    } //End Class

} //End Namespace
