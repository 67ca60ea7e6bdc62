/*
 * Installs a thread-specific WH_CALLWNDPROCRET hook on the thread that owns the given window, so
 * CallWndRetProc runs after that thread's window procedure handles each sent message. It raises
 * WndProcRetCallBack only for WM_WINDOWPOSCHANGED sent to that one window, synchronously on the
 * window's thread, and always passes the message on to the next hook. Dispose removes the hook.
 */
using System;
using System.Runtime.InteropServices;

namespace Rain
{
    /// <summary>
    /// Watches one window (the slide show window) through a WH_CALLWNDPROCRET hook on its
    /// thread, and raises WndProcRetCallBack each time the window has been moved or resized.
    /// </summary>
    public class ProcHook : IDisposable
    {
        public delegate void WndHookCallBackHanlder();

        public event WndHookCallBackHanlder WndProcRetCallBack;

        private const int WH_CALLWNDPROCRET = 12;
        private const int WM_WINDOWPOSCHANGED = 0x0047;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The field order must match the Win32 CWPRETSTRUCT that lParam points to, or the
        /// marshalled hwnd and message are read from the wrong offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct CWPRETSTRUCT
        {
            public IntPtr lResult;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint message;
            public IntPtr hwnd;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        private readonly IntPtr _hwnd;
        // Kept in a field so the delegate is not collected while the hook is set.
        private readonly HookProc _proc;
        private IntPtr _hook;

        public ProcHook(IntPtr hwnd)
        {
            _hwnd = hwnd;
            _proc = CallWndRetProc;
            uint pid;
            // With hMod zero and a thread ID, the hook covers only that thread;
            // GetWindowThreadProcessId returns the thread ID, and the process ID is discarded.
            _hook = SetWindowsHookEx(WH_CALLWNDPROCRET, _proc, IntPtr.Zero, GetWindowThreadProcessId(hwnd, out pid));
        }

        private IntPtr CallWndRetProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0 && WndProcRetCallBack != null)
            {
                CWPRETSTRUCT msg = (CWPRETSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
                if (msg.hwnd == _hwnd && msg.message == WM_WINDOWPOSCHANGED)
                {
                    WndProcRetCallBack();
                }
            }
            return CallNextHookEx(_hook, nCode, wParam, lParam);
        }

        public void Dispose()
        {
            if (_hook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(_hook);
                // Zeroing the handle makes a second Dispose do nothing.
                _hook = IntPtr.Zero;
            }
        }
    }
}
