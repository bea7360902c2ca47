using System;
using System.Diagnostics;
using System.Net.Mail;
using System.Reflection;
using ZenviTec.Models.Enum;

namespace ZenviTec.Helpers
{
    /// <summary>
    /// Small helpers shared by the app: version, browser launch, email check and string extensions.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// Version of the running program, e.g. "1.0.0.0".
        /// </summary>
        public static string GetVersionNumber()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Opens the URL with the browser that RegistryService.GetBrowser gives: a path starts that
        /// browser with the URL, a protocol such as "microsoft-edge:" is put before the URL, and
        /// null opens it with the system default.
        /// </summary>
        public static void LaunchBrowser(string url)
        {
            try
            {
                string browser = App.RegistryService.GetBrowser();
                if (string.IsNullOrEmpty(browser))
                    Process.Start(url);
                else if (browser.EndsWith(":"))
                    Process.Start(browser + url);
                else
                    Process.Start(browser, url);
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }

        /// <summary>
        /// True when the text, without surrounding spaces, is one well formed email address.
        /// </summary>
        public static bool IsEmail(string email)
        {
            try
            {
                string address = email?.Trim();
                return new MailAddress(address).Address == address;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes every double quote, e.g. "\"C:\\x\\chrome.exe\"" gives C:\x\chrome.exe.
        /// </summary>
        public static string StripQuotes(this string value)
        {
            return value.Replace("\"", string.Empty);
        }

        /// <summary>
        /// Short form of a Guid's text: its first group, e.g. "3f2504e0".
        /// </summary>
        public static string ToTrunatedGuid(this string guid)
        {
            return guid.Split('-')[0];
        }
    }
}
