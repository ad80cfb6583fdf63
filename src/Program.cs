/*
 * Starts the second-stage updater. It refuses to run unless it is launched with the expected first
 * argument. It then wires global exception handlers, applies the DevExpress skin and takes a
 * single-instance lock. Next it fills the static AppContext with captions, formats and local and
 * remote paths, creates the local folders, fetches the database driver files if they are missing
 * and runs the prerequisite checks. Only then does it show the updater form. The logging, folder
 * and download steps read the paths set on AppContext, so those assignments must come first. Any
 * exception that escapes these steps ends in an error box instead of a crash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using HOAutoUpdate2_PG.Properties;
using FileMode = System.IO.FileMode;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Customization;
using System.Threading;
using DevExpress.Skins.Info;
using DevExpress.Utils;
using System.Drawing;
using System.ServiceProcess;
using System.Diagnostics;
using Ionic.Zip;
using Microsoft.Win32;

namespace HOAutoUpdate2_PG
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        [LoaderOptimization(LoaderOptimization.MultiDomainHost)]
        static void Main(string[] args)
        {
            // Any exception thrown during startup lands in the catch at the end of Main, which
            // shows the base exception message and the stack trace.
            try
            {
                // Launch guard: with no arguments, or with a first argument other than this exact,
                // case-sensitive token, the app shows an error and returns before any handler,
                // lock or folder is set up.
                if (args.Length == 0 || args[0] != "HOAutoUpdate1")
                {//do not allow executing from here
                    MessageBox.Show("Direct execution of HOAutoUpdate2 app is not supported. Please execute the HOAutoUpdate app.", "Tordarix Autoupdate", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //set exit events
                Application.ApplicationExit += Application_ApplicationExit;

                //Error handling for all uncaught exceptions in WinForms UI
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                // CatchException sends UI-thread exceptions to Application_ThreadException.
                // WinForms only accepts this setting before the first control is created, which is
                // why it sits ahead of the skin and form setup.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                //Error handing for all other exceptions
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                //Setup Theme

                BonusSkins.Register();
                // This is set before any skinned form exists, so every DevExpress appearance
                // without its own font falls back to Segoe UI 9 pt.
                DevExpress.Utils.AppearanceObject.DefaultFont = new System.Drawing.Font("Segoe UI", 9F);
                // Registers a skin named Metro whose data is read from this assembly's embedded
                // resources under the given name prefix. The adorner registration on the next line
                // uses the same name and prefix, so the two must be changed together.
                SkinManager.Default.RegisterSkin(new SkinBlobXmlCreator("Metro", "HOAutoUpdate2.SkinData.", typeof(Program).Assembly, null));
                AsyncAdornerBootStrapper.RegisterLookAndFeel("Metro", "HOAutoUpdate2.SkinData.", typeof(Program).Assembly);

                // Selects the active skin and then lets DevExpress paint normal and MDI form
                // borders and title bars with it.
                UserLookAndFeel.Default.SetSkinStyle("Metropolis");
                SkinManager.EnableFormSkins();
                SkinManager.EnableMdiFormSkins();  //Enable Skin for MDI Form
                try
                {
                    // If building the SingleInstance object with this name throws, the code treats
                    // that as another updater already running and exits.
                    SingleInstance singleInstance = new SingleInstance(100, "Global\\TORDARIX_AUTOUPDATE");
                }
                catch (Exception)
                {
                    MessageBox.Show("Another instance of Auto Update is possibly running. Please try later.");
                    return;
                }

                //Application Constants
                AppContext.ApplicationName = "AutomaticUpdates";
                // ShowMessage reads these captions: warnings, errors and everything else each get
                // their own title.
                AppContext.WinFormErrorMessageCaption = "Automatic Updates - Error";
                AppContext.WinFormWarningMessageCaption = "Automatic Updates - Warning";
                AppContext.WinFormDefaultMessageCaption = "Automatic Updates";

                // The hh pattern with tt gives a 12-hour clock, so an afternoon time such as
                // 14:05:09 appears as 02:05:09 PM.
                AppContext.ShortDateFormat = "dd/MM/yyyy";
                AppContext.ShortDateTimeFormat = "dd/MM/yyyy hh:mm:ss tt";

                //Path Constants
                string hostName = Utility.GetHostName();
                // Strips, one at a time, every character that cannot appear in a file name, so a
                // host name like PC:01 becomes PC01 and can serve as a log folder name.
                hostName = Path.GetInvalidFileNameChars().Aggregate(hostName, (current, c) => current.Replace(c.ToString(), string.Empty));
                // Logs are machine-wide under the common application-data folder, with one
                // subfolder per host. The temp path below lives under the current user's roaming
                // application-data folder instead.
                var applicationLogPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Path.Combine("TORDARIX\\Logs\\" + AppContext.ApplicationName, hostName));

                var applicationTempPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Path.Combine("TORDARIX", AppContext.ApplicationName));

                AppContext.ApplicationLogFileName = "HOAutoUpdate";
                AppContext.ApplicationLogPath = applicationLogPath;
                AppContext.ApplicationTempPath = applicationTempPath;
                // All download and extract folders hang off ApplicationTempPath, so changing that
                // one value moves them together. SWExtractPath sits inside the SWUpdates folder.
                AppContext.DownloadedDBUpdatesPath = Path.Combine(AppContext.ApplicationTempPath, "DBUpdates");
                AppContext.DownloadedSWUpdatesPath = Path.Combine(AppContext.ApplicationTempPath, "SWUpdates");
                AppContext.DownloadedThirdPartyAssembliesPathLoose = Path.Combine(AppContext.ApplicationTempPath, "ThirdPartyAssembliesLoose");
                AppContext.DownloadedThirdPartyAssembliesPathFull = Path.Combine(AppContext.ApplicationTempPath, "ThirdPartyAssembliesFull");
                AppContext.SWExtractPath = Path.Combine(AppContext.ApplicationTempPath, "SWUpdates\\Extract");
                // Script output is machine-wide, unlike the per-user download folders.
                AppContext.ScriptRunOutputPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TORDARIX"), "ScriptOutput");

                // The remote paths are relative, each starting with a backslash, and carry no
                // server part.
                AppContext.RemoteAutoUpdatePath = "\\HOUpdates\\AutoUpdate";
                AppContext.RemoteDBUpdatesPath = "\\HOUpdates\\DBUpdatesPG";
                AppContext.RemoteSWUpdatesPath = "\\HOUpdates\\SWUpdates";
                AppContext.RemoteThirdPartyAssembliesPathLoose = "\\HOUpdates\\ThirdPartyLoose";
                AppContext.RemoteThirdPartyAssembliesPathFull = "\\HOUpdates\\ThirdPartyFull";
                // InstallPath is two levels above ApplicationPath. For example, an app running
                // from C:\Apps\Suite\Bin\Shared gets C:\Apps\Suite.
                AppContext.InstallPath = Directory.GetParent(Directory.GetParent(AppContext.ApplicationPath).FullName).FullName;
                Logger.LogToFile("AppContext.ApplicationPath: " + AppContext.ApplicationPath);
               Logger.LogToFile("AppContext.InstallPath: " + AppContext.InstallPath);
                
               
               //check if any of the directories do not exist, create them
               if (!Directory.Exists(AppContext.ApplicationTempPath))
                    Directory.CreateDirectory(AppContext.ApplicationTempPath);

               // Directory.CreateDirectory also creates missing parent folders, so each check
               // needs only the full path. The Exists tests just skip the call when the folder is
               // already there.
               if (!Directory.Exists(AppContext.ApplicationLogPath))
                    Directory.CreateDirectory(AppContext.ApplicationLogPath);

               if (!Directory.Exists(AppContext.DownloadedDBUpdatesPath))
                   Directory.CreateDirectory(AppContext.DownloadedDBUpdatesPath);

               if (!Directory.Exists(AppContext.DownloadedSWUpdatesPath))
                   Directory.CreateDirectory(AppContext.DownloadedSWUpdatesPath);

               if (!Directory.Exists(AppContext.DownloadedThirdPartyAssembliesPathLoose))
                   Directory.CreateDirectory(AppContext.DownloadedThirdPartyAssembliesPathLoose);

               if (!Directory.Exists(AppContext.DownloadedThirdPartyAssembliesPathFull))
                   Directory.CreateDirectory(AppContext.DownloadedThirdPartyAssembliesPathFull);

               if (!Directory.Exists(AppContext.SWExtractPath))
                   Directory.CreateDirectory(AppContext.SWExtractPath);

               if (!Directory.Exists(AppContext.ScriptRunOutputPath))
                   Directory.CreateDirectory(AppContext.ScriptRunOutputPath);

                //Download Mirror 3 assembly if not exists in local path
               string remoteMirror3PGDownload = "Postgres_Compatible.zip";
               // The archive is saved in the temp folder and then unpacked straight into the
               // application folder.
               string localMirror3PGDownload = Path.Combine(AppContext.ApplicationTempPath, "Postgres_Compatible.zip");
                // The download runs when either of the two driver DLLs is missing from the
                // application folder. Having both skips the whole block.
                if (!File.Exists(Path.Combine(AppContext.ApplicationPath, "Devart.Data.PostgreSql.dll"))||
                    !File.Exists(Path.Combine(AppContext.ApplicationPath, "Devart.Data.dll"))   )
                {
                    MessageBox.Show("PostGreSQL compatible support files are not found in local installation.\n" +
                                    "\nAutoUpdate will attempt to download the files now. Please be patience.","AutoUpdate", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    var downloader = new DownloaderHTTP("https://support.updates.example/downloads/current/","","");
                    // These timeout values are passed to the downloader as they are;
                    // DownloaderHTTP decides their unit.
                    downloader.ResponseTimeout = 120;
                    downloader.ActionTimeout = 300;
                    try
                    {
                        downloader.Download(remoteMirror3PGDownload, localMirror3PGDownload, false);
                        // OverwriteSilently replaces, without prompting, any file in the
                        // application folder whose name matches an archive entry.
                        Unzip(localMirror3PGDownload,AppContext.ApplicationPath,ExtractExistingFileAction.OverwriteSilently);
                    }
                    catch (Exception)
                    { //download failed
                        // A failed download or unzip is not fatal: after this warning, startup
                        // carries on to the prerequisite checks.
                        ShowMessage($"Could not download PostGreSQL compatible support files. Cannot use Mirror 3.\n" +
                                    $"\nPlease download the all files manually from following locations, unzip to application location (\\Shared folder) and then restart AutoUpdate.\n" +
                                    $"\nhttps://support.updates.example/downloads/current/Postgres_Compatible.zip" +
                                    $"\n\nClick CTRL+C to copy this message and paste into Notepad to copy the locations.", MessageBoxIcon.Warning);
                    }
                }
               string prerequisiteMessage = ""; //Performed prerequisite check before downloads.
               // A false result stops startup. The message is shown first if the check filled one;
               // an empty message means a silent exit.
               if (Utility.PerformPrerequisiteChecking(CheckingForMaster: true, CheckingForODBC: true,CheckingDotNet4:true, isSyncCheckingRequired: false, isMirror3CheckingRequired: false, message: out prerequisiteMessage, bypassMaster: true,bypassODBC:true,bypassDotNet4:true,bypassMirror3:false) == false)
                {
                    if (!string.IsNullOrEmpty(prerequisiteMessage))
                    {
                        MessageBox.Show(prerequisiteMessage, "Tordarix Autoupdate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return;
                }

                // The session banner is written only after every check has passed, so each
                // separated block in the log marks a session that reached the updater form.
                Logger.LogSeparator();
                Logger.LogToFile("New AutoUpdate session started...");
                Logger.LogSeparator();
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                TordarixUpdater f = new TordarixUpdater();
                // ShowDialog runs its own message loop and blocks until the form closes; Main then
                // returns and the process ends.
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                // GetBaseException supplies the innermost cause's message, while the stack trace
                // comes from the outer exception.
                ShowMessage("Error occurred. Reason" + ex.GetBaseException().Message + Environment.NewLine + "Stack Trace: " + ex.StackTrace, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows a UI-thread exception in an error box in place of the default WinForms dialog.
        /// Under CatchException mode, the application keeps running after the box is closed.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Type exceptionType = e.Exception.GetBaseException().GetType();
            string stackTrace = "";
            if (e.Exception != null)
                stackTrace = e.Exception.StackTrace;
            ShowMessage("Application thread error!\n" + e.Exception.GetBaseException().Message + "\n\nStack Trace: \n" + stackTrace, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Handles exceptions raised on any thread. ExceptionObject need not be an Exception, so
        /// its ToString text is always shown and the stack trace is added only when the cast
        /// succeeds.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string message = "Application domain error!\n" + e.ExceptionObject.ToString();
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
                message = message + "\n\nStack Trace: \n" + ex.StackTrace;

            ShowMessage(message, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shortcut for a single OK button with the first button as default.
        /// </summary>
        public static DialogResult ShowMessage(string msg, MessageBoxIcon msgBoxIcon)
        {
            return ShowMessage(msg, msgBoxIcon, MessageBoxButtons.OK);
        }

        public static DialogResult ShowMessage(string msg, MessageBoxIcon msgBoxIcon, MessageBoxButtons msgBoxButtons)
        {
            return ShowMessage(msg, msgBoxIcon, msgBoxButtons, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Picks the caption from the icon: Warning and Error get their own captions, and any other
        /// icon, including none, uses the default caption. The return value is the button the user
        /// pressed.
        /// </summary>
        public static DialogResult ShowMessage(string msg, MessageBoxIcon msgBoxIcon, MessageBoxButtons msgBoxButtons, MessageBoxDefaultButton defaultButton)
        {
            DialogResult retval = DialogResult.None;
            if (msgBoxIcon == MessageBoxIcon.Warning)
                retval = MessageBox.Show(msg, AppContext.WinFormWarningMessageCaption, msgBoxButtons, msgBoxIcon, defaultButton);
            else if (msgBoxIcon == MessageBoxIcon.Error)
                retval = MessageBox.Show(msg, AppContext.WinFormErrorMessageCaption, msgBoxButtons, msgBoxIcon, defaultButton);
            else
                retval = MessageBox.Show(msg, AppContext.WinFormDefaultMessageCaption, msgBoxButtons, msgBoxIcon, defaultButton);
            return retval;
        }

        /// <summary>
        /// Builds a generic error text from the exception's own message followed by its innermost
        /// cause's message.
        /// </summary>
        public static void ShowException(Exception ex)
        {
            string message = "An error has occured.\n\n";
            message += ex.Message + "\n\n";
            if (ex.GetBaseException() != null)
                message += ex.GetBaseException().Message;
            ShowMessage(message, MessageBoxIcon.Error);
        }

        public static void ShowException(string customMessage, Exception ex)
        {
            string errorMessage = customMessage + "\n\n";
            errorMessage += ex.Message + "\n\n";
            // The base message is added only when the innermost exception's type differs from the
            // outer one's, so a lone exception's message is not repeated.
            if (ex.GetBaseException() != null && ex.GetBaseException().GetType() != ex.GetType())
                errorMessage += ex.GetBaseException().Message;
            ShowMessage(errorMessage, MessageBoxIcon.Error);
        }

        internal static bool IsServiceInstalled(string serviceName)
        {
            // get list of Windows services
            bool value = false;
            // Scans every installed service and compares names with exact, case-sensitive
            // equality; the result is true if any name matches.
            ServiceController[] services = ServiceController.GetServices();

            // try to find service name
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == serviceName)
                {
                    value = true;
                }
            }
            return value;
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // On application exit, kills every running process named GNFS.Service, matched by
            // process name without the .exe extension.
            foreach (var process in Process.GetProcessesByName("GNFS.Service"))
            {
                process.Kill();
            }
        }
        /// <summary>
        /// Builds a comparable key from a dotted version by left-padding the first three parts to
        /// three digits each, using 000 when there is no third part. For example, 5.2 gives
        /// 005002000 and 5.12.3 gives 005012003. Parts after the third are ignored, parts longer
        /// than three digits are kept whole, and a null or empty version gives an empty string.
        /// </summary>
        private static string GetPaddedVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
                return "";
            string[] versionParts = version.Split('.');
            string pad1 = versionParts[0].PadLeft(3, '0');
            string pad2 = versionParts[1].PadLeft(3, '0');
            string pad3 = (versionParts.Length > 2) ? versionParts[2].PadLeft(3, '0') : "000";
            return pad1 + pad2 + pad3;
        }
        private static void Unzip(string zipFileToRead,string extractLocation,ExtractExistingFileAction fileAction)
        {
            // Opens the archive and extracts every entry under extractLocation, using the given
            // rule for files that already exist. The using block disposes the archive afterwards,
            // so the zip file is released.
            using(ZipFile zip = Ionic.Zip.ZipFile.Read(zipFileToRead))
            {
                zip.ExtractAll(extractLocation,fileAction);
            }
        }
    }
}
