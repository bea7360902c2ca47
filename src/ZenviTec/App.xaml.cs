using System.Collections.Generic;
using System.IO;
using System.Windows;
using ZenviTec.Helpers;
using ZenviTec.Models;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI;
using ZenviTec.Services;

namespace ZenviTec
{
    /// <summary>
    /// The start: creates the statics that the program reads, then MainWindow, which builds the
    /// tray icon. The program ends only on Quit.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Default log folder, used while the registry holds no LogPath.
        /// </summary>
        public static string tempLogPath;
        public static RegistryService RegistryService;
        public static Logger Logger;
        public static RCSAPIHelper RCSApiHelper;
        public static RSignAPIHelper RSignAPIHelper;
        /// <summary>
        /// The string resources (Resources/MinoZoResource.xaml).
        /// </summary>
        public static ResourceDictionary MinoZoResource;
        /// <summary>
        /// Printed files received from the print driver and not yet listed.
        /// </summary>
        public static List<FileStructure> FileQueue;
        /// <summary>
        /// Signed-in user details; nothing signs it in, so it stays null.
        /// </summary>
        public static UserInfo User;
        /// <summary>
        /// Set by MainWindow.
        /// </summary>
        public static System.Windows.Forms.NotifyIcon TrayIcon;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // RegistryService's constructor reads tempLogPath, and GetBrowserList logs through
            // Logger, so this order matters.
            tempLogPath = Path.Combine(Path.GetTempPath(), "ZenviTec");
            RegistryService = new RegistryService();
            Logger = new Logger(Path.Combine(RegistryService.LogPath, "ZenviTec.txt"), RegistryService.LoggerLevel);
            string apiLogPath = Path.Combine(RegistryService.LogPath, "ZenviTec.API.txt");
            RCSApiHelper = new RCSAPIHelper(apiLogPath, (APILogLevels)RegistryService.LoggerLevel);
            RSignAPIHelper = new RSignAPIHelper(apiLogPath, (APILogLevels)RegistryService.LoggerLevel);
            MinoZoResource = Resources.MergedDictionaries[0];
            FileQueue = new List<FileStructure>();
            RegistryService.GetBrowserList();
            Logger.LogVersion();
            MainWindow = new MainWindow();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            TrayIcon?.Dispose();
        }
    }
}
