using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace Rain
{
    public class USBDeviceChecker : IDisposable
    {
        public delegate void USBDeviceChangedHanlder();
        public event USBDeviceChangedHanlder USBDeviceChangedCallBack;
        IntPtr _hWnd = IntPtr.Zero;

        public const int WM_DEVICECHANGE = 0x219;
        public const int DBT_DEVICEARRIVAL = 0x8000;	// A device or piece of media has been inserted and is now available.
        public const int DBT_CONFIGCHANGECANCELED = 25; // System detected it couldn’t change the configuration, but the configuration remains correct.
        public const int DBT_CONFIGCHANGED = 24;        // The current configuration has changed, due to a dock or undock.
        public const int DBT_CUSTOMEVENT = 0x8006;      // The meaning of this message depends on the guid in the DEV_BROADCAST_HDR structure.
        public const int DBT_DEVICEQUERYREMOVE = 0x8001;// Permission is requested to remove a device or piece of media. Any application can deny this request and cancel the removal.
        public const int DBT_DEVICEQUERYREMOVEFAILED = 0x8002;// A request to remove a device or piece of media has been canceled.
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;// A device or piece of media has been removed.
        public const int DBT_DEVICEREMOVEPENDING = 0x8003;// A device or piece of media is about to be removed. Cannot be denied.
        public const int DBT_DEVICETYPESPECIFIC = 0x8005;// A device-specific event has occurred.
        public const int DBT_DEVNODES_CHANGED = 0x0007;// A device has been added to or removed from the system.
        public const int DBT_QUERYCHANGECONFIG = 0x0017;// Permission is requested to change the current configuration (dock or undock). Any application can deny this request and cancel the change.
        public const int DBT_USERDEFINED = 0xFFFF;// The meaning of this message is user-defined.


        HwndSourceHook _processUSBMsg;
        /// <summary>
        /// The window must already have a handle. Before the window is shown, the handle is zero,
        /// no source is found, and no hook is installed.
        /// </summary>
        public USBDeviceChecker(Window wnd)
        {
            this._hWnd = new WindowInteropHelper(wnd).Handle;

            HwndSource source = HwndSource.FromHwnd(_hWnd);
            if (source != null)
            {
                _processUSBMsg = new HwndSourceHook(ProcessUSBMsg);
                source.AddHook(_processUSBMsg);
            }
        }



        /// <summary>
        /// Only DBT_DEVNODES_CHANGED raises the callback. This message carries no device details,
        /// so listeners must re-enumerate devices themselves. The message is never marked handled,
        /// so other hooks still receive it.
        /// </summary>
        public IntPtr ProcessUSBMsg(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (this.USBDeviceChangedCallBack != null)
            {
                try
                {
                    if (msg == WM_DEVICECHANGE)
                    {
                        int nEventType = wParam.ToInt32();

                        if (nEventType == DBT_DEVNODES_CHANGED)
                        {
                            this.USBDeviceChangedCallBack();
                        }
                    }
                }
                catch { }
            }

            return IntPtr.Zero;
        }


        /// <summary>
        /// The hook is kept only while the window's source exists. If the window is already gone,
        /// the hook reference is kept and a later Dispose tries to remove it again.
        /// </summary>
        public void Dispose()
        {
            if (_processUSBMsg != null)
            {
                HwndSource source = HwndSource.FromHwnd(_hWnd);
                if (source != null)
                {
                    source.RemoveHook(_processUSBMsg);
                    _processUSBMsg = null;
                }
            }
        }
    }
}
