/*
 * Runs an action on the UI thread: at once when already there, otherwise queued with
 * BeginInvoke on the application's dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace ObriRio.WpfControls.Helpers
{
    public static class SmartDispatcher
    {
        public static void BeginInvoke(Action action)
        {
            Dispatcher dispatcher = Application.Current != null ? Application.Current.Dispatcher : null;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
