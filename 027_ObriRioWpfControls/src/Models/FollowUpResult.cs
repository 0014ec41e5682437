/*
 * Holds one row of a followed competitor's result. Identity fields are plain properties set when
 * the row is created, while Position, ResultTime, Difference, CheckingStatus, Index and Now raise
 * change notifications. A bound row therefore updates in place when PersonsFollowerViewModel
 * copies new values onto it.
 */
using SimpleMvvmToolkit;
using System;

namespace ObriRio.WpfControls.Models
{
    public class FollowUpResult : ModelBase<FollowUpResult>
    {
        /// <summary>
        /// Key used to match incoming results to an existing row and to remove the person from the
        /// service.
        /// </summary>
        public int PersonId { get; set; }
        public string Category { get; set; }
        public string PersonName { get; set; }
        public int CompNo { get; set; }
        public string Club { get; set; }

        public bool DoUpdate { get; set; }
        

        /// <summary>
        /// Each notifying setter returns early on an equal value, so repeated identical updates
        /// raise no PropertyChanged.
        /// </summary>
        private int _position;
        public int Position
        {
            get { return _position; }
            set
            {
                if (_position == value) return;
                _position = value;
                NotifyPropertyChanged(m => m.Position);
            }
        }

        private string _resultTime;
        public string ResultTime
        {
            get { return _resultTime; }
            set
            {
                if (_resultTime == value) return;
                _resultTime = value;
                NotifyPropertyChanged(m => m.ResultTime);
            }
        }

        private string _difference;
        public string Difference
        {
            get { return _difference; }
            set
            {
                if (_difference == value) return;
                _difference = value;
                NotifyPropertyChanged(m => m.Difference);
            }
        }

        private int _checkingStatus;
        public int CheckingStatus
        {
            get { return _checkingStatus; }
            set
            {
                if (_checkingStatus == value) return;
                _checkingStatus = value;
                NotifyPropertyChanged(m => m.CheckingStatus);
            }
        }

        /// <summary>
        /// Zero-based row position, kept equal to the row's place in the list by the view model.
        /// </summary>
        private int _index;
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index == value) return;
                _index = value;
                NotifyPropertyChanged(m => m.Index);
            }
        }

        /// <summary>
        /// Time the result was produced; DateTime equality compares ticks, so only an identical
        /// tick count counts as unchanged.
        /// </summary>
        private DateTime _now;
        public DateTime Now
        {
            get { return _now; }
            set
            {
                if (_now == value) return;
                _now = value;
                NotifyPropertyChanged(m => m.Now);
            }
        }

    }
}
