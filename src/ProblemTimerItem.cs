/*
 * Holds one time entry for display binding: a time number, a translated unit label, an optional
 * icon and a send flag, each raising PropertyChanged when set. The unit key passed in is kept raw
 * in UnitKey, while Unit stores the text looked up through the add-in's language helper. NumScale
 * is stored unchanged.
 */
using System.ComponentModel;
using System.Drawing;
using System.Timers;

namespace Rain
{
    /// <summary>
    /// 答题器项
    /// </summary>
    public class ProblemTimerItem : INotifyPropertyChanged
    {
        private string _num;
        public TimeScale NumScale;

        /// <summary>
        /// 时间数字 显示用
        /// </summary>
        public string Num
        {
            get { return _num; }
            set
            {
                // Notifies only on a real change, so assigning the same text again raises no
                // event.
                if (value != _num)
                {
                    _num = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Num"));
                }
            }
        }

        private string _unit;
        /// <summary>
        /// PPT中配置的key
        /// </summary>
        public string UnitKey;
        /// <summary>
        /// 时间单位 显示用
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set
            {
                // Null or empty skips the language lookup and notifies even when the value is
                // unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    _unit = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Unit"));
                    return;
                }
                var newValue = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableValue(value);
                // Compares the translated text, not the key, so a different key that looks up to
                // the same text raises no event.
                if (newValue != _unit)
                {
                    _unit = newValue;
                    OnPropertyChanged(new PropertyChangedEventArgs("Unit"));
                }
            }
        }

        private Bitmap _icon;
        /// <summary>
        /// icon
        /// </summary>
        public Bitmap Icon
        {
            get { return _icon; }
            set
            {
                // Unlike the other setters, this notifies on every assignment, even of the same
                // bitmap.
                _icon = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Icon"));
            }
        }

        private bool _sendable;
        /// <summary>
        /// 是否可以发送
        /// </summary>
        public bool Sendable
        {
            get { return _sendable; }
            set
            {
                if (value != _sendable)
                {
                    _sendable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sendable"));
                }
            }
        }


        public ProblemTimerItem(string num, string unit, TimeScale numscale, Bitmap icon = null, bool send = true)
        {
            Num = num;
            // Set before Unit so the raw key stays available after Unit replaces it with display
            // text.
            UnitKey = unit;
            Unit = unit;
            NumScale = numscale;
            Sendable = send;
            // A null icon leaves _icon null and sends no Icon notification.
            if (icon != null)
            {
                Icon = icon;
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }

}
