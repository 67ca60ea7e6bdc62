/*
 * Raises PropertyChanged named "IsVisible" only when the flag really changes, so bound overlays
 * react once per change.
 */
using System.ComponentModel;

namespace Rain
{
    /// <summary>
    /// Base of the overlay view models: a visibility flag that bindings follow.
    /// </summary>
    public class BaseVM : INotifyPropertyChanged
    {
        private bool _isVisible;

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (value != _isVisible)
                {
                    _isVisible = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsVisible"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so derived view models can announce their own properties; with no subscriber it
        /// does nothing.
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
