using Microsoft.Win32;

namespace ZenviTec.PInvokeRestAPI.Helpers
{
    public static class RegistryHelper
    {
        private static string HKCU_UninstallMinoZoPrint = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\ZenviTec\Print Driver";

        public static object ReadRegistry(string key)
        {
            using (RegistryKey parentKey = Registry.CurrentUser.OpenSubKey(HKCU_UninstallMinoZoPrint, RegistryKeyPermissionCheck.ReadSubTree))
            {
                return parentKey?.GetValue(key);
            }
        }
    }
}
