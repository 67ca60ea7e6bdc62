/*
 * Every property setter compares the new value with the stored one and raises PropertyChanged only
 * when it really changes, so assigning the same value twice sends one notification. StatusClear
 * returns the object to a blank state before a caller shows the next panel. The class holds no
 * timer: SecondCount falls only when its owner assigns it. A new instance starts with null texts,
 * but StatusClear sets them to empty strings; the setters treat the two as different, so the first
 * StatusClear raises changes for every text.
 */
using System.ComponentModel;

namespace Rain
{
    /// <summary>
    /// The send-confirm overlay: one of four panels (confirm, sending, success, failed) with its
    /// texts, and the seconds left before the success or failure panel closes itself.
    /// </summary>
    public class SendConfirmVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Starting value of the countdown. It sets the initial _secondCount and is restored by
        /// StatusClear, so every new success or failure panel starts again from 2.
        /// </summary>
        private const int SecondStart = 2;
        private string _confirmText;
        private string _confirmTip;
        private bool _confirmVisible;
        private string _sendingText;
        private string _sendingTip;
        private bool _sendingVisible;
        private bool _successVisible;
        private bool _failedVisible;
        /// <summary>
        /// Starts at SecondStart so a fresh instance shows the same countdown as one just cleared.
        /// </summary>
        private int _secondCount = SecondStart;

        public string ConfirmText
        {
            get { return _confirmText; }
            set
            {
                // The != operator on strings compares their contents, so setting equal text raises
                // nothing, while null and "" count as different.
                if (value != _confirmText)
                {
                    _confirmText = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConfirmText"));
                }
            }
        }

        public string ConfirmTip
        {
            get { return _confirmTip; }
            set
            {
                if (value != _confirmTip)
                {
                    _confirmTip = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConfirmTip"));
                }
            }
        }

        public bool ConfirmVisible
        {
            get { return _confirmVisible; }
            set
            {
                if (value != _confirmVisible)
                {
                    _confirmVisible = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ConfirmVisible"));
                }
            }
        }

        public string SendingText
        {
            get { return _sendingText; }
            set
            {
                if (value != _sendingText)
                {
                    _sendingText = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SendingText"));
                }
            }
        }

        public string SendingTip
        {
            get { return _sendingTip; }
            set
            {
                if (value != _sendingTip)
                {
                    _sendingTip = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SendingTip"));
                }
            }
        }

        public bool SendingVisible
        {
            get { return _sendingVisible; }
            set
            {
                if (value != _sendingVisible)
                {
                    _sendingVisible = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SendingVisible"));
                }
            }
        }

        public bool SuccessVisible
        {
            get { return _successVisible; }
            set
            {
                if (value != _successVisible)
                {
                    _successVisible = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SuccessVisible"));
                }
            }
        }

        public bool FailedVisible
        {
            get { return _failedVisible; }
            set
            {
                if (value != _failedVisible)
                {
                    _failedVisible = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FailedVisible"));
                }
            }
        }

        public int SecondCount
        {
            get { return _secondCount; }
            set
            {
                if (value != _secondCount)
                {
                    _secondCount = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SecondCount"));
                }
            }
        }

        /// <summary>
        /// Hides every panel, empties the texts and restarts the countdown, so each caller sets
        /// only the panel and texts it shows.
        /// </summary>
        public void StatusClear()
        {
            // Each assignment raises its own notification, so a listener can see up to nine events
            // in this order: panels are hidden first, then the texts are emptied, then the
            // countdown is reset.
            ConfirmVisible = false;
            SendingVisible = false;
            SuccessVisible = false;
            FailedVisible = false;
            ConfirmText = "";
            ConfirmTip = "";
            SendingText = "";
            SendingTip = "";
            SecondCount = SecondStart;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so code outside the class can raise a notification by hand. With no subscribers
        /// it does nothing.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }
}
