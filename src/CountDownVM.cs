/*
 * Holds countdown display state for binding: a time text and four flags. Each setter stores a new
 * value and raises PropertyChanged with the property's name. It returns early when the value is
 * unchanged, so repeated assignments of the same value cause no UI update.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Rain
{
    /// <summary>
    /// 倒计时 ViewModel
    /// </summary>
    public class CountDownVM : INotifyPropertyChanged
    {
        private string _CDTime;

        private bool _isSend;

        private bool _ended;

        private bool _hasLimit;

        private bool _almostEnd;

        /// <summary>
        /// The text is stored as given; no formatting or parsing happens here.
        /// </summary>
        public string CDTime
        {
            get
            {
                return _CDTime;
            }
            set
            {
                // String == compares contents, so equal text, or null over null, raises nothing.
                if (value == _CDTime)
                {
                    return;
                }

                _CDTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CDTime"));
                return;
            }
        }

        public bool IsSend
        {
            get
            {
                return _isSend;
            }
            set
            {
                if (value == _isSend)
                {
                    return;
                }

                _isSend = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsSend"));
                return;
            }
        }

        public bool Ended
        {
            get
            {
                return _ended;
            }
            set
            {
                if (value == _ended)
                {
                    return;
                }

                _ended = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Ended"));
                return;
            }
        }

        public bool HasLimit
        {
            get
            {
                return _hasLimit;
            }
            set
            {
                if (value == _hasLimit)
                {
                    return;
                }

                _hasLimit = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HasLimit"));
                return;
            }
        }

        public bool AlmostEnd
        {
            get
            {
                return _almostEnd;
            }
            set
            {
                if (value == _almostEnd)
                {
                    return;
                }

                _almostEnd = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AlmostEnd"));
                return;
            }
        }

        /// <summary>
        /// Raised synchronously on whichever thread assigned the property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so other code can raise a change for any name. The handler is copied to a local
        /// first so an unsubscribe on another thread between the null check and the call cannot
        /// cause a NullReferenceException.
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
