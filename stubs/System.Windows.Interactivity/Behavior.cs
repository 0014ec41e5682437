/*
 * Stand-in for System.Windows.Interactivity's Behavior<T>: a behavior is attached to one element,
 * which it then reaches through AssociatedObject, and sets itself up in OnAttached.
 */
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }
}
