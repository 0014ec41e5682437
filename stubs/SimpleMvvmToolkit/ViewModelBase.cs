// Stand-in for SimpleMvvmToolkit: view-model base with lambda-based PropertyChanged notification.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SimpleMvvmToolkit
{
    public abstract class ViewModelBase<TViewModel> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the name of the member the expression selects, e.g. mv => mv.TimerText.
        /// </summary>
        protected virtual void NotifyPropertyChanged<TResult>(Expression<Func<TViewModel, TResult>> property)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(ModelBase<TViewModel>.GetPropertyName(property)));
            }
        }
    }
}
