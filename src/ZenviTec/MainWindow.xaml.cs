/*
 * Keeps one tray-resident window whose content is switched between the login, print-options,
 * template/rule, prepare and confirmation views by assigning ContainerHolder. At startup,
 * Initialized builds the tray icon and both menus, checks the stored token remotely, then shows
 * login or print options. A background pipe listener queues incoming files into App.FileQueue on
 * the UI thread and calls ShowPrintOption, which drains that queue. Forward and back navigation
 * runs through view-model events, each unsubscribed before subscribing so repeated visits never
 * stack handlers. A 500 ms timer lets a tray double-click cancel the menu a left click would open.
 */
using Newtonsoft.Json;
using ZenviTec.Helpers;
using static ZenviTec.Helpers.Constants;
using ZenviTec.Models;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI.Models.RCS;
using ZenviTec.PInvokeRestAPI.Models.RCS.ViewModels;
using ZenviTec.PInvokeRestAPI.Models.RSign;
using ZenviTec.ViewModels;
using ZenviTec.WindowHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
namespace ZenviTec
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Menu given to the tray icon while signed in; RefreshSignedInTrayMenu replaces it with a
        /// new instance each time it runs.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip menuSignedIn;
        /// <summary>
        /// Menu given to the tray icon while signed out, on startup failure of the token check, and
        /// after Disconnect.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip menuSignedOut;

        /// <summary>
        /// Delays the tray menu after a left click so that a double click arriving within 500 ms
        /// can suppress it through hasDoubleClicked.
        /// </summary>
        private System.Timers.Timer showContextMenuTimer;
        /// <summary>
        /// Set by TrayIcon_MouseDoubleClick, then read and cleared by the timer tick, so it only
        /// covers the click that started the current timer.
        /// </summary>
        private bool hasDoubleClicked;
        /// <summary>
        /// Depends only on App.User, which this window never assigns, so it can disagree with
        /// IsSignedInSuccess.
        /// </summary>
        public bool IsSignedIn => App.User != null;
        private bool _isSignedInSuccess;

        /// <summary>
        /// Plain flag that raises no PropertyChanged; it gates SignIn, picks the link built for
        /// GotoRSign, and is cleared on Disconnect.
        /// </summary>
        public bool IsSignedInSuccess
        {
            get { return _isSignedInSuccess; }
            set { _isSignedInSuccess = value; }
        }

        /// <summary>
        /// The view models below are created once in MainWindow_Initialized and reused on every
        /// navigation, so their state carries over between visits unless a caller resets it.
        /// </summary>
        private ZenviTec.ViewModels.Login LoginWindow;
        private ZenviTec.ViewModels.PrintOptions PrintOptions;
        SettingsWindow settingsWindow;
        AboutWindow aboutWindow;
        private ZenviTec.ViewModels.PrepareOptions PrepareOptions;
        private ZenviTec.ViewModels.TemplateRuleOptions TemplateRuleOptions;
        private ZenviTec.ViewModels.ConfirmationWindow ConfirmationWindow;
        /// <summary>
        /// Standard Win32 close message, sent to other top-level windows found by title in
        /// MinimizeToTray.
        /// </summary>
        private const int WM_CLOSE = 0x0010;
        /// <summary>
        /// True only until the first MinimizeToTray run, which then hides the window in Normal
        /// state instead of Minimized.
        /// </summary>
        private bool _AppLaunch = true;
        #region INotifyProperty implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers pass literal property names, which must match the binding paths for the UI to
        /// refresh.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion



        private object _containerHolder;
        /// <summary>
        /// The currently shown view model; OpenInFront compares it by reference against the
        /// view-model fields to pick the window size.
        /// </summary>
        public object ContainerHolder
        {
            get
            {
                return _containerHolder;
            }
            set
            {
                _containerHolder = value;
                OnPropertyChanged("ContainerHolder");
            }
        }
        private string _serverTypeVal;
        /// <summary>
        /// Holds either " - Staging" or an empty string, set by SetServerType; the setter raises
        /// PropertyChanged so bound text updates.
        /// </summary>
        public string ServerTypeVal
        {
            get
            {
                return _serverTypeVal;
            }
            set
            {
                _serverTypeVal = value;
                OnPropertyChanged("ServerTypeVal");
            }
        }
        public MainWindow()
        {
            try
            {
                // DataContext is set before InitializeComponent so bindings to ContainerHolder and
                // ServerTypeVal resolve against this window from the first layout.
                DataContext = this;
                InitializeComponent();
                // Starts the first pipe listener on the thread pool; the listener schedules its
                // own successor, so this single start keeps it running for the window's lifetime.
                var progressTask = Task.Factory.StartNew(() => OpenPrintOptionsEventWait());

                // The timer starts disabled and is only started by TrayIcon_MouseUp; its Elapsed
                // event runs on a pool thread.
                showContextMenuTimer = new System.Timers.Timer(500);
                showContextMenuTimer.Enabled = false;
                showContextMenuTimer.Elapsed += ShowContextMenuTimer_Elapsed;

                SetServerType();

            }
            catch (Exception ex)
            {
                // Construction errors are logged and swallowed, so the window can exist with only
                // part of this setup done.
                App.Logger.Log(LogLevels.ERROR, ex);
            }


        }

        /// <summary>
        /// Looks up a top-level window by exact title; MinimizeToTray uses it to find dialogs
        /// titled Warning or Confirmation.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);


        /// <summary>
        /// The close button hides the window to the tray instead of closing it.
        /// </summary>
        private void btnCloseApp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MinimizeToTray();
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }

        /// <summary>
        /// DragMove throws when the left button is not down; the exception is logged rather than
        /// propagated.
        /// </summary>
        private void App_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }

        }
        private void App_Loaded(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// Menus are built before CheckTokenValidityAndUpdateUI because that method assigns one of
        /// them to the tray icon; the token check blocks this handler until the remote call
        /// completes.
        /// </summary>
        private void MainWindow_Initialized(object sender, EventArgs e)
        {
            App.TrayIcon = new System.Windows.Forms.NotifyIcon();
            // The icon file path comes from the resource dictionary entry TrayIconName.
            App.TrayIcon.Icon = new System.Drawing.Icon(Convert.ToString(App.MinoZoResource["TrayIconName"]));
            App.TrayIcon.MouseUp += TrayIcon_MouseUp;
            App.TrayIcon.MouseDoubleClick += TrayIcon_MouseDoubleClick;

            RefreshSignedOutTrayMenu();
            RefreshSignedInTrayMenu();

            string encryptedToken = App.RegistryService.GetEncryptedToken();
            bool isValidToken = this.CheckTokenValidityAndUpdateUI(encryptedToken);

            // When no agreement is recorded, it is saved as accepted here without any prompt.
            if (!App.RegistryService.HasAgreedLicense())
            {
                App.RegistryService.SaveAgreedLicenseAgreement();
            }

            // Clicking a balloon tip opens the login view only while App.User is null.
            App.TrayIcon.BalloonTipClicked += (s, eventArgs) =>
            {
                if (!IsSignedIn)
                {
                    SignIn();
                }
            };
            // Derived from App.User rather than from isValidToken, so a valid token alone does not
            // set this flag.
            IsSignedInSuccess = App.User != null;

            App.TrayIcon.Visible = true;

            // First call: _AppLaunch is still true, so the window is hidden in Normal state.
            this.MinimizeToTray();

            // The view models are created after MinimizeToTray is called; that call's window work
            // is queued on the dispatcher, so it runs after this handler returns.
            this.PrintOptions = new ViewModels.PrintOptions();
            this.PrintOptions.PrintSuccess = PrintSuccess;
            LoginWindow = new ZenviTec.ViewModels.Login();
            LoginWindow.SignInSuccess = SignInSuccess;
            PrepareOptions = new ZenviTec.ViewModels.PrepareOptions();
            PrepareOptions.PrintSuccess = PrintSuccess;
            TemplateRuleOptions = new ZenviTec.ViewModels.TemplateRuleOptions();
            ConfirmationWindow = new ZenviTec.ViewModels.ConfirmationWindow();
            App.Logger.Log(LogLevels.TRACE, $"FileQueue {App.FileQueue.Count}");

            // A valid token leads to print options, which recheck the registry and fall back to
            // login if any value is missing.
            if (!isValidToken)
                this.ShowLogIn();
            else
                this.ShowPrintOption();

        }

        /// <summary>
        /// The window changes are queued with BeginInvoke so this can be called from any thread,
        /// but the tray-icon lines at the end run at once on the calling thread.
        /// </summary>
        public void MinimizeToTray()
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (_AppLaunch)
                {
                    WindowState = WindowState.Normal;
                }
                else
                {
                    WindowState = WindowState.Minimized;
                }
                ShowInTaskbar = false;
                this.Hide();
                _AppLaunch = false;
                // FindWindow returns one match per title, so each call closes at most one Warning
                // and one Confirmation window.
                var handle = FindWindow(null, "Warning");
                var handle1 = FindWindow(null, "Confirmation");
                if (handle != IntPtr.Zero)
                {
                    SendMessage(handle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
                if (handle1 != IntPtr.Zero)
                {
                    SendMessage(handle1, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
            }));
            App.TrayIcon.Visible = true;
            App.TrayIcon.Text = Convert.ToString(App.MinoZoResource["MinoZoPrintDriver"]);
        }

        /// <summary>
        /// Size is picked from the current view: login is 420 high and the rest 580; prepare is 780
        /// wide and the rest 720, so PrepareOptions gives 580 by 780.
        /// </summary>
        private void OpenInFront()
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {

                if (this.ContainerHolder == LoginWindow)
                {
                    this.Height = 420;
                }
                else
                {
                    this.Height = 580;
                }
                if (this.ContainerHolder == PrepareOptions)
                {
                    this.Width = 780;
                }
                else
                {
                    this.Width = 720;
                }

                this.Show();
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                this.WindowState = WindowState.Normal;
                this.ShowInTaskbar = true;
                // Topmost is set and then cleared so the window jumps above other applications
                // without staying on top.
                this.Topmost = true;
                this.Focus();
                this.Activate();
                this.Topmost = false;
            }));

        }

        private void ShowContextMenu()
        {

            // NotifyIcon has no public way to open its menu, so its non-public ShowContextMenu is
            // called by reflection; if that method is absent, GetMethod returns null and Invoke
            // throws.
            typeof(System.Windows.Forms.NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(App.TrayIcon, null);

        }

        private void ShowContextMenuTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs 500 ms after a left mouse-up; the menu opens only if no double click came in
            // between.
            if (!hasDoubleClicked)
            {
                // Elapsed fires on a pool thread, so opening the menu is marshalled onto the UI
                // dispatcher.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => ShowContextMenu()));
            }
            // Stopping the timer here makes each left click yield at most one menu, and clearing
            // the flag readies the next click.
            showContextMenuTimer.Stop();
            hasDoubleClicked = false;
        }

        private void TrayIcon_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button starts the timer; right clicks are left to NotifyIcon's own
            // ContextMenuStrip handling.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.showContextMenuTimer.Start();

            }
        }

        private void TrayIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The double click only sets the flag; nothing else is opened here.
            this.hasDoubleClicked = true;
        }

        private void ContextMenuSignedOutStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {


            // Separators carry no Tag, so clicks on them end here.
            if (e.ClickedItem.Tag == null)
            {
                return;
            }

            if (e.ClickedItem.Tag.ToString() == "Connect")
            {
                // Sign-in is deferred through the dispatcher rather than run inside the menu's
                // click handler.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() => SignIn()));
            }
            else if (e.ClickedItem.Tag.ToString() == "Quit")
            {
                System.Windows.Application.Current.Shutdown();
            }
            else if (e.ClickedItem.Tag.ToString() == "Settings")
            {
                Activate();
                // Each Settings click creates a new SettingsWindow owned by this window, so
                // repeated clicks open separate instances.
                settingsWindow = new SettingsWindow();
                settingsWindow.Owner = this;
                settingsWindow.WindowState = WindowState.Normal;
                settingsWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                settingsWindow.Show();
                settingsWindow.Activate();
            }
            else if (e.ClickedItem.Tag.ToString() == "About")
            {

                // This local variable hides the aboutWindow field, and the dialog is shown
                // modally, blocking until it closes.
                var aboutWindow = new AboutWindow();
                aboutWindow.WindowState = WindowState.Normal;
                aboutWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                aboutWindow.ShowDialog();
            }
            // This is a separate if, not part of the chain above, so it is tested after any
            // earlier branch has run.
            if (e.ClickedItem.Tag.ToString() == "GotoRSign")
            {
                if (IsSignedInSuccess)
                {
                    string _migratedUrl = $"{App.RegistryService.ServerUrl}Account/RSignDetails?ru={WebUtility.UrlEncode(App.RegistryService.UserEmail)}&rpk={WebUtility.UrlEncode(App.RegistryService.GetEncryptedToken())}";
                    if (!String.IsNullOrWhiteSpace(_migratedUrl) && (_migratedUrl.ToLower().StartsWith("http://") || _migratedUrl.ToLower().StartsWith("https://")))
                    {
                        CommonHelper.LaunchBrowser(_migratedUrl);
                    }
                }
                else
                {
                    CommonHelper.LaunchBrowser(App.RegistryService.ServerUrl);
                }


            }
        }

        private void ContextMenuSignedInStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs eventArgs)
        {
            if (eventArgs.ClickedItem.Tag == null)
            {
                return;
            }

            // Disconnect clears the stored username, email and token, swaps in the signed-out
            // menu, shows a 3-second balloon and hides the window.
            if (eventArgs.ClickedItem.Tag.ToString() == "Disconnect")
            {
                App.RegistryService.RemoveUsername();
                App.RegistryService.RemoveUserEmail();
                App.RegistryService.RemoveEncryptedToken();

                App.TrayIcon.ContextMenuStrip = menuSignedOut;
                App.TrayIcon.ShowBalloonTip(3000, Convert.ToString(App.MinoZoResource["Notification_Idle_Title"]), Convert.ToString(App.MinoZoResource["Notification_DisConnected"]), System.Windows.Forms.ToolTipIcon.Info);

                IsSignedInSuccess = false;
                this.MinimizeToTray();

            }
            else if (eventArgs.ClickedItem.Tag.ToString() == "GotoRSign")
            {
                // The URL to open is the response body from a synchronous HTTP request made on the
                // UI thread; an empty result (any failure) opens nothing.
                string migratedUrl = GetRSignLaunchUrl(App.RegistryService.ServerUrl, App.RegistryService.UserEmail, App.RegistryService.GetEncryptedToken());
                if (!String.IsNullOrWhiteSpace(migratedUrl))
                {
                    // Only http or https URLs are launched; ToLower makes the scheme check ignore
                    // case.
                    if (migratedUrl.ToLower().StartsWith("http://") || migratedUrl.ToLower().StartsWith("https://"))
                    {
                        CommonHelper.LaunchBrowser(migratedUrl);
                    }
                }
            }
            else if (eventArgs.ClickedItem.Tag.ToString() == "PrintQueue")
            {
            }
            else if (eventArgs.ClickedItem.Tag.ToString() == "Settings")
            {
                Activate();
                settingsWindow = new SettingsWindow();
                settingsWindow.Owner = this;
                settingsWindow.WindowState = WindowState.Normal;
                settingsWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                settingsWindow.Show();
                settingsWindow.Activate();
            }
            else if (eventArgs.ClickedItem.Tag.ToString() == "About")
            {
                Activate();
                // The About window is created once, kept in the field, and reused on later clicks.
                if (aboutWindow == null)
                {
                    aboutWindow = new AboutWindow();
                    aboutWindow.WindowState = WindowState.Normal;
                    aboutWindow.Owner = this;
                    aboutWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                aboutWindow.Show();
                aboutWindow.Activate();
            }
            else if (eventArgs.ClickedItem.Tag.ToString() == "Quit")
            {
                System.Windows.Application.Current.Shutdown();
            }
            // Also a separate if after the chain; OpenZenviTec goes through ShowPrintOption, which
            // drains any queued files.
            if (eventArgs.ClickedItem.Tag.ToString() == "OpenZenviTec")
            {
                this.ShowPrintOption();
            }
        }

        /// <summary>
        /// Runs each time the signed-in menu opens, so the two disabled label rows show the current
        /// registry username and server.
        /// </summary>
        private void MenuSignedIn_Opening(object sender, CancelEventArgs e)
        {
            foreach (var item in menuSignedIn.Items.Cast<System.Windows.Forms.ToolStripItem>())
            {
                if (item?.Tag?.ToString() == "UserName")
                {

                    item.Text = Convert.ToString(App.MinoZoResource["Menu_UserName"]) + " " + App.RegistryService.GetUsername();
                }
                else if (item?.Tag?.ToString() == "Server")
                {
                    string SelectedServerName;
                    // Any server other than Staging is labelled Production.
                    if (App.RegistryService.SelectedServer == ServerType.Staging)
                    {

                        SelectedServerName = Convert.ToString(App.MinoZoResource["Staging"]);
                    }
                    else
                    {
                        SelectedServerName = Convert.ToString(App.MinoZoResource["Production"]);
                    }
                    item.Text = Convert.ToString(App.MinoZoResource["SettingsWindow_ServerLabel"]) + " " + SelectedServerName;
                }
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link's absolute URI is started as a process, and Handled is set so the hosting
            // control does not navigate itself.
            ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
            psi.FileName = e.Uri.AbsoluteUri;
            Process.Start(psi);
            e.Handled = true;
        }




        /// <summary>
        /// Allows one server instance and blocks its pool thread until a client connects; the
        /// protocol is a greeting string written first, then one string read back as a JSON array
        /// of FileStructure.
        /// </summary>
        private void OpenPrintOptionsEventWait()
        {
            NamedPipeServerStream namedPipeServerStreamListen = new NamedPipeServerStream("MinoZoDesktopServicePipeChannel", PipeDirection.InOut, 1);
            namedPipeServerStreamListen.WaitForConnection();
            try
            {
                StreamString streamString = new StreamString(namedPipeServerStreamListen);
                streamString.WriteString("MinoZoDesktopServicePipeServer");
                try
                {
                    // A JSON null deserializes to null, which adds no files, but print options are
                    // still shown below.
                    var data = JsonConvert.DeserializeObject<List<FileStructure>>(streamString.ReadString());
                    if (data != null)
                    {
                        foreach (var file in data)
                        {
                            // Each file is added on the UI thread so App.FileQueue is only changed
                            // there, the same thread where ShowPrintOption drains it.
                            this.Dispatcher.Invoke(() => App.FileQueue.Add(file));
                        }
                    }
                    // Invoke is synchronous, so this thread waits until print options have been
                    // shown before closing the pipe.
                    this.Dispatcher.Invoke(this.ShowPrintOption);
                }
                catch (Exception ex)
                {
                    App.Logger.Log(LogLevels.ERROR, ex);
                }
            }
            catch (IOException e)
            {
                App.Logger.Log(LogLevels.ERROR, e);
            }
            // The pipe is closed before the next listener starts, which frees the single allowed
            // instance for the new server.
            namedPipeServerStreamListen.Close();
            // Listening continues by scheduling a fresh task after each connection, so clients are
            // served one at a time.
            Task.Factory.StartNew(OpenPrintOptionsEventWait);
        }


        private void ShowStatusNotification()
        {

            // The Connect message is shown only when App.User is null while IsSignedInSuccess is
            // true; every other case shows the Connected message.
            if (!IsSignedIn && IsSignedInSuccess)
            {
                App.TrayIcon.ShowBalloonTip(3000, Convert.ToString(App.MinoZoResource["Notification_Idle_Title"]), Convert.ToString(App.MinoZoResource["Notification_Connect"]), System.Windows.Forms.ToolTipIcon.Info);
            }
            else
            {
                App.TrayIcon.ShowBalloonTip(3000, Convert.ToString(App.MinoZoResource["Notification_Idle_Title"]), Convert.ToString(App.MinoZoResource["Notification_Connected"]), System.Windows.Forms.ToolTipIcon.Info);
            }
        }

        public void SignIn(bool showNotification = false)
        {
            // Does nothing once IsSignedInSuccess is set. Unlike ShowLogIn, it keeps ErrorMessage
            // and shows a balloon only when showNotification is true.
            if (!IsSignedInSuccess)
            {
                App.Logger.Log(LogLevels.TRACE, $"SignIn entry");
                App.Logger.Log(LogLevels.DEBUG, $"Bring AuthWindow to Focus");

                LoginWindow.Username = "";
                LoginWindow.Password = LoginWindow.PasswordText = "";
                LoginWindow.ShowLogin("login");
                ContainerHolder = LoginWindow;
                this.OpenInFront();
                if (showNotification)
                {
                    this.ShowStatusNotification();
                }
            }
        }

        public void ShowPrintOption()
        {
            // The staging suffix is refreshed on every call, so a server change made in Settings
            // shows up the next time this view opens.
            SetServerType();
            App.Logger.Log(LogLevels.TRACE, $"ShowPrintOption is called,File in Queue = {App.FileQueue?.Count}");
            if (this.CheckExistanceOfTokenAndUsernameInRegistry())
            {
                List<FileStructure> files = App.FileQueue;
                try
                {
                    // Each call builds a new FileInfo collection, so files listed by an earlier
                    // call are no longer shown.
                    this.PrintOptions.FileInfo = new ObservableCollection<FileDetails>();
                    // Walking from the last index down lets RemoveAt(i) run without shifting items
                    // still to visit; queue [A,B,C] yields FileInfo [C,B,A] and an empty queue.
                    for (int i = App.FileQueue.Count - 1; i >= 0; i--)
                    {
                        this.PrintOptions.FileInfo.Add(new FileDetails {  FileName = (files[i].OriginalName), FilePath = (files[i].FilePath) });
                        App.FileQueue.RemoveAt(i);
                    }
                    this.ContainerHolder = this.PrintOptions;
                    // Removing before adding keeps exactly one subscription however often this
                    // method runs.
                    this.PrintOptions.NextTemplateEvent -= wnd_NextTemplateEvent;
                    this.PrintOptions.NextTemplateEvent += wnd_NextTemplateEvent;
                    this.PrintOptions.OpenConfirmationEvent -= wnd_NextConfirmationEvent;
                    this.PrintOptions.OpenConfirmationEvent += wnd_NextConfirmationEvent;
                    this.PrintOptions.CheckEnvelopeStatus();
                    this.OpenInFront();
                }
                catch (Exception ex)
                {
                    // On an exception the error is logged and the window is not brought forward.
                    App.Logger.Log(LogLevels.ERROR, ex.ToString());
                }
            }
            else
            {
                ShowLogIn();
            }
        }

        /// <summary>
        /// Callback from the login view. The stored name is first and last name joined by a space,
        /// or the email when both are blank; First "Ana" with a null last name gives "Ana ".
        /// </summary>
        private void SignInSuccess(UserInfoResponse response)
        {
            //Ensure that Username doesn't have only space
            if (string.IsNullOrWhiteSpace(response.ResultContent?.FirstName) && string.IsNullOrWhiteSpace(response.ResultContent?.LastName))
            {
                App.RegistryService.SetUsername(response.ResultContent?.Email);
            }
            else
            {
                App.RegistryService.SetUsername(response?.ResultContent?.FirstName + " " + response?.ResultContent?.LastName);
            }
            App.RegistryService.SetUserEmail(response?.ResultContent?.Email);

            App.TrayIcon.ContextMenuStrip = menuSignedIn;

            // With files waiting, print options open at once; otherwise the window goes back to
            // the tray.
            if (App.FileQueue?.Count > 0)
            {
                this.ShowPrintOption();
            }
            else
            {
                this.MinimizeToTray();
            }

            // Set only after the view change above, which does not read this flag; ShowPrintOption
            // checks the registry instead.
            IsSignedInSuccess = true;
            App.TrayIcon.ShowBalloonTip(3000, Convert.ToString(App.MinoZoResource["MinoZoPrintDriver"]), Convert.ToString(App.MinoZoResource["Notification_Connected"]), System.Windows.Forms.ToolTipIcon.Info);

        }


        /// <summary>
        /// Callback from the print and prepare views; the window is hidden only when isToClose is
        /// true.
        /// </summary>
        public void PrintSuccess(bool isToClose)
        {
            if (isToClose)
            {
                this.MinimizeToTray();
            }
        }

        /// <summary>
        /// Creates a new strip on every call and replaces the field. Each Tag string must match a
        /// branch in ContextMenuSignedOutStrip_ItemClicked.
        /// </summary>
        public void RefreshSignedOutTrayMenu()
        {

            menuSignedOut = new System.Windows.Forms.ContextMenuStrip();
            menuSignedOut.Renderer = new ZenviTec.WindowHelper.CustomToolStripRenderer(new CustomToolStripColorTable()) { VerticalPadding = 6 };
            menuSignedOut.ItemClicked += ContextMenuSignedOutStrip_ItemClicked;
            menuSignedOut.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Connect"])) { Tag = "Connect", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedOut.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            menuSignedOut.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_Settings"])) { Tag = "Settings", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedOut.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_About"])) { Tag = "About", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedOut.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["QuitTray"])) { Tag = "Quit", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });

        }

        /// <summary>
        /// The first two items are disabled grey info rows whose text MenuSignedIn_Opening
        /// rewrites; the other Tags must match branches in ContextMenuSignedInStrip_ItemClicked.
        /// </summary>
        private void RefreshSignedInTrayMenu()
        {
            menuSignedIn = new System.Windows.Forms.ContextMenuStrip();
            menuSignedIn.Renderer = new ZenviTec.WindowHelper.CustomToolStripRenderer(new CustomToolStripColorTable()) { VerticalPadding = 6 };
            menuSignedIn.ItemClicked += ContextMenuSignedInStrip_ItemClicked;
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_UserName"])) { Tag = "UserName", ForeColor = System.Drawing.ColorTranslator.FromHtml("#666666"), Padding = new System.Windows.Forms.Padding(6), Enabled = false });
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["SettingsWindow_ServerLabel"]) + ": ") { Tag = "Server", ForeColor = System.Drawing.ColorTranslator.FromHtml("#666666"), Padding = new System.Windows.Forms.Padding(6), Enabled = false });
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_Disconnect"])) { Tag = "Disconnect", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_OpenZenviTec"])) { Tag = "OpenZenviTec", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_Goto"])) { Tag = "GotoRSign", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_Settings"])) { Tag = "Settings", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_About"])) { Tag = "About", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });
            menuSignedIn.Items.Add(new System.Windows.Forms.ToolStripMenuItem(Convert.ToString(App.MinoZoResource["Menu_Quit"])) { Tag = "Quit", ForeColor = System.Drawing.Color.White, Padding = new System.Windows.Forms.Padding(6) });

            menuSignedIn.Opening += MenuSignedIn_Opening;

        }

        /// <summary>
        /// Checks the token number against username and updates the Context menu.
        /// This context menu updation is from loading sign_out context menu instead of sign_in
        /// </summary>
        /// <param name="token">Encrypted token from registry</param>
        /// <returns>if token is valid then true</returns>
        private bool CheckTokenValidityAndUpdateUI(string token)
        {
            // Captured by the continuation; Wait() below ensures it has been set before the method
            // returns.
            bool isValid = false;

            try
            {
                if (!string.IsNullOrWhiteSpace(token))
                {
                    // GetUserInfo runs on the pool with the "bearer" scheme, but Wait() keeps the
                    // caller blocked until the continuation finishes.
                    Task.Factory.StartNew(() =>
                    {
                        return App.RCSApiHelper.GetUserInfo("bearer", token);
                    }).ContinueWith((prev) =>
                    {
                        // Only a non-null result with status 200 counts as valid; anything else
                        // installs the signed-out menu. An exception reaches the catch wrapped in
                        // an AggregateException by Wait(), and false is returned.
                        if (prev?.Result != null && prev?.Result.StatusCode == 200)
                        {
                            #region Check for empty
                            //Ensure that Username doesn't have only space
                            if (string.IsNullOrWhiteSpace(prev.Result.ResultContent?.FirstName) && string.IsNullOrWhiteSpace(prev.Result.ResultContent?.LastName))
                            {
                                App.RegistryService.SetUsername(prev.Result.ResultContent?.Email);
                            }
                            else
                            {
                                App.RegistryService.SetUsername(prev.Result?.ResultContent?.FirstName + " " + prev.Result?.ResultContent?.LastName);
                            }
                            #endregion
                            App.RegistryService.SetUserEmail(prev.Result.ResultContent?.Email);
                            App.TrayIcon.ContextMenuStrip = menuSignedIn;
                            isValid = true;
                        }
                        else
                        {
                            App.TrayIcon.ContextMenuStrip = menuSignedOut;
                        }
                    }).Wait();
                }
                else
                {
                    // A blank or missing token skips the remote call and leaves the tray in the
                    // signed-out state.
                    App.TrayIcon.ContextMenuStrip = menuSignedOut;
                }
                return isValid;
            }
            catch (Exception exp)
            {
                App.Logger.Log(LogLevels.ERROR, exp);
                return false;
            }
        }

        private bool CheckExistanceOfTokenAndUsernameInRegistry()
        {
            App.Logger.Log(LogLevels.TRACE, "CheckExistanceOfTokenAndUsernameInRegistry is called");
            try
            {
                // Reads the HKCU subkey directly; a missing key returns false, and all three
                // values "value", "Username" and "UserEmail" must be non-blank for true.
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Constants.RegistryPath.HKCU_UninstallMinoZoPrint))
                {
                    if (key == null)
                        return false;  //If key is not available, then return false
                    else                //Else check whether token and Username is available
                        return (!string.IsNullOrWhiteSpace(Convert.ToString(key.GetValue("value"))) &&
                                !string.IsNullOrWhiteSpace(Convert.ToString(key.GetValue("Username"))) &&
                                !string.IsNullOrWhiteSpace(Convert.ToString(key.GetValue("UserEmail"))));
                }
            }
            catch (Exception exp)
            {
                // Any registry error counts as not signed in, which routes callers to the login
                // view.
                App.Logger.Log(LogLevels.ERROR, exp);
                return false;
            }
        }
        private string GetRSignLaunchUrl(string endUri, string email, string token)
        {
            try
            {
                // Both query values are URL-encoded; the response is read with gzip decompression
                // and the raw body is returned as text.
                string url = $"{endUri}Account/RSignDetailsEncr?ru={WebUtility.UrlEncode(email)}&rpk={WebUtility.UrlEncode(token)}";
                string contents = "";
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.AutomaticDecompression = DecompressionMethods.GZip;

                using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    contents = reader.ReadToEnd();
                }
                return contents;
            }
            catch (Exception)
            {
                // HttpWebRequest throws on error status codes, so failed lookups and network
                // errors both end up returning an empty string.
                return string.Empty;
            }
        }
        private void wnd_NextPrepareEvent(object value)
        {

            // Positional arguments: [0] a string parseable as a Guid, [1] the template type, [2]
            // EnvelopeDetails and [3] the file collection; a null value or a different order
            // throws, with no catch here.
            object[] args = value as object[];
            this.ContainerHolder = this.PrepareOptions;
            this.PrepareOptions.SelectedTemplateID = new Guid(args[0].ToString());
            this.PrepareOptions.TemplateType = args[1].ToString();
            this.PrepareOptions.EnvelopeDetails = (EnvelopeDetails)args[2];
            this.PrepareOptions.FileInfo = (ObservableCollection<FileDetails>)args[3];
            this.PrepareOptions.BackTemplateEvent -= wnd_BackPrepareEvent;
            this.PrepareOptions.BackTemplateEvent += wnd_BackPrepareEvent;
            this.PrepareOptions.OpenConfirmationEvent -= wnd_NextConfirmationEvent;
            this.PrepareOptions.OpenConfirmationEvent += wnd_NextConfirmationEvent;
            // Template details are loaded before the progress bar is hidden and the window is
            // brought forward.
            this.PrepareOptions.GetTemplateDetails();
            this.PrepareOptions.ProgressBarVisibilty = Visibility.Hidden;
            this.OpenInFront();

        }

        private void wnd_NextTemplateEvent(object value)
        {
            // Positional arguments: [0] a value convertible to int for the chosen print option,
            // [1] a TemplateOrRuleList and [2] the file collection.
            object[] args = value as object[];
            this.ContainerHolder = this.TemplateRuleOptions;
            this.TemplateRuleOptions.PrintOptionChecked = Convert.ToInt32(args[0]);
            this.TemplateRuleOptions.TemplateList = (TemplateOrRuleList)args[1];
            this.TemplateRuleOptions.FileInfo = (ObservableCollection<FileDetails>)args[2];
            TemplateRuleOptions.NextPrepareEvent -= wnd_NextPrepareEvent;
            TemplateRuleOptions.NextPrepareEvent += wnd_NextPrepareEvent;
            TemplateRuleOptions.BackDocumentEvent -= wnd_BackDocumentEvent;
            TemplateRuleOptions.BackDocumentEvent += wnd_BackDocumentEvent;
            TemplateRuleOptions.LoadTemplateRuleList();
            this.OpenInFront();

        }
        private void wnd_BackDocumentEvent(int value)
        {
            // The incoming value is not used; going back always resets the print option to
            // SendToOneClick and reuses the existing FileInfo without draining the queue.
            this.PrintOptions.PrintOptionChecked = PInvokeRestAPI.Helpers.APIConstants.PrintActions.SendToOneClick;
            this.ContainerHolder = this.PrintOptions;
            this.OpenInFront();
        }

        private void wnd_BackPrepareEvent(string value)
        {
            // Restores the template option chosen before moving forward, so the template view
            // reopens with that selection.
            this.TemplateRuleOptions.TemplateOptionChecked = value;
            this.ContainerHolder = this.TemplateRuleOptions;
            this.OpenInFront();
        }
        private void wnd_NextConfirmationEvent(string value)
        {
            // Reached from both the print and prepare views; the message is shown in the shared
            // confirmation view.
            this.ContainerHolder = this.ConfirmationWindow;
            this.ConfirmationWindow.Message = value;
            this.OpenInFront();
        }
        private void ShowLogIn()
        {
            // Unlike SignIn, this ignores IsSignedInSuccess, also clears ErrorMessage, and always
            // shows the Connect balloon.
            LoginWindow.Username = "";
            LoginWindow.Password = LoginWindow.PasswordText = "";
            LoginWindow.ErrorMessage = String.Empty;
            LoginWindow.ShowLogin("login");
            ContainerHolder = LoginWindow;
            this.OpenInFront();
            App.TrayIcon.ShowBalloonTip(3000, Convert.ToString(App.MinoZoResource["Notification_Idle_Title"]), Convert.ToString(App.MinoZoResource["Notification_Connect"]), System.Windows.Forms.ToolTipIcon.Info);
        }
        public void SetServerType()
        {
            // Called from the constructor and from ShowPrintOption, so the title suffix tracks the
            // server stored in the registry.
            if (App.RegistryService.SelectedServer == ServerType.Staging)
                ServerTypeVal = $" - Staging";
            else
                ServerTypeVal = string.Empty;
        }
    }
}
