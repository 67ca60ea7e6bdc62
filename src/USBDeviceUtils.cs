/*
 * Looks for one particular USB receiver among the HID devices, optionally filtered by vendor ID.
 * Manufacturer and product name are both compared without regard to case. Returns true on the
 * first match; no match, or any exception, returns false with deviceVersion left null.
 */
using HidSharp;
using System;
using System.Collections.Generic;

namespace Rain
{
    class USBDeviceUtils
    {
        /// <summary>
        /// 检查指定USB设备是否存在
        /// </summary>
        /// <param name="deviceVersion"></param>
        /// <param name="vendorID"></param>
        /// <returns></returns>
        public static bool HasUSBReceiver(out string deviceVersion, int? vendorID = null)
        {
            deviceVersion = null;
            bool success = false;
            try
            {
                HidDeviceLoader loader = new HidDeviceLoader();
                var devices = loader.GetDevices(vendorID);
                if (devices != null)
                {
                    var devicesList = new List<HidDevice>(devices);
                    for (var i = 0; i < devicesList.Count; i++)
                    {
                        if (devicesList[i] != null &&
                            string.Equals(devicesList[i].Manufacturer, "RainClassroom", StringComparison.OrdinalIgnoreCase) &&
                            string.Equals(devicesList[i].ProductName, "USB Receiver R1", StringComparison.OrdinalIgnoreCase))
                        {
                            // deviceVersion receives the device's product name, which matches the
                            // searched name apart from letter case, not a separate version number.
                            deviceVersion = devicesList[i].ProductName;
                            success = true;
                            break;
                        }
                    }
                }
            }
            catch { }
            return success;
        }
    }
}
