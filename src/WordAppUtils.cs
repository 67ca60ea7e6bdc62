/*
 * Decides whether Word is installed next to the host application. With a positive AppVersion it
 * checks the Word InstallRoot key for the host's own version, and if that key is absent it falls
 * back to probing the 12.0 to 16.0 keys in order. A WPP host only checks for wps.exe in its
 * install folder, and any other host goes straight to the fallback.
 */
using Microsoft.Win32;
using System;

namespace Rain
{
    class WordAppUtils
    {
        static string[] regs = new string[] {
                        @"Software\Microsoft\Office\12.0\Word\InstallRoot",
                        @"Software\Microsoft\Office\14.0\Word\InstallRoot",
                        @"Software\Microsoft\Office\15.0\Word\InstallRoot",
                        @"Software\Microsoft\Office\16.0\Word\InstallRoot",
                    };

        static string subReg_Front = @"Software\Microsoft\Office\";
        static string subReg_End = @"\Word\InstallRoot";

        internal static bool HasWordApp()
        {

            if (Globals.ThisAddIn.AppVersion > 0)
            {
                // If Version were "16.0", the key checked would be
                // Software\Microsoft\Office\16.0\Word\InstallRoot.
                if (RegistryHelpers.GetRegistryKey(subReg_Front + Globals.ThisAddIn.Application.Version + subReg_End) != null)
                {
                    return true;
                }
            }
            else if (Globals.ThisAddIn.AppVersion == ThisAddIn.ApplicationVersion.WPP)
            {
                //wps 适配
                return System.IO.File.Exists(System.IO.Path.Combine(Globals.ThisAddIn.Application.Path, "wps.exe"));
            }

            RegistryKey reg = null;
            // The first key found ends the search; if none exists, reg stays null and the result
            // is false.
            for (var i = 0; i < regs.Length; i++)
            {
                reg = RegistryHelpers.GetRegistryKey(regs[i]);
                if (reg != null)
                {
                    break;
                }
            }
            return (reg != null);
        }
    }
}
