/*
 * Keeps the application's settings in the Windows registry and mirrors them in public properties.
 * The constructor calls Load, which reads the current-user key once to fill most settings
 * properties with a stored value or a fallback, then reads it again and overwrites the values it
 * finds. GetBrowserList scans the registry for installed browsers and fills InstalledBrowsers; if
 * Load left Browser empty, it picks one from the user's http association. GetBrowser turns the
 * chosen name into a launch path, so it depends on GetBrowserList having run first. Save and Set
 * methods write values back, mostly to the current-user key, and update the matching property,
 * while Get methods read single values and cache them in their property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ZenviTec.Helpers;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using static ZenviTec.Helpers.CommonHelper;
using ZenviTec.Models.Enum;

namespace ZenviTec.Services
{
    using static Helpers.Constants;
    /// <summary>
    /// A centralized service to handle registry values
    /// </summary>
    public class RegistryService
    {
        /// <summary>
        /// Server URL
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// Server that currently logged in
        /// </summary>
        public ServerType SelectedServer { get; set; }

        /// <summary>
        /// Collection of browsers installed in the machine
        /// </summary>
        public Dictionary<string, string> InstalledBrowsers { get; set; }

        /// <summary>
        /// Reserved for future
        /// </summary>
        public string DefaultAccountId { get; set; }

        /// <summary>
        /// Default print action or print options
        /// </summary>
        public PrintAction DefaultPrintAction { get; set; }

        /// <summary>
        /// Flag to show or hide print options
        /// </summary>
        public bool AlwaysShowPrintingOptions { get; set; }

        /// <summary>
        /// To automatically go to Rsign after printing
        /// </summary>
        public bool AutomaticallyGotoRSign { get; set; }

        /// <summary>
        /// To reset login session on finish
        /// </summary>
        public bool ResetSessionOnFinish { get; set; }


        /// <summary>
        /// Default browser
        /// </summary>
        public string Browser { get; set; }

        /// <summary>
        /// Configured language
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Logger level
        /// </summary>
        public LogLevels LoggerLevel { get; set; }

        /// <summary>
        /// Log folder path
        /// </summary>
        public string LogPath { get; set; }

        /// <summary>
        /// Server instance cloud or custom
        /// </summary>
        public int ServerInstance { get; set; }

        /// <summary>
        /// Reserved for future
        /// </summary>
        public string CustomServerInstance { get; set; }

        /// <summary>
        /// To launch ZenviTec on Startup
        /// </summary>
        public bool LaunchOnStartup { get; set; }

        /// <summary>
        /// To ovrride extension change
        /// </summary>
        public bool ExtensionChangeOverride { get; set; }

        /// <summary>
        /// Persist login authentication token
        /// </summary>
        public bool PersistLogin { get; set; }

        /// <summary>
        /// Reserved for future
        /// </summary>
        public string SeedGuid { get; set; }

        /// <summary>
        /// Use chunked upload to send larger files
        /// </summary>
        public bool UseChunkedUpload { get; set; }

        /// <summary>
        /// Size of file to chunked
        /// </summary>
        public int ChunkSize { get; set; }

        /// <summary>
        /// API version - V1 or V2
        /// </summary>
        public string ApiVersion { get; set; }

        /// <summary>
        /// Logged in API user
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Logged in API user email
        /// </summary>
        public string UserEmail { get; set; }

        /// <summary>
        /// rappdump file location
        /// </summary>
        public string DumpPath { get; set; }

        /// <summary>
        /// Login on application startup
        /// </summary>
        public bool LoginOnStartUp { get; set; }

        /// <summary>
        /// Current envelope ID
        /// </summary>
        public string EnvelopeID { get; set; }

        /// <summary>
        /// Print or preview
        /// </summary>
        public bool DefaultPrintOption { get; set; }

        /// <summary>
        /// RMail Application installation path
        /// </summary>
        public string ZenviTecLocation { get; set; }

        /// <summary>
        /// Instance of RegistryService
        /// </summary>
        public RegistryService()
        {
            // intialize the public properties
            // so that our main app can reference
            Load();


        }

        /// <summary>
        /// Get the list of browsers installed
        /// </summary>
        public void GetBrowserList()
        {
            // Everything below runs inside this catch-all, so a failure not handled by an inner
            // catch is logged at ERROR and leaves InstalledBrowsers and Browser as they were at
            // that point; the method itself does not throw to its caller.
            try
            {
                // The candidate keys are searched in list order, current user before local machine
                // and native before WOW6432Node. A name already seen is skipped, so the first key
                // listing a browser name decides its path. OpenSubKey returns null for a missing
                // key, so entries in this list may be null.
                List<RegistryKey> openKeys = new List<RegistryKey>();

                //From HKCU a local user during application runtime could register
                //their own browsers, without modifying HKLM
                //From HKLM Task scheduler does not have access to HKCU hive
                openKeys.Add(Registry.CurrentUser.OpenSubKey("SOFTWARE\\Clients\\StartMenuInternet", RegistryKeyPermissionCheck.ReadSubTree));
                openKeys.Add(Registry.CurrentUser.OpenSubKey("SOFTWARE\\WOW6432Node\\Clients\\StartMenuInternet", RegistryKeyPermissionCheck.ReadSubTree));
                openKeys.Add(Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\StartMenuInternet", RegistryKeyPermissionCheck.ReadSubTree));
                openKeys.Add(Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Clients\\StartMenuInternet", RegistryKeyPermissionCheck.ReadSubTree));


                // Keep a dictionary of <BrowserName,FilePath> values
                Dictionary<string, string> browserList = new Dictionary<string, string>();

                //keep a reverse lookup of <FilePath,BrowserName> values to be used during GetBrowser
                Dictionary<string, string> reverseLookup = new Dictionary<string, string>();


                // Detect installed browsers in Computer/CurrentUser
                //Software\Clients\StartMenuInternet
                foreach (RegistryKey key in openKeys)
                {
                    // Hives where the key does not exist show up as null here and are skipped.
                    if (key != null)
                    {
                        // Disposing each opened key here releases its handle once its subkeys have
                        // been read, whether or not reading them succeeds.
                        using (key)
                        {
                            // This catches failures of GetSubKeyNames itself, such as lacking the
                            // rights to enumerate; the scan then moves on to the next hive and
                            // logs at WARNING level.
                            try
                            {
                                foreach (string subkey_name in key.GetSubKeyNames())
                                {
                                    // A failure inside one browser entry is logged at TRACE and
                                    // drops only that entry, so one broken subkey does not stop
                                    // the scan.
                                    try
                                    {
                                        // The using block disposes the subkey even when reading
                                        // its values throws.
                                        using (RegistryKey subkey = key.OpenSubKey(subkey_name))
                                        {
                                            // GetValue(null) reads the subkey's default value,
                                            // which serves as the display name. When that value is
                                            // absent, ToString is called on null and throws, and
                                            // the catch below drops the entry.
                                            string name = subkey.GetValue(null).ToString().StripQuotes();

                                            // When the same name appears in several hives, the
                                            // first path found is kept. For example, a browser
                                            // listed under both current user and local machine
                                            // keeps the current-user command.
                                            if (!browserList.ContainsKey(name))
                                            {
                                                using RegistryKey cmd = subkey.OpenSubKey(@"shell\open\command", false);

                                                // Entries without an open command are left out,
                                                // because they have no command to launch.
                                                if (cmd != null)
                                                {
                                                    // The default value of shell\open\command holds the
                                                    // launch command; a command key without one is
                                                    // skipped.
                                                    object value = cmd.GetValue(null);

                                                    if (value != null)
                                                    {
                                                        // The stored path is the command's default value
                                                        // after StripQuotes. The same string keys the
                                                        // reverse map, so the UserChoice lookup below must
                                                        // reduce its command to an identical string to find
                                                        // a match.
                                                        browserList[name] = value.ToString().StripQuotes();
                                                        // The hive order decides which path a name keeps. If
                                                        // two names share the same command path, the later
                                                        // name overwrites the earlier one in the reverse
                                                        // map.
                                                        reverseLookup[browserList[name]] = name;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        App.Logger.Log(LogLevels.TRACE, "Browser registry - fail to open or read key", "RegistryService.cs", "GetBrowserList", 114);
                                        App.Logger.Log(LogLevels.TRACE, ex, "RegistryService.cs", "GetBrowserList", 115);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                App.Logger.Log(LogLevels.WARNING, "Browser registry unexpected error", "RegistryService.cs", "GetBrowserList", 121);
                                App.Logger.Log(LogLevels.WARNING, ex, "RegistryService.cs", "GetBrowserList", 122);
                            }
                        }
                    }
                }

                // check if Microsoft Edge is installed
                try
                {
                    // check for windows 10 or later
                    object currentMajorVersionNumber = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", null);
                    // CurrentMajorVersionNumber is read as an object and parsed through its string
                    // form, so a DWORD value of 10 becomes 10.0. A missing value skips the Edge
                    // check, and a non-numeric value throws into the catch below.
                    if (currentMajorVersionNumber != null && double.Parse(currentMajorVersionNumber.ToString()) >= 10)
                    {
                        // Edge is detected by the presence of this per-user package storage key.
                        using RegistryKey edgeKey = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppContainer\Storage\microsoft.microsoftedge_8wekyb3d8bbwe");
                        // Edge is stored under a fixed name with the microsoft-edge: URI scheme
                        // instead of a file path, and it overwrites any entry of that name found
                        // earlier. The scheme value is not added to the reverse map.
                        if (edgeKey != null)
                        {
                            browserList["Microsoft Edge"] = "microsoft-edge:";
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Log(LogLevels.TRACE, "Fail to detect MS Edge", "RegistryService.cs", "GetBrowserList", 141);
                    App.Logger.Log(LogLevels.TRACE, ex, "RegistryService.cs", "GetBrowserList", 142);
                }


                // assign to the public properties
                InstalledBrowsers = browserList;

                // When no browsers were found, the method stops here and Browser keeps the value
                // Load gave it. GetBrowser then returns null because InstalledBrowsers is empty.
                if (browserList == null || browserList.Count == 0)
                {
                    App.Logger.Log(LogLevels.ERROR, "No browsers found!!!!", "RegistryService.cs", "GetBrowserList", 149);
                    return;
                }

                // default value of Browser (in case it's not set in the Registry)
                if (string.IsNullOrEmpty(Browser) && InstalledBrowsers.Count > 0)
                {
                    // The first enumerated entry is the fallback choice, and each branch below
                    // either keeps it or replaces it with the user's default browser. Dictionary
                    // enumeration order is not part of its contract, so this code does not fix
                    // which entry counts as first.
                    Browser = InstalledBrowsers.First().Key;

                    // get the Windows user-designated default browser progid
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
                    {
                        // Without a UserChoice key there is no user-designated browser, so the
                        // fallback stays.
                        if (key == null)
                        {
                            //set default to the first browser
                            Browser = InstalledBrowsers.First().Key;
                            return;
                        }
                        else
                        {
                            // The ProgId names the class registered for the user's http choice. A
                            // value of a type other than string would make this cast throw into
                            // the outer catch.
                            string progId = (string)key.GetValue("ProgId");

                            // The ProgId is compared with this fixed value. On a match, Browser
                            // becomes the name the Edge entry is stored under above; if that entry
                            // was not added, GetBrowser falls back to the first installed browser.
                            if (progId == "AppXq0fevzme2pys62n3e0fbqa7peapykr8v")
                            {
                                // if it's MS Edge 
                                Browser = "Microsoft Edge";
                                return;
                            }
                            else if (progId == null)
                            {
                                //set default to the first browser
                                Browser = InstalledBrowsers.First().Key;
                                return;
                            }
                            else
                            {
                                // use the registered ProgId to find the HKLM path to the executable file
                                // example for a user that sets Chrome to be their default browser HKCU\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice ProgId = ChromeHTML 
                                // at HKCU\Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice\ProgId look up key HKLM\SOFTWARE\Classes\{ProgId}
                                //HKLM \ SOFTWARE \ Classes \ ChromeHTML \ shell \ open \ command is the executable file name	e.g.- " C:\Program Files (x86)\Google\Chrome\Application\chrome.exe" -- "%1"
                                using (RegistryKey userChoiceBrowser = Registry.ClassesRoot.OpenSubKey($@"{progId}\shell\open\command"))
                                {
                                    // Registry.ClassesRoot is the merged view of per-user and
                                    // per-machine classes. A ProgId with no open command leaves
                                    // the fallback in place.
                                    if (userChoiceBrowser == null)
                                    {
                                        //set default to the first browser
                                        Browser = InstalledBrowsers.First().Key;
                                        return;
                                    }
                                    string filePath = (string)userChoiceBrowser.GetValue(null);

                                    // A command key with no default value also keeps the fallback
                                    // browser.
                                    if (filePath == null)
                                    {
                                        //set default to the first browser
                                        Browser = InstalledBrowsers.First().Key;
                                        return;
                                    }

                                    // extract the file path and find the matching BrowserName
                                    var match = Regex.Match(filePath, "\"(.*?)\"");

                                    // The non-greedy pattern takes the first double-quoted span.
                                    // For the command "C:\Apps\b.exe" -- "%1" the match is the
                                    // quoted executable path. An unquoted command does not match,
                                    // and the fallback stays.
                                    if (match.Success)
                                    {
                                        // match.Value still includes the surrounding quotes, so
                                        // they are stripped to give the same form the reverse map
                                        // was keyed with.
                                        string path = match.Value.StripQuotes();

                                        // The reverse map uses the default case-sensitive
                                        // comparer. A path not found among the scanned browsers,
                                        // for example one differing only in letter case, keeps the
                                        // fallback.
                                        if (reverseLookup.ContainsKey(path))
                                        {
                                            Browser = reverseLookup[path];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (InstalledBrowsers.Count == 0)
                {
                    App.Logger.Log(LogLevels.WARNING, "Cannot detect list of installed browsers", "RegistryService.cs", "GetBrowserList", 207);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Detect browser unexpected error", "RegistryService.cs", "GetBrowserList", 212);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "GetBrowserList", 213);
            }
        }

        /// <summary>
        /// Load registry keys
        /// </summary>
        public void Load()
        {

            // The first pass fills each property from the current-user key or a fallback. The
            // null-conditional calls make a missing key behave like a key with no values, so a
            // fresh profile gets every default. Values are cast straight from the boxed registry
            // object, so a value stored with an unexpected registry type throws; Load has no
            // catch, so that exception leaves the constructor.
            using (var zenviTecSubKey = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, RegistryKeyPermissionCheck.ReadSubTree))
            {
                // A DWORD comes back as a boxed int, which unboxes directly to the enum. The
                // fallback is boxed as the enum itself, so both branches cast the same way. The
                // number is not checked against the enum's defined members.
                DefaultPrintAction = (PrintAction)(zenviTecSubKey?.GetValue("DefaultPrintAction") ?? PrintAction.SendToNewEnvelope);
                SelectedServer = (ServerType)(zenviTecSubKey?.GetValue("Server") ?? ServerType.Production);
                ServerUrl = (string)zenviTecSubKey?.GetValue("ServerUrl");
                // Flags are stored as DWORD 0 or 1, and Convert.ToBoolean maps any nonzero number
                // to true. A fallback of 1 means the option is on when no value is stored.
                AlwaysShowPrintingOptions = Convert.ToBoolean(zenviTecSubKey?.GetValue("AlwaysShowPrintingOptions") ?? 1);
                AutomaticallyGotoRSign = Convert.ToBoolean(zenviTecSubKey?.GetValue("AutomaticallyGotoRSign") ?? 1);
                ResetSessionOnFinish = Convert.ToBoolean(zenviTecSubKey?.GetValue("ResetSessionOnFinish") ?? 0);
                Browser = (string)zenviTecSubKey?.GetValue("Browser");
                Language = (string)zenviTecSubKey?.GetValue("Language") ?? "en-US";
                LoggerLevel = (LogLevels)(zenviTecSubKey?.GetValue("LogLevel") ?? LogLevels.DEBUG);
                // When LogPath is absent, App.tempLogPath is used. The next line removes the
                // quotes the save methods add and turns a blank value into an empty string; for
                // example, a stored "C:\Logs" becomes C:\Logs.
                LogPath = (string)zenviTecSubKey?.GetValue("LogPath") ?? App.tempLogPath;
                LogPath = string.IsNullOrWhiteSpace(LogPath) ? string.Empty : LogPath.Trim('"');
                // Casting to int requires a DWORD; a missing value gives 0.
                ServerInstance = (int)(zenviTecSubKey?.GetValue("ServerInstance") ?? 0);
                CustomServerInstance = (string)zenviTecSubKey?.GetValue("CustomServerInstance");
                LaunchOnStartup = Convert.ToBoolean(zenviTecSubKey?.GetValue("LaunchOnStartup") ?? 1);
                ExtensionChangeOverride = Convert.ToBoolean(zenviTecSubKey?.GetValue("ExtensionChangeOverride") ?? 0);
                PersistLogin = Convert.ToBoolean(zenviTecSubKey?.GetValue("PersistLogin") ?? 1);
                SeedGuid = (string)zenviTecSubKey?.GetValue("Guid");
                UseChunkedUpload = Convert.ToBoolean(zenviTecSubKey?.GetValue("ChunkedUpload") ?? 0);
                // Unboxing null to int? gives null, so a missing ChunkSize falls back to
                // Defaults.ChunkSize.
                ChunkSize = (int?)(zenviTecSubKey?.GetValue("ChunkSize")) ?? Defaults.ChunkSize;
                ApiVersion = (string)zenviTecSubKey?.GetValue("ApiVersion");
                DumpPath = (string)zenviTecSubKey?.GetValue("DumpPath");
                LoginOnStartUp = Convert.ToBoolean(zenviTecSubKey?.GetValue("LoginOnStartUp") ?? 1);
            }

            //For default value if no value set in the registry.
            if(string.IsNullOrEmpty(ApiVersion))
            {
                // An empty string read from the registry counts as unset, so both a missing and an
                // empty ApiVersion become V2.
                ApiVersion = "V2";
            }


            // The key is read a second time. Each value present here overwrites the property set
            // in the first pass, and a missing value leaves the first-pass result in place,
            // including the fallbacks.
            using (var zenviTecSubKey = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, RegistryKeyPermissionCheck.ReadSubTree))
            {
                object defaultPrint = zenviTecSubKey?.GetValue("DefaultPrintAction");
                if (defaultPrint != null)
                {
                    DefaultPrintAction = (PrintAction)defaultPrint;
                }

                object printingOptions = zenviTecSubKey?.GetValue("AlwaysShowPrintingOptions");
                if (printingOptions != null)
                {
                    // The boxed value is unboxed through int? and converted, so any nonzero DWORD
                    // gives true, as in the first pass.
                    AlwaysShowPrintingOptions = Convert.ToBoolean((int?)printingOptions);
                }

                object gotoRsign = zenviTecSubKey?.GetValue("AutomaticallyGotoRSign");
                if (gotoRsign != null)
                {
                    AutomaticallyGotoRSign = Convert.ToBoolean((int?)gotoRsign);
                }

                object resetSession = zenviTecSubKey?.GetValue("ResetSessionOnFinish");
                if (resetSession != null)
                {
                    ResetSessionOnFinish = Convert.ToBoolean((int?)resetSession);
                }

                object language = zenviTecSubKey?.GetValue("Language");
                if (language != null)
                {
                    Language = (string)language;
                }

                object loggerLevel = zenviTecSubKey?.GetValue("LogLevel");
                if (loggerLevel != null)
                {
                    LoggerLevel = (LogLevels)loggerLevel;
                }

                object launchOnStartup = zenviTecSubKey?.GetValue("LaunchOnStartup");
                if (launchOnStartup != null)
                {
                    LaunchOnStartup = Convert.ToBoolean((int?)launchOnStartup);
                }

                // GetValue is called twice here, once for the null check and once to read. The
                // path is then normalised the same way as in the first pass, with quotes trimmed
                // and blanks turned into an empty string.
                if (zenviTecSubKey?.GetValue("LogPath") != null)
                {
                    LogPath = Convert.ToString(zenviTecSubKey.GetValue("LogPath"));
                    LogPath = string.IsNullOrWhiteSpace(LogPath) ? string.Empty : LogPath.Trim('"');
                }
            }
        }


        /// <summary>
        /// Save setting in local machine keys
        /// </summary>
        public void SaveLocalMachineKeys()
        {
            App.Logger.Log(LogLevels.DEBUG, "Machine Registry Saving", "RegistryService.cs", "SaveLocalMachineKeys", 345);

            // Writing to the local-machine key needs write access to that hive, which usually
            // means an elevated process. An access failure, or a missing key that makes OpenSubKey
            // return null, throws and is logged here rather than reaching the caller.
            try
            {
                using (var zenviTecSubKey = Registry.LocalMachine.OpenSubKey(RegistryPath.HKLM_UninstallMinoZoPrintWow64, true))
                {
                    // The path is stored in quotes but kept unquoted in memory, as
                    // SaveCurrentUserLogSettings does.
                    zenviTecSubKey.SetValue("LogPath", string.IsNullOrWhiteSpace(LogPath) ? string.Empty : $"\"{LogPath}\"");
                    // Load reads only the current-user key, so it does not read these
                    // local-machine values back. GetMaxFileSize is the method in this class that
                    // reads this local-machine key.
                    zenviTecSubKey.SetValue("ServerInstance", ServerInstance);
                    // SetValue rejects null, so unset strings are written as empty strings.
                    zenviTecSubKey.SetValue("CustomServerInstance", CustomServerInstance ?? string.Empty);
                    // Booleans are written as DWORD 1 or 0 through Convert.ToInt32, the same form
                    // Load reads with Convert.ToBoolean.
                    zenviTecSubKey.SetValue("PersistLogin", Convert.ToInt32(PersistLogin));
                    zenviTecSubKey.SetValue("Browser", Browser ?? string.Empty);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Registry Service failed to save...", "RegistryService.cs", "SaveLocalMachineKeys", 359);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "SaveLocalMachineKeys", 360);
            }
        }

        /// <summary>
        /// Save setting in CurrentUser keys
        /// </summary>
        public void SaveCurrentUserKeys()
        {
            App.Logger.Log(LogLevels.DEBUG, "Current User Registry Saving", "RegistryService.cs", "SaveCurrentUserKeys", 365);

            try
            {
                // CreateSubKey opens the key for writing and creates it first on a fresh profile,
                // so this save works before any value exists. Only this subset of properties is
                // written here; ServerInstance and PersistLogin, for example, are saved by
                // SaveLocalMachineKeys instead.
                using (var zenviTecSubKey = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
                {
                    // Enums are stored as their integer value, which Load unboxes back into the
                    // enum.
                    zenviTecSubKey.SetValue("DefaultPrintAction", (int)DefaultPrintAction);
                    zenviTecSubKey.SetValue("AlwaysShowPrintingOptions", Convert.ToInt32(AlwaysShowPrintingOptions));
                    zenviTecSubKey.SetValue("AutomaticallyGotoRSign", Convert.ToInt32(AutomaticallyGotoRSign));
                    zenviTecSubKey.SetValue("ResetSessionOnFinish", Convert.ToInt32(ResetSessionOnFinish));
                    // SetValue throws on a null value, so a missing Browser or ServerUrl is saved
                    // empty.
                    zenviTecSubKey.SetValue("Browser", Browser ?? string.Empty);
                    zenviTecSubKey.SetValue("Language", Language ?? string.Empty);
                    zenviTecSubKey.SetValue("LogLevel", (int)LoggerLevel);
                    zenviTecSubKey.SetValue("LoginOnStartUp", Convert.ToInt32(LoginOnStartUp));
                    // ServerUrl is written under the name Load reads. SaveCurrentUserServerSetting
                    // writes it with different letter case, but that addresses the same value
                    // because registry value names are case-insensitive.
                    zenviTecSubKey.SetValue("ServerUrl", ServerUrl ?? string.Empty);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Registry Service failed to save...", "RegistryService.cs", "SaveCurrentUserKeys", 382);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "SaveCurrentUserKeys", 383);
            }
        }

        /// <summary>
        /// Save print options setting in CurrentUser keys
        /// </summary>
        /// <param name="action"></param>
        /// <param name="show"></param>
        public void SaveCurrentUserKeysPrintOptions(int? action, bool show)
        {
            App.Logger.Log(LogLevels.DEBUG, "Current User Registry Saving Print Options", "RegistryService.cs", "SaveCurrentUserKeysPrintOptions", 388);

            try
            {
                // A null action leaves both the stored default print action and the property
                // untouched, while show is written on every call.
                using (var zenviTecSubKey = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
                {
                    if (action != null)
                    {
                        // A non-null int? boxes to a plain int, so the value is stored as a DWORD
                        // just as SaveCurrentUserKeys writes it. The cast to PrintAction does not
                        // check the number.
                        zenviTecSubKey.SetValue("DefaultPrintAction", action);
                        DefaultPrintAction = (PrintAction)action;
                    }

                    // Each property is updated only after its write succeeds, so if SetValue
                    // throws, the in-memory value still matches what is stored.
                    zenviTecSubKey.SetValue("AlwaysShowPrintingOptions", Convert.ToInt32(show));
                    AlwaysShowPrintingOptions = show;
                };
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Registry Service failed to save...", "RegistryService.cs", "SaveCurrentUserKeysPrintOptions", 400);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "SaveCurrentUserKeysPrintOptions", 401);
            }
        }

        /// <summary>
        /// Save browser change in CurrentUser keys
        /// </summary>
        /// <param name="value"></param>
        public void SaveCurrentUserBrowserOption(string value)
        {
            App.Logger.Log(LogLevels.DEBUG, "Current User Registry Saving Browser", "RegistryService.cs", "SaveCurrentUserBrowserOption", 388);

            try
            {
                using (var zenviTecSubKey = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
                {
                    // A blank value is ignored, keeping both the stored and the in-memory browser,
                    // although CreateSubKey has still created the key.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        zenviTecSubKey.SetValue("Browser", value);
                        Browser = value;
                    }

                };
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Registry Service failed to save...", "RegistryService.cs", "SaveCurrentUserBrowserOption", 400);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "SaveCurrentUserBrowserOption", 401);
            }
        }

        /// <summary>
        /// Save server option in CurrentUser keys
        /// </summary>
        /// <param name="server"></param>
        public void SaveCurrentUserServerSetting(ServerType server, string serverUrl = "")
        {
            App.Logger.Log(LogLevels.DEBUG, "Current User Registry Saving Server", "RegistryService.cs", "SaveCurrentUserBrowserOption", 388);

            try
            {
                using (var zenviTecSubKey = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
                {
                    // If either write throws, for example SetValue on a null serverUrl, neither
                    // property is updated, though Server may already be stored. The default empty
                    // serverUrl clears the stored URL.
                    zenviTecSubKey.SetValue("Server", (int)server);
                    // Registry value names ignore case, so this overwrites the ServerUrl value
                    // that Load reads.
                    zenviTecSubKey.SetValue("serverUrl", serverUrl);
                    ServerUrl = serverUrl;
                    SelectedServer = server;
                };
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Registry Service failed to save...", "RegistryService.cs", "SaveCurrentUserServerSetting", 400);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "SaveCurrentUserServerSetting", 401);
            }
        }
        #region auth
        /// <summary>
        /// Remove login token
        /// </summary>
        internal void RemoveEncryptedToken()
        {
            // OpenSubKey with true opens the key for writing. It returns null when the key is
            // missing, and then there is nothing to remove.
            using (var zenviTecSubKey = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, true))
            {
                // DeleteValue with one argument throws when the value does not exist, so presence
                // is checked first. Unlike the save methods, this method has no catch, so an
                // access failure reaches the caller.
                if (zenviTecSubKey != null && zenviTecSubKey.GetValue("Value") != null)
                {
                    zenviTecSubKey.DeleteValue("Value");
                }
            };
        }

        /// <summary>
        /// Get encrypted login token
        /// </summary>
        /// <returns></returns>
        public string GetEncryptedToken()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                    return null;

                // Value names are case-insensitive, so this reads the same entry
                // RemoveEncryptedToken deletes. A missing entry returns null, and a non-string
                // entry makes the cast throw.
                var token = key.GetValue("value", null);

                return (string)token;
            }
        }

        /// <summary>
        /// Store encrypted login token
        /// </summary>
        /// <param name="token"></param>
        public void SetEncryptedToken(string token)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                // SetValue throws on a null token, and with no catch here the exception reaches
                // the caller; RemoveEncryptedToken is the way to clear the stored token.
                key.SetValue("value", token);
            }
        }

        /// <summary>
        /// Remove login username
        /// </summary>
        internal void RemoveUsername()
        {
            using (var zenviTecSubKey = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, true))
            {
                // Username is cleared in memory only when a stored value existed, so a property
                // set without a stored value survives this call.
                if (zenviTecSubKey != null && zenviTecSubKey.GetValue("Username") != null)
                {
                    zenviTecSubKey.DeleteValue("Username");
                    Username = null;
                }
            };
        }

        /// <summary>
        /// Get login username
        /// </summary>
        /// <returns></returns>
        public string GetUsername()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                {
                    // The property is refreshed on every call, so after GetUsername it mirrors the
                    // registry, including null when the key or value is missing.
                    Username = null;
                    return null;
                }

                var username = key.GetValue("Username", null);

                Username = (string)username;

                return (string)username;
            }
        }

        /// <summary>
        /// Store login username
        /// </summary>
        /// <param name="username"></param>
        public void SetUsername(string username)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                // The string is stored before the property changes, so a null username throws from
                // SetValue and leaves Username as it was.
                key.SetValue("Username", username);
                Username = username;
            }
        }

        /// <summary>
        /// Remove login email
        /// </summary>
        internal void RemoveUserEmail()
        {
            using (var zenviTecSubKey = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, true))
            {
                // As in RemoveUsername, the property is cleared only when a stored value was found
                // and deleted.
                if (zenviTecSubKey != null && zenviTecSubKey.GetValue("UserEmail") != null)
                {
                    zenviTecSubKey.DeleteValue("UserEmail");
                    UserEmail = null;
                }
            };
        }

        /// <summary>
        /// Get login email
        /// </summary>
        /// <returns></returns>
        public string GetUserEmail()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                {
                    UserEmail = null;
                    return null;
                }

                var useremail = key.GetValue("UserEmail", null);
                // The cached UserEmail is overwritten on each call with the stored value, or with
                // null when there is none.
                UserEmail = (string)useremail;

                return (string)useremail;
            }
        }

        /// <summary>
        /// Store login email
        /// </summary>
        /// <param name="useremail"></param>
        public void SetUserEmail(string useremail)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                // A null useremail throws from SetValue before UserEmail changes.
                key.SetValue("UserEmail", useremail);
                UserEmail = useremail;
            }
        }

        /// <summary>
        /// Get application verison
        /// </summary>
        /// <returns></returns>
        public string GetAppVersion()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                    return null;

                // HasAgreedLicense writes this version value whenever the stored version differs
                // from the running one.
                return (string)key.GetValue("version", null);
            }
        }
        #endregion

        #region get value
        /// <summary>
        /// Get the path of the default browser.
        /// Based on registry to detect it.
        /// </summary>
        /// <returns></returns>
        public string GetBrowser()
        {
            try
            {
                // InstalledBrowsers stays null until GetBrowserList assigns it, so calling
                // GetBrowser first returns null and logs a warning.
                if (string.IsNullOrEmpty(Browser) || InstalledBrowsers == null || InstalledBrowsers.Count == 0)
                {
                    App.Logger.Log(LogLevels.WARNING, $"GetBrowser() is returning null. \nDesignated Browser Name: {(string.IsNullOrEmpty(Browser) ? "empty" : Browser)} InstalledBrowsersCount: {(InstalledBrowsers == null ? "null" : InstalledBrowsers.Count.ToString())}", "RegistryService.cs", "GetBrowser", 443);
                    return null;
                }
                else if (InstalledBrowsers.ContainsKey(Browser))
                {
                    // The result is a file path or, for the Edge entry, the microsoft-edge: URI
                    // scheme, so callers receive either form. A Browser name that is not in the
                    // list, for example one saved before that browser was removed, falls through
                    // to the first value in enumeration order.
                    return InstalledBrowsers[Browser];
                }
                else
                {
                    // else use the first browser found
                    return InstalledBrowsers.Values.First();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into null, the same result as the
                // not-configured case above.
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "GetBrowser", 462);
                return null;
            }
        }

        /// <summary>
        /// Get absolute path based on current directory
        /// </summary>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        public string GetAbsolutePath(string relativePath)
        {
            // GetCallingAssembly is the assembly of the method that called GetAbsolutePath, so the
            // base directory depends on the caller. For relativePath logs\app.txt and an assembly
            // in C:\App, the result is C:\App\logs\app.txt. Path.Combine returns a rooted
            // relativePath unchanged.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), relativePath);
        }

        /// <summary>
        /// Set or update pipe name for win app communication
        /// </summary>
        /// <param name="pipeName"></param>
        public void UpdatePipeName(string pipeName)
        {
            try
            {
                // This first block only makes sure the key exists. A missing key is created and
                // its handle disposed at once, so the writable open below finds it.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, true))
                {
                    if (key == null)
                    {
                        Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint)?.Dispose();
                    }
                }

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, true))
                {
                    // The pipe name is stored as pname. A failure at any step is logged and not
                    // rethrown.
                    key.SetValue("pname", pipeName);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Registry value for pipe named failed to update.", "RegistryService.cs", "UpdatePipeName", 488);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "UpdatePipeName", 489);
            }
        }

        /// <summary>
        /// Get maximum file size to allow upload
        /// </summary>
        /// <returns></returns>
        public long GetMaxFileSize()
        {
            // The size starts at Defaults.MaxFileSize, which is returned when the local-machine
            // key or the MaxFileSize value is missing.
            long size = Defaults.MaxFileSize;
            try
            {

                using RegistryKey zenviTecKey = Registry.LocalMachine.OpenSubKey(RegistryPath.HKLM_UninstallMinoZoPrintWow64);

                if (zenviTecKey != null)
                {
                    object fileSize;

                    if ((fileSize = zenviTecKey.GetValue("MaxFileSize")) != null)
                    {
                        // Convert.ToUInt64 accepts DWORD, QWORD and numeric string values. A DWORD
                        // above the int range comes back from the registry as a negative int,
                        // which makes it throw OverflowException, and a QWORD above long.MaxValue
                        // wraps negative in the unchecked cast to long.
                        size = (long)Convert.ToUInt64(fileSize);

                        App.Logger.Log(LogLevels.DEBUG, $"MaxFileSize obtained from registry. Value: {size}", "RegistryService.cs", "GetMaxFileSize", 508);

                        // Throwing sends a size of zero or below to the catch, which restores the
                        // default, so this method does not return a non-positive registry value;
                        // for example, a stored 0 gives the default.
                        if (size < 1)
                        {
                            throw new ArgumentOutOfRangeException("MaxFileSize", size, "must not be less than 1");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // default
                size = Defaults.MaxFileSize;

                App.Logger.Log(LogLevels.WARNING, ex, "RegistryService.cs", "GetMaxFileSize", 517);
                App.Logger.Log(LogLevels.WARNING, $"Exception while obtaining MaxFileSize from registry. Defaulting to: {size}", "RegistryService.cs", "GetMaxFileSize", 518);
            }

            return size;
        }
        #endregion

        #region license agreement
        /// <summary>
        /// Check app version and License agreement
        /// </summary>
        /// <value></value>
        public bool HasAgreedLicense()
        {
            App.Logger.Log(LogLevels.DEBUG, "Check Version and License agreement in registry", "RegistryService.cs", "HasAgreedLicense", 526);

            try
            {
                // CreateSubKey is used even for this check, so the version and license values can
                // be written when needed. Any failure, including creating the key, is logged and
                // the method returns false.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    // if not same version or user has not agreed ro license agreement till now
                    if ((key.GetValue("version") ?? "").ToString() != GetVersionNumber())
                    {
                        //update current version
                        key.SetValue("version", GetVersionNumber());
                        // A missing or different stored version, compared as strings with
                        // GetVersionNumber, stamps the running version and resets license to 0.
                        // Every version change therefore requires agreeing again; for example,
                        // stored version A against running version B writes B and returns false.
                        key.SetValue("license", 0);
                        return false;
                    }

                    // When the versions match, the answer is the stored license flag, where
                    // nonzero means agreed and a missing flag reads as 0.
                    return Convert.ToBoolean(key?.GetValue("license") ?? 0);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Check Version and License agreement Registry Service failed to save...", "RegistryService.cs", "HasAgreedLicense", 546);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "HasAgreedLicense", 547);
            }

            return false;
        }

        /// <summary>
        /// License agreement
        /// </summary>
        public void SaveAgreedLicenseAgreement()
        {
            try
            {
                App.Logger.Log(LogLevels.DEBUG, "Saving License agreement in registry", "RegistryService.cs", "SaveAgreedLicenseAgreement", 556);

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    // Only the flag is written here. HasAgreedLicense must already have stamped
                    // the running version, otherwise its next version check resets this flag to 0.
                    key.SetValue("license", 1);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "License agreement Registry Service failed to save...", "RegistryService.cs", "SaveAgreedLicenseAgreement", 564);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "SaveAgreedLicenseAgreement", 565);
            }
        }
        #endregion

        /// <summary>
        /// Save current user setting for logs
        /// </summary>
        /// <param name="logPath"></param>
        /// <param name="logLevel"></param>
        /// <param name="logSaveOption"></param>
        public void SaveCurrentUserLogSettings(string logPath, int? logLevel, int? logSaveOption)
        {
            App.Logger.Log(LogLevels.DEBUG, "Current User setting", "RegistryService.cs", "SaveCurrentUserKeys", 585);

            try
            {
                using (var zenviTecSubKey = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
                {
                    // A blank logPath leaves both the stored and the in-memory path alone. The
                    // path is stored wrapped in double quotes while the property holds it bare,
                    // and Load trims the quotes off again; for example, C:\Logs is saved as
                    // "C:\Logs" and read back as C:\Logs.
                    if (!string.IsNullOrWhiteSpace(logPath))
                    {
                        zenviTecSubKey.SetValue("LogPath", $"\"{logPath}\"");
                        LogPath = logPath;
                    }

                    if (logLevel != null)
                    {
                        // A non-null int? boxes to int and is stored as a DWORD. The enum cast
                        // does not check that the number is a defined log level.
                        zenviTecSubKey.SetValue("LogLevel", logLevel);
                        LoggerLevel = (LogLevels)logLevel;
                    }
                }
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, "Registry Service failed to save...", "RegistryService.cs", "SaveCurrentUserKeys", 600);
                App.Logger.Log(LogLevels.ERROR, ex, "RegistryService.cs", "SaveCurrentUserKeys", 610);
            }
        }

        /// <summary>
        /// Get current envelope id from registry
        /// </summary>
        /// <returns></returns>
        public string GetEnvelopeId()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                {
                    // As with the other getters, the property is refreshed from the registry on
                    // each call and becomes null when the key or value is missing.
                    EnvelopeID = null;
                    return null;
                }

                var envelopeId = key.GetValue("EnvelopeID", null);
                EnvelopeID = (string)envelopeId;

                return (string)envelopeId;
            }
        }

        /// <summary>
        /// Store current envelope id for open envelope
        /// </summary>
        /// <param name="envelopeId"></param>
        public void SetEnvelopeId(string envelopeId)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                // SetValue throws on a null envelopeId, and with no catch here EnvelopeID stays
                // unchanged.
                key.SetValue("EnvelopeID", envelopeId);
                EnvelopeID = envelopeId;
            }
        }

        /// <summary>
        /// Get default print option
        /// </summary>
        /// <returns></returns>
        public bool GetDefaultPrintOption()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                {
                    DefaultPrintOption = false;
                    return false;
                }

                // The fallback false is passed as a boxed bool, while SetDefaultPrintOption stores
                // 1 or 0. Convert.ToBoolean handles both and treats any nonzero stored number as
                // true.
                var defaultPrintOption = Convert.ToBoolean(key.GetValue("DefaultPrintOption", false));
                DefaultPrintOption = defaultPrintOption;

                return defaultPrintOption;
            }
        }

        /// <summary>
        /// Set default print option
        /// </summary>
        /// <param name="defaultPrintOption"></param>
        public void SetDefaultPrintOption(bool defaultPrintOption)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                // The option is stored as DWORD 1 or 0, the same encoding used for the other
                // flags.
                key.SetValue("DefaultPrintOption", Convert.ToInt32(defaultPrintOption));
                DefaultPrintOption = defaultPrintOption;
            }
        }

        /// <summary>
        /// Get default print action
        /// </summary>
        /// <returns></returns>
        public PrintAction GetDefaultPrintAction()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                {
                    DefaultPrintAction = PrintAction.SendToNewEnvelope;
                    return PrintAction.SendToNewEnvelope;
                }


                // The fallback is the boxed enum, and a stored DWORD unboxes straight to
                // PrintAction, so both paths cast alike. The stored number is not checked against
                // the defined members.
                var defaultPrintAction = (PrintAction)key.GetValue("DefaultPrintAction", PrintAction.SendToNewEnvelope);

                DefaultPrintAction = defaultPrintAction;

                return defaultPrintAction;
            }
        }

        /// <summary>
        /// Set default print action
        /// </summary>
        /// <param name="defaultPrintAction"></param>
        public void SetDefaultPrintAction(int defaultPrintAction)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                // The raw int is stored as given and cast to PrintAction without a range check,
                // which is the form GetDefaultPrintAction and Load read back.
                key.SetValue("DefaultPrintAction", defaultPrintAction);
                DefaultPrintAction = (PrintAction)defaultPrintAction;
            }
        }

        /// <summary>
        /// Get RMail Application location
        /// </summary>
        /// <returns></returns>
        public string GetZenviTecLocation()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath.HKCU_UninstallMinoZoPrint))
            {
                if (key == null)
                {
                    ZenviTecLocation = null;
                    return null;
                }

                // No method of this class writes rapplocation. A missing value yields null in both
                // the return value and the cached property.
                var zenviTecLocation = key.GetValue("rapplocation", null);
                ZenviTecLocation = (string)zenviTecLocation;

                return (string)zenviTecLocation;
            }
        }
    }
}
