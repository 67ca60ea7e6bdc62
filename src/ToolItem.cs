using System.ComponentModel;

namespace Rain
{
    /// <summary>
    /// Bindable tool of the post and reply viewers: a label key, a picture key and an enabled flag.
    /// </summary>
    public class ToolItem : INotifyPropertyChanged
    {
        private string _tKey;
        private string _pKey;
        private bool _isEnabled = true;

        public ToolItem(string tkey, string pkey)
        {
            this.TKey = tkey;
            this.PKey = pkey;
        }

        /// <summary>
        /// Every assignment notifies, even when the key is unchanged, so a language switch
        /// refreshes the label.
        /// </summary>
        public string TKey
        {
            get { return _tKey; }
            set
            {
                this._tKey = value;
                OnPropertyChanged(new PropertyChangedEventArgs("TKey"));
            }
        }

        public string PKey
        {
            get { return _pKey; }
            set
            {
                this._pKey = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PKey"));
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (value != this._isEnabled)
                {
                    this._isEnabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsEnabled"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
    }
}
