/*
 * Holds one danmu entry as filled into DanmuRet's list. Message and Time raise PropertyChanged
 * only when their value changes, so views update in place; the id and avatar members are plain
 * auto-properties that notify nothing.
 */
using System.ComponentModel;

namespace Rain
{
    public class DanmuInfo : INotifyPropertyChanged
    {
        private string _message;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (value != _message)
                {
                    _message = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Message"));
                }
            }
        }

        /// <summary>
        /// Changes to this and the next two properties are not announced to bindings.
        /// </summary>
        public int User_id { get; set; }
        
        /// <summary>
        /// DanmuManager uses this as the dictionary key and as the paging cursor for the next
        /// request.
        /// </summary>
        public int ID { get; set; }

        public string User_avatar_46 { get; set; }
        private string _time;
        public string Time
        {
            get
            {
                return _time;
            }
            set
            {
                if (value != _time)
                {
                    _time = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Time"));
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising when no handler is attached.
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
