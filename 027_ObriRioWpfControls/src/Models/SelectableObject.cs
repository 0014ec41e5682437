/*
 * A row of the list selection view: the original object, the text shown for it and whether it is
 * checked.
 */
using SimpleMvvmToolkit;

namespace ObriRio.WpfControls.Models
{
    public class SelectableObject : ModelBase<SelectableObject>
    {
        public object Object { get; set; }
        public string Name { get; set; }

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
    }
}
