using Microsoft.Win32;
using System;

namespace ZenviTec.PInvokeRestAPI.Helpers
{
    public static class RegistryHelper
    {
        private static string HKCU_UninstallMinoZoPrint = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\ZenviTec\Print Driver";

        public static object ReadRegistry(string key)
        {
            // Opened read-only under the current user; parentKey is null when the key does not
            // exist.
            using (RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(HKCU_UninstallMinoZoPrint, RegistryKeyPermissionCheck.ReadSubTree))
            {
                return parentKey?.GetValue(key);
            }
        }

        /// <summary>
        /// The URL held in CustomServerInstance, ending in '/', or null when it holds none. When
        /// set, it is the base of every call instead of the server picked by "Server".
        /// </summary>
        public static string ReadCustomServerUrl()
        {
            var url = Convert.ToString(ReadRegistry("CustomServerInstance"));
            return Uri.IsWellFormedUriString(url, UriKind.Absolute) ? url.TrimEnd('/') + "/" : null;
        }
    }
}
