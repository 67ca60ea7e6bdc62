/*
 * Holds the curtain's current bullet comment text and its ID. Each setter raises PropertyChanged
 * with the property's name only when the value actually changes.
 */
using System.ComponentModel;

namespace Rain
{
    /// <summary>
    /// The bullet comment shown large on the curtain, with its ID for the way back to the list.
    /// </summary>
    public class DanmuVM : INotifyPropertyChanged
    {
        private string _danmu;
        private int _id;

        public string Danmu
        {
            get { return _danmu; }
            set
            {
                // Strings compare by value, so setting equal text again raises nothing, while null
                // and "" count as different.
                if (value != _danmu)
                {
                    _danmu = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Danmu"));
                }
            }
        }

        public int ID
        {
            get { return _id; }
            set
            {
                // ID starts at 0, so assigning 0 to a fresh instance raises no change.
                if (value != _id)
                {
                    _id = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ID"));
                }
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
