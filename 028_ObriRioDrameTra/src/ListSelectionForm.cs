/*
 * A Windows Forms dialog hosts a WPF list view and serves it as both the selection service and the
 * localization provider. The constructor sets DialogResult to Cancel and then passes itself to the
 * view. The view pulls the objects through GetObjectsForSelection and reports back through
 * OkClicked or CancelClicked. OK stores the chosen objects, sets AllSelected when the counts
 * match, sets DialogResult to OK and closes, while cancel closes with Cancel unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Localization;

namespace ObriRio.DrameTra
{
    // implements a form that uses wpf inside to show a list of objects in a listview
    public partial class ListSelectionForm : Form, IListSelectionService , ILocalizationProvider
    {
        IEnumerable<object> _objects;
        ILanguageProvider _language;
        public List<object> SelectedObjects { get; private set; }
        public bool AllSelected { get; private set; }

        public ListSelectionForm( IEnumerable<object> showObjects, ILanguageProvider language)
        {
            InitializeComponent();

            _objects = showObjects;
            _language = language;
            this.DialogResult = DialogResult.Cancel;
            this.listSelectionView.Create( this, this);
        }

        public IEnumerable<object> GetObjectsForSelection()
        {
            return _objects;
        }

        public void OkClicked(List<object> selectedObjects)
        {
            SelectedObjects = selectedObjects;
            // Only the counts are compared: three chosen out of three objects sets AllSelected,
            // while any smaller count leaves it false.
            if (selectedObjects.Count == _objects.Count())
            {
                AllSelected = true;
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        public void CancelClicked()
        {
            Close();
        }

        public string GetLocalizedControlString(string controlName)
        {
            // Control strings are looked up in the "ListSelectionForm" group under the control
            // name plus ".Text".
            return _language.GetFormString("ListSelectionForm", controlName + ".Text");
        }

        public string GetLocalizedString( string stringIdentifier )
        {
			return _language.GetString( stringIdentifier );
        }
    }
}
