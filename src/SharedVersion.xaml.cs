/*
 * WPF panel for a window that hosts a running slide show: it shows the signed-in user's name and
 * avatar and offers buttons to dismiss the window, start a lesson on the show, log out, or close
 * the show. SetParent must be called with the hosting window before any button is pressed, because
 * every handler casts that window to NTWin and reads its SlideShowWnd. The dismissing handlers
 * hide the window, copy SlideShowWnd to a local, null both stored references, and then act on the
 * local copy.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace Rain
{
    /// <summary>
    /// SharedVersion.xaml 的交互逻辑
    /// </summary>
    public partial class SharedVersion : UserControl,IWin
    {
        public LanguageHelper LHO;

        Window parentWin = null;

        public SharedVersion()
        {
            InitializeComponent();
            // The language helper comes from the control's XAML resources; SetLange repeats the
            // same call to pick up a later language change.
            LHO = this.Resources["LanguageHelper"] as LanguageHelper;
            LHO.SetLanguage(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);
        }

        public void SetLange()
        {
            LHO.SetLanguage(Globals.ThisAddIn.LanguageHelperObj.SelectedLanguage.CultureName);
        }

        public void Init(double width,double height)
        {
            this.Width = width;
            this.Height = height;
            // Falls back to Nickname when Name is null or empty.
            nameTb.Text = string.IsNullOrEmpty(Globals.ThisAddIn.ActiveUser.Name) ? Globals.ThisAddIn.ActiveUser.Nickname : Globals.ThisAddIn.ActiveUser.Name;
            // The avatar is drawn into a 240 by 240 System.Drawing bitmap, saved as JPEG to
            // memory, and reloaded from a copied byte array as a WPF BitmapImage.
            System.Drawing.Bitmap avatarBM = new System.Drawing.Bitmap(Utils.GenerateIconImage(Globals.ThisAddIn.ActiveUser.avatarImage, 240, 240));
            MemoryStream memory = new MemoryStream();
            avatarBM.Save(memory, System.Drawing.Imaging.ImageFormat.Jpeg);
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = new MemoryStream(memory.ToArray());
            bitmap.EndInit();
            this.avatar.Source = bitmap;
        }

        public void SetParent(Window win)
        {
            parentWin = win;
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            parentWin.Hide();
            ((NTWin)parentWin).ResetSlideShowPointerType();
            SlideShowWindow ssw = ((NTWin)parentWin).SlideShowWnd;
            ((NTWin)parentWin).p.SlideShowWnd = null;
            ((NTWin)parentWin).SlideShowWnd = null;
            // Uses the local copy because the stored references are already null at this point.
            ssw.Activate();
        }

        private void ButtonComfirm_Click(object sender, RoutedEventArgs e)
        {
            WndUtils.SlideShowWindowActivate(((NTWin)parentWin).SlideShowWnd);
            Globals.ThisAddIn.StartRainLesson(((NTWin)parentWin).SlideShowWnd);
        }

        private void ButtonLogout_Click(object sender, RoutedEventArgs e)
        {
            Globals.Ribbons.RainRibbon.LogoutOps();
            Globals.ThisAddIn.RainMessager.CloseConnection();
            parentWin.Hide();
            SlideShowWindow curWin = ((NTWin)parentWin).SlideShowWnd;
            ((NTWin)parentWin).p.SlideShowWnd = null;
            ((NTWin)parentWin).SlideShowWnd = null;
            curWin.View.Exit();
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            parentWin.Hide();
            SlideShowWindow curWin = ((NTWin)parentWin).SlideShowWnd;
            ((NTWin)parentWin).p.SlideShowWnd = null;
            ((NTWin)parentWin).SlideShowWnd = null;
            curWin.View.Exit();
        }
    }
}
