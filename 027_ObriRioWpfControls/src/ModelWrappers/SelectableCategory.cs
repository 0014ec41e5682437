/*
 * A category in the raffle dialog's category list, with a check box state and whether start
 * times have already been drawn for it.
 */
using ObriRio.DataAccessLayer;
using SimpleMvvmToolkit;

namespace ObriRio.WpfControls.ModelWrappers
{
    public class SelectableCategory : ModelBase<SelectableCategory>
    {
        public SelectableCategory(Category category, bool hasStartTimes)
        {
            Category = category;
            HasStartTimes = hasStartTimes;
        }

        public Category Category { get; private set; }

        /// <summary>
        /// True when persons of the category already have start times.
        /// </summary>
        public bool HasStartTimes { get; private set; }

        public string Name => Category.Name;

        /// <summary>
        /// Called when the category's start times change; refreshes the shown name and state.
        /// </summary>
        public void UpdateName(bool hasStartTimes)
        {
            HasStartTimes = hasStartTimes;
            NotifyPropertyChanged(m => m.HasStartTimes);
            NotifyPropertyChanged(m => m.Name);
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                NotifyPropertyChanged(m => m.IsSelected);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
