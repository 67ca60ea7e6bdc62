/*
 * Holds the display state of one picture-or-text item: content flags, a send switch, and zoom,
 * rotation and offset values. Every property except ID raises PropertyChanged with its own name,
 * and only when the new value differs. By default the picture is shown, sending and both scale
 * limits are enabled, the scale is 1.0, and there is no rotation or offset.
 */
using System.ComponentModel;

namespace Rain
{
    public class PicTextVM : INotifyPropertyChanged
    {
        private bool hasPic;
        private bool hasText;
        private bool showPic = true;
        private bool sendEnable = true;
        private double zoomScale = 1.0;
        private double rotateAngle = 0.0;
        private bool maxScaleEnable = true;
        private bool minScaleEnable = true;
        private double translateX = 0.0;
        private double translateY = 0.0;
        /// <summary>
        /// Plain auto-property, so changing ID raises no notification.
        /// </summary>
        public int ID { get; set; }
        public bool HasPic { get => hasPic; set { if (value != hasPic) { hasPic = value; OnPropertyChanged(new  PropertyChangedEventArgs("HasPic")); } } }
        public bool HasText { get => hasText; set { if (value != hasText) { hasText = value; OnPropertyChanged(new PropertyChangedEventArgs("HasText")); } } }
        public bool ShowPic { get => showPic; set { if (value != showPic) { showPic = value; OnPropertyChanged(new PropertyChangedEventArgs("ShowPic")); } } }
        public bool SendEnable { get => sendEnable; set { if (value != sendEnable) { sendEnable = value; OnPropertyChanged(new PropertyChangedEventArgs("SendEnable")); } } }
        /// <summary>
        /// Doubles compare exactly, so 1.0 and 1.0000001 differ and raise a change. NaN never
        /// equals itself, so assigning NaN raises on every set.
        /// </summary>
        public double ZoomScale { get => zoomScale; set { if (value != zoomScale) { zoomScale = value; OnPropertyChanged(new PropertyChangedEventArgs("ZoomScale")); } } }
        public double RotateAngle { get => rotateAngle; set { if (value != rotateAngle) { rotateAngle = value; OnPropertyChanged(new PropertyChangedEventArgs("RotateAngle")); } } }
        public bool MaxScaleEnable { get => maxScaleEnable; set { if (value != maxScaleEnable) { maxScaleEnable = value; OnPropertyChanged(new PropertyChangedEventArgs("MaxScaleEnable")); } } }
        public bool MinScaleEnable { get => minScaleEnable; set { if (value != minScaleEnable) { minScaleEnable = value; OnPropertyChanged(new PropertyChangedEventArgs("MinScaleEnable")); } } }
        public double TranslateX { get => translateX; set { if (value != translateX) { translateX = value; OnPropertyChanged(new PropertyChangedEventArgs("TranslateX")); } } }
        public double TranslateY { get => translateY; set { if (value != translateY) { translateY = value; OnPropertyChanged(new PropertyChangedEventArgs("TranslateY")); } } }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local so an unsubscribe between the null check and the call
        /// cannot make it null.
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
