/*
 * View model for a container window that exposes two visibility flags and a set of layout numbers
 * (slide area size and edges, plus a reference size defaulting to 1366 by 768), raising
 * PropertyChanged for each. The flags notify only when their value changes, while every numeric
 * property notifies on each assignment. Hide turns off the selected view model and can then hand
 * control back to the slide show through the owning window, which must be an NTWin.
 */
using System.Collections.Generic;
using System.Windows;


namespace Rain
{
    public class ContainerVM:System.ComponentModel.INotifyPropertyChanged
    {
        private List<BaseVM> _vmList;
        /// <summary>
        /// Cast to NTWin in ResetPointerType, so it must hold an NTWin before Hide is called with
        /// true.
        /// </summary>
        private System.Windows.Window Win;
        /// <summary>
        /// Plain field with no change notification; Hide dereferences it, so it has to be set
        /// first.
        /// </summary>
        public BaseVM SelectView;

        
        private bool _noticeBarVisible;
        private bool _navigateBtnVisible;

        private double _pptHeight;

        private double _pptWidth;

        private double _pptLeft;

        private double _pptTop;

        private double _pptRight;

        private double _pptBottom;

        /// <summary>
        /// Until assigned, bindings read a reference height of 768 and a width of 1366.
        /// </summary>
        private double _heightScale = 768;

        private double _widthScale = 1366;

        public ContainerVM()
        {
            _vmList = new List<BaseVM>();
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so repeated equal
        /// assignments cause no view updates.
        /// </summary>
        public bool NoticeBarVisible
        {
            get
            {
                return _noticeBarVisible;
            }

            set
            {
                if (value != _noticeBarVisible)
                {
                    _noticeBarVisible = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NoticeBarVisible"));
                }
            }
        }

        public bool NavigateBtnVisible
        {
            get
            {
                return _navigateBtnVisible;
            }

            set
            {
                if (value != _navigateBtnVisible)
                {
                    _navigateBtnVisible = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("NavigateBtnVisible"));
                }
            }
        }

        /// <summary>
        /// Unlike the flags, this raises PropertyChanged on every assignment, even with an equal
        /// value, so re-setting it makes bound views re-read it; the other numeric properties below
        /// behave the same.
        /// </summary>
        public double HeightScale
        {
            get
            {
                return _heightScale;
            }

            set
            {
                _heightScale = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HeightScale"));
            }
        }

        public double WidthScale
        {
            get
            {
                return _widthScale;
            }

            set
            {
                _widthScale = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("WidthScale"));
            }
        }

        public double PPTHeight
        {
            get
            {
                return _pptHeight;
            }

            set
            {
                _pptHeight = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PPTHeight"));
            }
        }

        public double PPTWidth
        {
            get
            {
                return _pptWidth;
            }

            set
            {
                _pptWidth = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PPTWidth"));
            }
        }

        public double PPTLeft
        {
            get
            {
                return _pptLeft;
            }

            set
            {
                _pptLeft = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PPTLeft"));
            }
        }

        public double PPTTop
        {
            get
            {
                return _pptTop;
            }

            set
            {
                _pptTop = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PPTTop"));
            }
        }

        public double PPTRight
        {
            get
            {
                return _pptRight;
            }

            set
            {
                _pptRight = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PPTRight"));
            }
        }

        public double PPTBottom
        {
            get
            {
                return _pptBottom;
            }

            set
            {
                _pptBottom = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PPTBottom"));
            }
        }


        public void Show(BaseVM selView)
        {
        }
        /// <summary>
        /// Always hides SelectView; passing true then also resets the slide show pointer and
        /// reactivates the slide show window.
        /// </summary>
        public void Hide(bool activateSlideShow)
        {
            this.SelectView.IsVisible = false;

            if (activateSlideShow)
                ResetPointerType();
        }

        /// <summary>
        /// The pointer reset happens before reactivation, and reactivation is skipped when the
        /// window reports no slide show handle.
        /// </summary>
        private void ResetPointerType()
        {
            ((NTWin)Win).ResetSlideShowPointerType();

            //有些窗口刷新换页时，会使放映窗口激活，导致其它应用程序滚动，需要再激活一次，从后台切过来的情况除外。
            if ((Win as NTWin).SlideShowWnd != null)
                WndUtils.SlideShowWindowActivate((Win as NTWin).SlideShowWnd);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so other code can raise notifications for this object; the null check skips
        /// raising when nothing is subscribed.
        /// </summary>
        public void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }

        }
    }
}
