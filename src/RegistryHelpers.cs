/*
 * Reads and writes registry values, and finds the add-in's install folder from its registered
 * manifest entry. GetInstallPath chains the per-user and machine-wide readers over native and
 * Wow6432Node paths, takes the first non-empty result, and reduces it to a directory. The readers
 * and the writer each open the hive and subkey themselves and close both in finally. Every
 * exception becomes a null result or a silent no-op, so callers get no error details.
 */
using System;
using System.IO;
using Microsoft.Win32;
namespace Rain
{
    internal class RegistryHelpers
    {
        /// <summary>
        /// Opens the machine-wide subkey for writing, and writes nothing if the subkey does not
        /// exist. An existing value of a different kind is deleted first, so the new value is
        /// stored with the requested kind. Any failure, such as lacking write access to the machine
        /// hive, is swallowed.
        /// </summary>
        public static void SetRegistryValue_HKLM(string regSubKeyStr, string name, RegistryValueKind valueKind, object value)
        {
            RegistryKey rk = null;
            RegistryKey rsk = null;
            try
            {
                rk = Registry.LocalMachine;
                rsk = rk.OpenSubKey(regSubKeyStr, true);
                if (rsk != null)
                {
                    if (rsk.GetValue(name) != null && rsk.GetValueKind(name) != valueKind)
                            rsk.DeleteValue(name);
                    rsk.SetValue(name, value, valueKind);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                    rk = null;
                }
                if (rsk != null)
                {
                    rsk.Close();
                    rsk = null;
                }
            }
        }
        /// <summary>
        /// Passes null, so the overload's empty-path check makes this always return null.
        /// </summary>
        public static RegistryKey GetRegistryKey()
        {
            return GetRegistryKey(null);
        }
        /// <summary>
        /// Returns null for a null or empty path. On a 64-bit OS the 64-bit view is tried first and
        /// the 32-bit view is the fallback; on a 32-bit OS only the 32-bit view is read. The key is
        /// opened read-only, and the result is null when no view that was read has it.
        /// </summary>
        public static RegistryKey GetRegistryKey(string keyPath)
        {
            if (string.IsNullOrEmpty(keyPath))
                return null;
            RegistryKey registryKey = null;
            if (Environment.Is64BitOperatingSystem)
            {
                registryKey = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(keyPath);
            }

            if (registryKey == null)
            {
                registryKey = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(keyPath);
            }

            return registryKey;
        }
        public static object GetRegistryValue(string keyPath, string keyName)
        {
            RegistryKey registryKey = GetRegistryKey(keyPath);
            return registryKey.GetValue(keyName);
        }
        /// <summary>
        /// Returns the current-user value only when its stored kind matches valueKind and it is a
        /// string; otherwise returns null. A missing value makes GetValueKind throw, and the catch
        /// turns that into null, as it does any other failure.
        /// </summary>
        internal static string GetRegistryValue(string regSubKeyStr, string name, RegistryValueKind valueKind)
        {
            string ret = null;
            RegistryKey rk = null;
            RegistryKey rsk = null;
            try
            {
                rk = Registry.CurrentUser;
                rsk = rk.OpenSubKey(regSubKeyStr, false);
                if (rsk != null)
                {
                    object val = rsk.GetValue(name);
                    if (rsk.GetValueKind(name) == valueKind)
                        ret = val as string;
                }
            }
            catch
            {
                ret = null;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                    rk = null;
                }
                if (rsk != null)
                {
                    rsk.Close();
                    rsk = null;
                }
            }
            return ret;
        }
        /// <summary>
        /// Same as the current-user reader, but reads the machine-wide hive.
        /// </summary>
        internal static string GetRegistryValue_HKLM(string regSubKeyStr, string name, RegistryValueKind valueKind)
        {
            string ret = null;
            RegistryKey rk = null;
            RegistryKey rsk = null;
            try
            {
                rk = Registry.LocalMachine;
                rsk = rk.OpenSubKey(regSubKeyStr, false);
                if (rsk != null)
                {
                    object val = rsk.GetValue(name);
                    if (rsk.GetValueKind(name) == valueKind)
                        ret = val as string;
                }
            }
            catch
            {
                ret = null;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                    rk = null;
                }
                if (rsk != null)
                {
                    rsk.Close();
                    rsk = null;
                }
            }
            return ret;
        }
        /// <summary>
        /// Lookup order is current-user native path, current-user Wow6432Node path, machine native
        /// path, then machine Wow6432Node path.
        /// </summary>
        public static string GetInstallPath()
        {
            string ret = null;
            try
            {
                ret = GetRegistryValue("Software\\Microsoft\\Office\\PowerPoint\\Addins\\rain_classroom", "Manifest", RegistryValueKind.String);
                if (string.IsNullOrEmpty(ret))
                    ret = GetRegistryValue("Software\\Wow6432Node\\Microsoft\\Office\\PowerPoint\\Addins\\rain_classroom", "Manifest", RegistryValueKind.String);
                if (string.IsNullOrEmpty(ret))
                    ret = GetRegistryValue_HKLM("Software\\Microsoft\\Office\\PowerPoint\\Addins\\rain_classroom", "Manifest", RegistryValueKind.String);
                if (string.IsNullOrEmpty(ret))
                    ret = GetRegistryValue_HKLM("Software\\Wow6432Node\\Microsoft\\Office\\PowerPoint\\Addins\\rain_classroom", "Manifest", RegistryValueKind.String);
                
                if (!string.IsNullOrEmpty(ret))
                {
                    if (ret.Length > 8 && ret.StartsWith("file:///"))
                    {
                        ret = ret.Substring(8);
                    }
                    int pos = ret.IndexOf('|');
                    if (pos > 0)
                        ret = ret.Substring(0, pos);
                    else if (pos == 0)
                        ret = null;
                }
                if (ret != null)
                {
                    ret = Path.GetDirectoryName(ret);
                }
            }
            catch
            {
                ret = null;
            }
            return ret;
        }
    }
}
