/*
 * Shows the time elapsed since Start as text, refreshed once a second by a Windows Forms timer and
 * driven through Start and Stop. Each tick works out the time again from the stored start time,
 * sets TimerText and flips ShowFirst.
 */
using ObriRio.WpfControls.Services;
using SimpleMvvmToolkit;
using System;
using System.Windows.Forms;

namespace ObriRio.WpfControls.ViewModels
{
    public class CompetitionRunningViewModel : ViewModelBase<CompetitionRunningViewModel>, ICompetitionRunningService
    {
        #region Fields

        private Timer _timer;
        private bool _timerRunning;
        private DateTime _startTime = DateTime.MinValue;
        private TimeSpan _totalElapsedTime = TimeSpan.Zero;
        private bool _showFirst;
        private string _timerText;
        #endregion

        #region Constructor

        public CompetitionRunningViewModel()
        {
            _timer = new Timer();
            _timer.Interval = 1000;
            _timer.Tick += _timer_Tick;
        }

        /// <summary>
        /// Fractional seconds and whole days are dropped. For example, 1:05:07.8 after the start
        /// becomes 01:05:07.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            var elapsed = DateTime.Now - _startTime;
            elapsed = new TimeSpan(elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
            TimerText = elapsed.ToString();
            // ShowFirst flips on every tick, so it changes once a second.
            ShowFirst = !ShowFirst;
        }

        #endregion

        #region Properties

        public bool ShowFirst
        {
            get { return _showFirst; }
            set
            {
                _showFirst = value;
                NotifyPropertyChanged(mv => mv.ShowFirst);
            }
        }

        public string TimerText
        {
            get { return _timerText; }
            set
            {
                _timerText = value;
                NotifyPropertyChanged(mv => mv.TimerText);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// A call while the timer is running is ignored, so the start time is not reset.
        /// </summary>
        public void Start()
        {
            if (!_timerRunning)
            {
                _startTime = DateTime.Now;
                _timer.Start();
                _timerRunning = true;
            }
        }

        /// <summary>
        /// Clearing the running flag lets the next Start take a new start time.
        /// </summary>
        public void Stop()
        {
            if (_timerRunning)
            {
                _timer.Stop();
                _timerRunning = false;
                _totalElapsedTime = TimeSpan.Zero;
            }
        }

        private void LoadDesignTimeData()
        {
            TimerText = "1:56:23";
        }

        #endregion
    }
}
