using System;
using System.Runtime.InteropServices;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Rain
{
    /// <summary>
    /// Win32 helpers for the slide show window and the overlay windows above it.
    /// </summary>
    public static class WndUtils
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern bool GetClientRect(IntPtr hWnd, ref Rect rect);

        /// <summary>
        /// Gives the keyboard focus back to the slide show, so its keys work again.
        /// </summary>
        public static void SlideShowWindowActivate(PowerPoint.SlideShowWindow wnd)
        {
            SetForegroundWindow(new IntPtr(wnd.HWND));
        }

        /// <summary>
        /// Client area of the window in pixels; false when it cannot be read.
        /// </summary>
        public static bool GetClientRectSafe(IntPtr hWnd, ref Rect rect)
        {
            try
            {
                return GetClientRect(hWnd, ref rect);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Handle of the window that has the focus now.
        /// </summary>
        public static int GetCurrentHWND()
        {
            return GetForegroundWindow().ToInt32();
        }
    }
}
