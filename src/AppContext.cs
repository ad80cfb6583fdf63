using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// This is the main Application Context class. Every global setting / object that needs to be 
    /// used throughout the app should be configured here.
    /// </summary>
    public static class AppContext
    {
         private static DBType _dbType;
        private static System.Configuration.Configuration _config;
        private static ExeConfigurationFileMap _fileMap;

        /// <summary>
        /// The properties set here would already be null, so this constructor only states their
        /// starting value; callers must assign them before use.
        /// </summary>
        static AppContext()
        {
            ApplicationName = null;
            ApplicationLogFileName = null;
            WinFormWarningMessageCaption = null;
            WinFormDefaultMessageCaption = null;
            ShortDateFormat = null;
            ShortDateTimeFormat = null;
            ApplicationLogPath = null;
            ApplicationTempPath = null;
        }

        public static System.Configuration.Configuration CurrentConfiguration
        {
            get
            {
                // The configuration is opened once on first access and cached, so edits made to
                // the file afterwards are not seen by this process.
                if (_config == null)
                {                    
                    _fileMap = new ExeConfigurationFileMap();
                    // The file is looked up next to the executable through
                    // Application.StartupPath, not in the working directory or the standard
                    // app.config.
                    _fileMap.ExeConfigFilename = Path.Combine(System.Windows.Forms.Application.StartupPath, "GinApps.Config");
                    _config = ConfigurationManager.OpenMappedExeConfiguration(_fileMap, ConfigurationUserLevel.None);
                }

                return _config;
            }
        }

        public static string SystemDateDBFn
        {
            get
            {
                // Returned as SQL text to be placed in queries so the timestamp comes from the
                // database session rather than the client clock.
                return "LOCALTIMESTAMP";
            }
        }

        public static AppSettingsSection AppSettings
        {
            get
            {
                System.Configuration.Configuration config = AppContext.CurrentConfiguration;
                return config.AppSettings;
            }
        }

        /// <summary>
        /// The Main Application Connection String
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                System.Configuration.Configuration config = AppContext.CurrentConfiguration;
                // Throws NullReferenceException when the POSLiteSQL entry is absent, since the
                // indexer returns null for an unknown name.
                return config.ConnectionStrings.ConnectionStrings["POSLiteSQL"].ToString();                
            }
        }

        /// <summary>
        /// The Application Path
        /// </summary>
        public static string ApplicationPath
        {
            get
            {
                // May differ from Application.StartupPath used for the configuration file when the
                // app domain is hosted with a different base directory.
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        public static string OracleUtilityPath
        {
            get
            {
                // A missing key yields an empty string rather than null or an exception.
                if (!AppSettings.Settings.AllKeys.Contains("OracleUtilityPath"))
                {
                    return "";
                }
                return AppContext.AppSettings.Settings["OracleUtilityPath"].Value;
            }
        }

        /// <summary>
        /// The currently loaded Store Datarow.
        /// </summary>
        public static DataRow Store { get; set; }

        /// <summary>
        /// The Main Application Name
        /// </summary>
        public static string ApplicationName { get; set; }

        /// <summary>
        /// The Log File Name
        /// </summary>
        public static string ApplicationLogFileName { get; set; }

        /// <summary>
        /// Log files path
        /// </summary>
        public static string ApplicationLogPath { get; set; }

        /// <summary>
        /// Temp files path
        /// </summary>
        public static string ApplicationTempPath { get; set; }

        /// <summary>
        /// Script run output path
        /// </summary>
        public static string ScriptRunOutputPath { get; set; }

        public static string WebConnectionString
        {
            get
            {
                // A null or empty result is not cached, so GetWebConnectionString is called again
                // on each access until it returns a non-empty value.
                if (string.IsNullOrEmpty(_WebConnectionString))
                {
                    _WebConnectionString = WebConfiguration.GetWebConnectionString();
                }
                return _WebConnectionString;
            }
        }

        private static string _WebConnectionString;

        #region Updates Paths

        public static string DownloadedDBUpdatesPath { get; set; }
        public static string DownloadedSWUpdatesPath { get; set; }
        public static string DownloadedThirdPartyAssembliesPathLoose { get; set; }
        public static string DownloadedThirdPartyAssembliesPathFull { get; set; }
        public static string DownloadedReleaseNotesPath { get; set; }

        public static string RemoteDBUpdatesPath { get; set; }
        public static string RemoteSWUpdatesPath { get; set; }
        public static string RemoteThirdPartyAssembliesPathLoose { get; set; }
        public static string RemoteThirdPartyAssembliesPathFull { get; set; }
        public static string RemoteAutoUpdatePath { get; set; }
        public static string RemoteRootPath { get; set; }
        public static string RemoteReleaseNotesPath { get; set; }

        //The path to where the SW upgrades are extracted once they are verified
        //This is because we pass just the zip file to AutoUpdate.exe and it does the extracting
        public static string SWExtractPath { get; set; }

        #endregion

        #region UI Globals

        #region Messages

        //Since we are using just the AppContext class to access all globals, we will have stray globals
        //all over the place, BE CAREFUL!!!

        // Caption / Title for error messages
        public static string WinFormErrorMessageCaption { get; set; }

        // Caption / Title for Warning messages
        public static string WinFormWarningMessageCaption { get; set; }

        // Caption / Title for default messages
        public static string WinFormDefaultMessageCaption { get; set; }

        #endregion

        #region Formats

        public static string ShortDateFormat { get; set; }
        public static string ShortDateTimeFormat { get; set; }

        #endregion

        #endregion

        public static string InstallPath { get; set; }

        #region Returns the current user's Windows identity
        /// <summary>
        /// Determines if a user is an administrator
        /// </summary>
        /// <returns>true if user is administrator</returns>
        /// 
        public static bool IsAdminUser()
        {
            try
            {
                // Without elevation under UAC this is normally false even for members of the
                // Administrators group, because the token has the group filtered out.
                return (new WindowsPrincipal(WindowsIdentity.GetCurrent()))
                        .IsInRole(WindowsBuiltInRole.Administrator);
            }
            //Not running elevated
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        public static DBType DatabaseType
        {
            get
            {
                // default(DBType) doubles as "not read yet", so if the enum's zero member is a
                // real database type, a cached result of that type is never kept and the file is
                // reread on every access.
                if (_dbType == default(DBType))
                    _dbType = ReadDBType();
                return _dbType;
            }
        }

        /// <summary>
        /// Opens its own mapping of GinApps.Config instead of using CurrentConfiguration, so the
        /// cached _config is neither created nor reused here.
        /// </summary>
        private static DBType ReadDBType()
        {
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename =
                    Path.Combine(Application.StartupPath, "GinApps.Config");
                System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap,
                    ConfigurationUserLevel.None);
                KeyValueConfigurationElement dbTypeSettings = config.AppSettings.Settings["DatabaseType"] as KeyValueConfigurationElement;
                //we default to Oracle for backward compatibility
                DBType dbType = DBType.ORACLE;
                // A missing DatabaseType key leaves the Oracle default; only a key that is present
                // but holds something other than ORACLE or POSTGRESQL is rejected.
                if (dbTypeSettings != null)
                {
                    // Matching ignores case, so "oracle" and "PostgreSQL" are both accepted.
                    if (dbTypeSettings.Value.Equals("ORACLE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        dbType = DBType.ORACLE;
                    }
                    else if (dbTypeSettings.Value.Equals("POSTGRESQL", StringComparison.InvariantCultureIgnoreCase))
                    {
                        dbType = DBType.POSTGRESQL;
                    }
                    else
                    {
                        throw new ApplicationException("Invalid Database Type");
                    }
                }
                return dbType;
            }
            catch (Exception)
            {
                // Every failure, including the invalid type thrown above, surfaces as this one
                // message and its inner exception is dropped.
                throw new Exception("Unable to read GinApps.config.");
            }
        }
    }
}
