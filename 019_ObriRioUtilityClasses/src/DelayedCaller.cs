// Runs an action once after a delay; a new call replaces a still pending one (used by 031 RelayRepairControl to forget the last card number).
using System;
using System.Threading;

namespace ObriRio.UtilityClasses
{
    public class DelayedCaller : IDisposable
    {
        private readonly object sync = new object();
        private Timer timer;
        private Action pendingAction;
        private bool disposed;

        /// <summary>
        /// Calls the action once after delayMilliseconds on a thread-pool thread. A call made
        /// before the delay has passed restarts the delay with the new action.
        /// </summary>
        public void CallWithDelay(int delayMilliseconds, Action action)
        {
            lock (sync)
            {
                if (disposed) return;
                pendingAction = action;
                if (timer == null)
                    timer = new Timer(OnTimer, null, delayMilliseconds, Timeout.Infinite);
                else
                    timer.Change(delayMilliseconds, Timeout.Infinite);
            }
        }

        private void OnTimer(object state)
        {
            Action action;
            lock (sync)
            {
                if (disposed) return;
                action = pendingAction;
                pendingAction = null;
            }
            if (action != null) action();
        }

        public void Dispose()
        {
            lock (sync)
            {
                if (disposed) return;
                disposed = true;
                pendingAction = null;
                if (timer != null) timer.Dispose();
                timer = null;
            }
        }
    }
}
