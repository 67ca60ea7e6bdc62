/*
 * View model for one paper's publish and result state. The flags, CDTime and Duration raise
 * PropertyChanged only when their value changes. Deadline and PublishTime also parse their text
 * with the exact format "yyyy-MM-dd HH:mm:ss" into the public DateTime fields, and PublishTime
 * copies its time part into PublishShortTime. CanCollect is the inverse of IsCollected.
 */
using System;
using System.ComponentModel;

namespace Rain
{
    public class PaperResVM: INotifyPropertyChanged
    {
        /// <summary>
        /// These are plain public fields, so their updates raise no notification and WPF bindings
        /// cannot target them.
        /// </summary>
        public DateTime DeadlineDate;
        public DateTime LocalPublishTime;
        public DateTime PublishDateTime;

        private bool _isPieVisible;
        public bool IsPieVisible { 
            get { return _isPieVisible; }
            set { if (value != _isPieVisible) { _isPieVisible = value; OnPropertyChanged(new PropertyChangedEventArgs("IsPieVisible")); } }
        }

        private bool _hasResult;
        public bool HasResult
        {
            get { return _hasResult; }
            set { if (value != _hasResult) { _hasResult = value; OnPropertyChanged(new PropertyChangedEventArgs("HasResult")); } }
        }
        
        private bool _noTurnin;
        public bool NoTurnin
        {
            get { return _noTurnin; }
            set { if (value != _noTurnin) { _noTurnin = value; OnPropertyChanged(new PropertyChangedEventArgs("NoTurnin")); } }
        }

        private bool _failed;
        public bool Failed
        {
            get { return _failed; }
            set { if (value != _failed) { _failed = value; OnPropertyChanged(new PropertyChangedEventArgs("Failed")); } }
        }

        private bool _isCollected;
        public bool IsCollected
        {
            get { return _isCollected; }
            // Also raises CanCollect, because that property is computed from _isCollected and has
            // no setter of its own.
            set { if (value != _isCollected) { _isCollected = value; OnPropertyChanged(new PropertyChangedEventArgs("IsCollected")); OnPropertyChanged(new PropertyChangedEventArgs("CanCollect")); } }
        }

        public bool CanCollect
        {
            get { return !(_isCollected); }
        }

        private string _CDTime;
        public string CDTime
        {
            get
            {
                return _CDTime;
            }
            set
            {
                if (value == this._CDTime)
                {
                    return;
                }

                this._CDTime = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("CDTime"));
            }
        }

        private string _deadline;
        public string Deadline
        {
            get
            {
                return _deadline;
            }
            set
            {
                if (value != this._deadline)
                {
                    this._deadline = value;
                    // Assigning null stores it but leaves DeadlineDate as before and raises no
                    // PropertyChanged.
                    if (this._deadline != null)
                    {
                        // A null provider means the current culture is used. Text that does not
                        // match the format throws FormatException after _deadline has already
                        // changed.
                        this.DeadlineDate = DateTime.ParseExact(this._deadline, "yyyy-MM-dd HH:mm:ss", null);
                        this.OnPropertyChanged(new PropertyChangedEventArgs("Deadline"));
                    }
                }
            }
        }

        private string _duration;
        public string Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                if (value != this._duration)
                {
                    this._duration = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Duration"));
                }
            }
        }

        private string _publishTime;
        public string PublishTime
        {
            get
            {
                return _publishTime;
            }
            set
            {
                if (value != this._publishTime)
                {
                    this._publishTime = value;
                    // Expects non-null text, since Split runs before any check. Exactly one space
                    // gives two parts, and the second becomes PublishShortTime. Any other text
                    // leaves PublishShortTime as it was.
                    string[] arr = this._publishTime.Split(' ');
                    if(arr.Length == 2)
                    {
                        this.PublishShortTime = arr[1];
                    }
                    // Runs after PublishShortTime is set. On a FormatException, _publishTime and
                    // PublishShortTime keep the new text while PublishDateTime keeps the old
                    // value.
                    this.PublishDateTime = DateTime.ParseExact(this._publishTime, "yyyy-MM-dd HH:mm:ss", null);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PublishTime"));
                }
            }
        }

        private string _publishShortTime;
        public string PublishShortTime
        {
            get
            {
                return _publishShortTime;
            }
            set
            {
                if (value != this._publishShortTime)
                {
                    this._publishShortTime = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("PublishShortTime"));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so other code can raise notifications. The handler is copied to a local first so
        /// it cannot become null between the check and the call.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }
    }
}
