/*
 * Switches the UI language at run time. SetLanguage finds a listed language by culture name.
 * ChangeLanguage then sets the calling thread's culture and UI culture, makes LanguageResource and
 * PictureResource refresh their indexer bindings, raises ChangeLang, and records CurrentLanguage
 * and SelectedLanguage. GetMsgLableValue and GetMsgLableBitmap look up resources by key through
 * the same objects.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using System.Resources;
namespace Rain
{
    /// <summary>
    /// Plain data for one selectable language: culture name, display name and flag image path.
    /// </summary>
    public class EdsLanguage
    {
        public EdsLanguage(string cultureName, string languageName, string flagIcon)
        {
            this.CultureName = cultureName;
            this.LanguageName = languageName;
            this.FlagIcon = flagIcon;
        }
        public String LanguageName { get; set; }
        public String FlagIcon { get; set; }
        public String CultureName { get; set; }
    }
    public class ObservableResources : INotifyPropertyChanged
    {
        #region Properties

        // Declare the PropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;

        public string this[string resourceName]
        {
            get
            {
                // GetString with no culture argument uses the current thread's UI culture, and it
                // returns null for a missing key.
                return Properties.Resources.ResourceManager.GetString(resourceName);
            }
        }

        #endregion

        #region Public Methods

        public void UpdateBindings()
        {
            if (this.PropertyChanged != null)
            {
                // "Item[]" is the name WPF uses for an indexer, so every [Key] binding on this
                // object re-reads its string.
                PropertyChanged(this, new PropertyChangedEventArgs("Item[]"));
            }
        }

        #endregion
    }
    /// <summary>
    /// 多语言支持
    /// </summary>
    public class LanguageHelper : INotifyPropertyChanged
    {
        public event EventHandler ChangeLang;
        public const string SelectedLanguagePropertyName = "SelectedLanguage";
        private EdsLanguage _selectedLang = null;
        protected void RaisePropertyChanged(string name)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(name));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            var eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, args);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableResources LanguageResource
        {
            get;
            set;
        }
        public ObservableObjectResources PictureResource
        {
            get;
            set;
        }

        public ICommand ChangeLanguageCommand { get; set; }
        /// <summary>
        /// Static, so it is shared by every LanguageHelper and holds the culture name applied last.
        /// </summary>
        public static string CurrentLanguage
        {
            get;
            private set;
        }


        public ObservableCollection<EdsLanguage> EdsLangList { get; private set; }
        public LanguageHelper()
        {
            this.LanguageResource = new ObservableResources();
            this.PictureResource = new ObservableObjectResources();
            this.EdsLangList = new ObservableCollection<EdsLanguage>();
            // Both zh-Hans and zh-CN, and both en-US and en, are listed, so SetLanguage accepts
            // either name of each pair.
            this.EdsLangList.Add(new EdsLanguage("zh-Hans", "简体中文", "/Images/flag_China.png"));
            this.EdsLangList.Add(new EdsLanguage("en-US", "English", "/Images/flag_UnitedStates.png"));
            this.EdsLangList.Add(new EdsLanguage("zh-CN", "简体中文", "/Images/flag_China.png"));
            this.EdsLangList.Add(new EdsLanguage("en", "English", "/Images/flag_UnitedStates.png"));
        }

        public EdsLanguage SelectedLanguage
        {
            get
            {
                return this._selectedLang;
            }
            set
            {
                // EdsLanguage does not override equality, so this compares references. Reselecting
                // the same instance raises nothing.
                if (this._selectedLang == value)
                {
                    return;
                }
                this._selectedLang = value;
                this.RaisePropertyChanged(SelectedLanguagePropertyName);
            }
        }

        public void SetLanguage(string lang)
        {
            // Null or empty input leaves the language unchanged. A name not in EdsLangList makes
            // First throw InvalidOperationException.
            if (String.IsNullOrEmpty(lang))
            {
                return;
            }
            ChangeLanguage(this.EdsLangList.First(p => p.CultureName == lang));
        }

        private void ChangeLanguage(EdsLanguage lang)
        {
            // Only the calling thread's cultures change. They are set before UpdateBindings so the
            // refreshed bindings read the new culture's resources.
            CultureInfo ci = new CultureInfo(lang.CultureName);
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            this.LanguageResource.UpdateBindings();
            this.PictureResource.UpdateBindings();
            if (this.ChangeLang != null)
            {
                // The culture name string is passed as the sender, and the event args are null.
                this.ChangeLang(lang.CultureName, null);
            }
            CurrentLanguage = lang.CultureName;
            this.SelectedLanguage = lang;

        }
        #region 消息文本匹配

        /// <summary>
        /// Rejects null, empty and whitespace-only labels.
        /// </summary>
        bool IsMsgLabelValidate(string msgLabel, bool isMessage = false)
        {
            if (String.IsNullOrWhiteSpace(msgLabel))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public string GetMsgLableValue(string msgLable, bool isMessage = true)
        {
            if (!IsMsgLabelValidate(msgLable, isMessage))
            {
                return "";
            }
            // An invalid label gives "" here, while a valid label missing from the resources gives
            // null.
            return LanguageResource[msgLable];
        }
        public System.Drawing.Bitmap GetMsgLableBitmap(string msgLable, bool isMessage = true)
        {
            if (!IsMsgLabelValidate(msgLable, isMessage))
            {
                return null;
            }
            // A resource that is not a Bitmap makes this cast throw InvalidCastException.
            return (System.Drawing.Bitmap)(PictureResource[msgLable]);
        }
        #endregion
    }
}
