/*
 * Loads RegistryService's settings into the window's controls when it is built, and writes them
 * back on Save. Only a change of server also stores that server's web app address and tells the
 * owning MainWindow.
 */
using System;
using System.Linq;
using System.Windows;
using ZenviTec.Models.Enum;
using APIUrls = ZenviTec.PInvokeRestAPI.Helpers.APIConstants.APIUrls;

namespace ZenviTec
{
    /// <summary>
    /// Shows and saves what RegistryService keeps: server, browser, default print action, log
    /// folder and level.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        public SettingsWindow()
        {
            InitializeComponent();
            var settings = App.RegistryService;
            // Enum values are used directly as list indexes, so each list's items must be in the
            // same order as its enum.
            ServerList.SelectedIndex = (int)settings.SelectedServer;
            // The names come from InstalledBrowsers' keys; when that is null the list has no items
            // and no browser is selected.
            BrowserList.ItemsSource = settings.InstalledBrowsers?.Keys.ToList();
            BrowserList.SelectedItem = settings.Browser;
            PrintActionList.SelectedIndex = (int)settings.DefaultPrintAction;
            AlwaysShowCheck.IsChecked = settings.AlwaysShowPrintingOptions;
            LogPathText.Text = settings.LogPath;
            LogLevelList.SelectedIndex = (int)settings.LoggerLevel;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            App.Logger.Log(LogLevels.TRACE, "Save settings is called");
            var settings = App.RegistryService;
            // Math.Max turns no selection (-1) into 0, the first server type.
            var server = (ServerType)Math.Max(0, ServerList.SelectedIndex);
            // A new server also brings its web app; the same server keeps the ServerUrl set.
            if (server != settings.SelectedServer)
            {
                // Staging gets the stage web app address and any other server gets the production
                // one.
                settings.SaveCurrentUserServerSetting(server, server == ServerType.Staging ? APIUrls.RSign_App_Stage : APIUrls.RSign_App_Prod);
                (Owner as MainWindow)?.SetServerType();
            }
            settings.SaveCurrentUserBrowserOption(BrowserList.SelectedItem as string);
            // An index of -1, meaning nothing chosen, is passed as null rather than as an action
            // number.
            settings.SaveCurrentUserKeysPrintOptions(PrintActionList.SelectedIndex < 0 ? (int?)null : PrintActionList.SelectedIndex, AlwaysShowCheck.IsChecked == true);
            // The path is trimmed before it is saved, and a missing level selection is passed as
            // null in the same way.
            settings.SaveCurrentUserLogSettings(LogPathText.Text.Trim(), LogLevelList.SelectedIndex < 0 ? (int?)null : LogLevelList.SelectedIndex, null);
            Close();
        }
    }
}
