/*
 * The constructor hooks the window's HwndSource, and Regist registers each combination under its
 * own id. WndProc decodes every WM_HOTKEY into one Forms.Keys value and passes it to KeyCallBack.
 * Dispose unregisters the ids that succeeded and removes the hook, so it must run while the
 * window's handle is still valid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Rain
{
    /// <summary>
    /// System-wide hot keys registered on a WPF window. Each WM_HOTKEY raises KeyCallBack with
    /// the key combined with its modifiers (for example F6 | Shift | Control | Alt).
    /// </summary>
    public class HotKeys : IDisposable
    {
        /// <summary>
        /// The callback may set handled to true to stop later hooks and the window from processing
        /// the message.
        /// </summary>
        public delegate void HotKeyCallBackHanlder(Forms.Keys vk, ref bool handled);

        /// <summary>
        /// The values match the RegisterHotKey modifier bits and the low word of WM_HOTKEY's
        /// lParam.
        /// </summary>
        [Flags]
        public enum KeyModifierKeys
        {
            MOD_ALT = 0x1,
            MOD_CONTROL = 0x2,
            MOD_SHIFT = 0x4
        }

        public event HotKeyCallBackHanlder KeyCallBack;

        private const int WM_HOTKEY = 0x0312;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private readonly HwndSource _source;
        private readonly List<int> _ids = new List<int>();

        /// <summary>
        /// The window must be loaded, so that it has a handle.
        /// </summary>
        public HotKeys(Window window)
        {
            _source = HwndSource.FromHwnd(new WindowInteropHelper(window).Handle);
            _source.AddHook(WndProc);
        }

        public void Regist(KeyModifierKeys modifiers, Forms.Keys vk)
        {
            // Ids count up from 1 over successful registrations only. A failed registration, such
            // as a combination already taken, adds nothing, so the next call reuses that id.
            int id = _ids.Count + 1;
            if (RegisterHotKey(_source.Handle, id, (uint)modifiers, (uint)vk))
            {
                _ids.Add(id);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY && KeyCallBack != null)
            {
                long lp = lParam.ToInt64();
                // The low word holds the modifiers and the high word the virtual key;
                // Shift+Control with F6 gives modifiers 0x6 and is reported as F6 | Shift |
                // Control.
                KeyModifierKeys modifiers = (KeyModifierKeys)(lp & 0xFFFF);
                Forms.Keys key = (Forms.Keys)((lp >> 16) & 0xFFFF);
                if ((modifiers & KeyModifierKeys.MOD_ALT) != 0) key |= Forms.Keys.Alt;
                if ((modifiers & KeyModifierKeys.MOD_CONTROL) != 0) key |= Forms.Keys.Control;
                if ((modifiers & KeyModifierKeys.MOD_SHIFT) != 0) key |= Forms.Keys.Shift;
                KeyCallBack(key, ref handled);
            }
            // handled is left as the callback set it, so unclaimed hot key messages still reach
            // the window.
            return IntPtr.Zero;
        }

        public void Dispose()
        {
            foreach (int id in _ids)
            {
                UnregisterHotKey(_source.Handle, id);
            }
            _ids.Clear();
            _source.RemoveHook(WndProc);
        }
    }
}
