/*
 * Holds one menu entry for data binding: a UI element, a command string and display data. Setting
 * TKey or PKey looks up the title text or the icon bitmap through the add-in's language helper.
 * Every property setter raises PropertyChanged so bound views refresh. TKey, PKey and Icon raise
 * it on every assignment; the others raise it only when the value differs.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;

namespace Rain
{
    public class MenuItem : INotifyPropertyChanged
    {
        public UIElement Control;
        public string Command;
        public BaseVM MenuVM;
        private string _tKey;
        private string _title;
        private string _pKey;
        private Bitmap _icon;
        private int _unreadNum;
        private bool _alwaysShown;

        /// <summary>
        /// always defaults to true. Because the field starts false, the default takes the
        /// AlwaysShown setter's change path during construction, though no handler can be attached
        /// yet.
        /// </summary>
        public MenuItem(string tkey, string pkey,UIElement ele ,string cmd,bool always=true)
        {
            this.TKey = tkey;
            this.PKey = pkey;
            this.Control = ele;
            this.Command = cmd;
            this.AlwaysShown = always;
        }
        public string TKey
        {
            get { return _tKey; }
            set
            {
              
                   this._tKey = value;
                   OnPropertyChanged(new PropertyChangedEventArgs("TKey"));
                   // A null or empty key leaves Title as it was instead of looking up text.
                   if (!string.IsNullOrEmpty(this._tKey))
                   {
                       this.Title = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableValue(this._tKey);
                   }
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                if (value != this._title)
                {
                    this._title = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Title"));
                }
            }
        }

        public string PKey
        {
            get { return _pKey; }
            set
            {
                this._pKey = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PKey"));
                // Same rule as TKey: an empty key keeps the previous Icon.
                if (!string.IsNullOrEmpty(this._pKey))
                {
                    this.Icon = Globals.ThisAddIn.LanguageHelperObj.GetMsgLableBitmap(this._pKey);
                }
            }
        }

        public Bitmap Icon
        {
            get { return _icon; }
            set {
            
                this._icon = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Icon"));
            }
        }
        
        public int UnreadNum
        {
            get { return _unreadNum; }
            set {
                if(value!=this._unreadNum)
                {
                    this._unreadNum = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnreadNum"));
                }
               
            }
        }

        public bool AlwaysShown
        {
            get { return _alwaysShown; }
            set {
                if(value!=this._alwaysShown)
                {
                    this._alwaysShown = value;
                   OnPropertyChanged(new PropertyChangedEventArgs("AlwaysShown"));
                }
               
            }
        }


        /// <summary>
        /// Reuses the entry for another state. The keys and command are replaced, which reloads
        /// Title and Icon, while a null ele keeps the current Control.
        /// </summary>
        public void SetSwitch(string tkey, string pkey, string cmd, UIElement ele = null)
        {
            this.TKey = tkey;
            this.PKey = pkey;
            this.Command = cmd;
            if (ele != null)
            {
                this.Control = ele;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given arguments when any handler is attached; each
        /// setter passes its own property name.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
    }
}
