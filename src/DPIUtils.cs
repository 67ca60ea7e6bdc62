using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Rain
{
    /// <summary>
    /// DPI of the monitor that shows a window, set by SetWin from a point of the window.
    /// </summary>
    public static class DPIUtils
    {
        private const uint MONITOR_DEFAULTTONEAREST = 2;
        private const int MDT_EFFECTIVE_DPI = 0;

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(POINT pt, uint dwFlags);

        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr hmonitor, int dpiType, out uint dpiX, out uint dpiY);

        public static float DpiX { get; private set; } = 96F;
        public static float DpiY { get; private set; } = 96F;

        /// <summary>
        /// x and y are in pixels. Where the monitor DPI cannot be read (before Windows 8.1), the
        /// DPI of the desktop is used.
        /// </summary>
        public static void SetWin(float x, float y)
        {
            try
            {
                uint dpiX, dpiY;
                IntPtr monitor = MonitorFromPoint(new POINT { X = (int)x, Y = (int)y }, MONITOR_DEFAULTTONEAREST);
                if (GetDpiForMonitor(monitor, MDT_EFFECTIVE_DPI, out dpiX, out dpiY) == 0)
                {
                    DpiX = dpiX;
                    DpiY = dpiY;
                    return;
                }
            }
            catch { }
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                DpiX = g.DpiX;
                DpiY = g.DpiY;
            }
        }
    }
}
