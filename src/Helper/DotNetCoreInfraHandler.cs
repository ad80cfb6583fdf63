using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Web.Administration;
using Microsoft.Win32;

namespace HOAutoUpdate2_PG.Helper
{
    /// <summary>
    /// Checks the Windows, IIS and .NET pieces that the .NET Core web apps need, and creates or changes
    /// their app pools and web apps in IIS's Default Web Site. A web app's folder is the folder of its
    /// name inside the installation folder (the parent of this program's folder, which also holds WebAPI).
    /// </summary>
    public class DotNetCoreInfraHandler
    {
        private const string SiteName = "Default Web Site";

        private static string InstallationFolder
        {
            get { return new DirectoryInfo(AppContext.ApplicationPath).Parent.FullName; }
        }

        public DotNetCoreInfraHandler()
        {
        }

        /// <summary>
        /// The checks are the same for every target version; the callers pass it only for the record.
        /// </summary>
        public DotNetCoreInfraHandler(string paddedVersion)
        {
        }

        // Windows Server 2012 R2 (NT 6.3) or later on a 64-bit OS, by the registry's Windows NT CurrentVersion.
        public bool ValidateOSVersion()
        {
            return Environment.Is64BitOperatingSystem && GetWindowsVersion() >= new Version(6, 3);
        }

        // Windows Server 2016 (NT 10.0 build 14393) or later, by the registry's Windows NT CurrentVersion.
        public bool ValidateWindowsServerVersion()
        {
            return GetWindowsVersion() >= new Version(10, 0, 14393);
        }

        // IIS 8.5 or later: MajorVersion.MinorVersion under HKLM\SOFTWARE\Microsoft\InetStp.
        public bool ValidateIISVersion()
        {
            using (RegistryKey key = OpenKey(RegistryView.Registry64, @"SOFTWARE\Microsoft\InetStp"))
            {
                return key != null && new Version(Convert.ToInt32(key.GetValue("MajorVersion", 0)), Convert.ToInt32(key.GetValue("MinorVersion", 0))) >= new Version(8, 5);
            }
        }

        // VC++ 2015 (or later 14.x) x64 runtime: Installed = 1 under HKLM\SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64 (32-bit view, where its setup writes it).
        public bool ValidateVCPlusPlus2015Installation()
        {
            using (RegistryKey key = OpenKey(RegistryView.Registry32, @"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64"))
            {
                return key != null && Convert.ToInt32(key.GetValue("Installed", 0)) == 1;
            }
        }

        // A .NET Core 3.1.x x64 runtime is among the installed runtime versions (see GetInstalledRuntimeVersions).
        public bool ValidateDotNetCore3Version()
        {
            return GetInstalledRuntimeVersions().Any(v => v.Major == 3 && v.Minor == 1);
        }

        // A .NET 5.0.x x64 runtime is among the installed runtime versions.
        public bool ValidateDotNet5Version()
        {
            return GetInstalledRuntimeVersions().Any(v => v.Major == 5 && v.Minor == 0);
        }

        // A .NET 8.0.x x64 runtime with x >= 22 is among the installed runtime versions.
        public bool ValidateDotNet8Version()
        {
            return GetInstalledRuntimeVersions().Any(v => v.Major == 8 && v.Minor == 0 && v.Build >= 22);
        }

        // .NET Framework 4.7.2 or later: Release >= 461808 under HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full.
        public bool ValidateDotNet4_7_2_Version(out string message)
        {
            using (RegistryKey key = OpenKey(RegistryView.Registry64, @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                int release = key == null ? 0 : Convert.ToInt32(key.GetValue("Release", 0));
                message = string.Format(".NET Framework 4 release found: {0}; 461808 (4.7.2) or later is required.", release);
                return release >= 461808;
            }
        }

        // The hosting bundle's ASP.NET Core module for IIS is registered: HKLM\SOFTWARE\Microsoft\IIS Extensions\IIS AspNetCore Module V2.
        public bool ValidateIISDotNetCoreHostingBundleInstallation()
        {
            using (RegistryKey key = OpenKey(RegistryView.Registry64, @"SOFTWARE\Microsoft\IIS Extensions\IIS AspNetCore Module V2"))
            {
                return key != null;
            }
        }

        public bool CheckAppPoolExistence(string appPoolName)
        {
            return UseServerManager(serverManager => serverManager.ApplicationPools[appPoolName] != null);
        }

        public bool CheckWebAppExistence(string webAppName)
        {
            return UseServerManager(serverManager => GetApplication(serverManager, "/" + webAppName) != null);
        }

        /// <summary>
        /// True when the web app exists and runs in the named app pool, which exists too.
        /// </summary>
        public bool CheckWebAppAndAppPoolExistence(string webAppName, string appPoolName)
        {
            return UseServerManager(serverManager =>
            {
                Application application = GetApplication(serverManager, "/" + webAppName);
                return application != null && serverManager.ApplicationPools[appPoolName] != null &&
                    string.Equals(application.ApplicationPoolName, appPoolName, StringComparison.OrdinalIgnoreCase);
            });
        }

        public bool CheckWebAppExistenceInsideVD(string webAppName, string virtualDirectoryName)
        {
            return UseServerManager(serverManager => GetApplication(serverManager, "/" + virtualDirectoryName + "/" + webAppName) != null);
        }

        /// <summary>
        /// True when every Tordarix .NET Framework web app runs in a pool with the LocalSystem identity;
        /// the others' paths are given back.
        /// </summary>
        public bool CheckAllTordarixSitesForLocalSystemAppPoolIdentity(out List<string> sitesNeedingLocalSystemIdentity)
        {
            List<string> sites = new List<string>();
            bool isChecked = UseServerManager(serverManager =>
            {
                sites.AddRange(GetNetFWAppsNotOnLocalSystem(serverManager).Select(a => a.Path));
                return true;
            });
            sitesNeedingLocalSystemIdentity = sites;
            return isChecked && sites.Count == 0;
        }

        /// <summary>
        /// Creates the app pool, or sets up the existing one, for .NET Core code with the given identity.
        /// </summary>
        public bool CreateAppPool(string appPoolName, ProcessModelIdentityType identityType)
        {
            return UseServerManager(serverManager =>
            {
                ApplicationPool appPool = serverManager.ApplicationPools[appPoolName] ?? serverManager.ApplicationPools.Add(appPoolName);
                // "No Managed Code": the app runs on .NET Core, not in the pool's .NET Framework.
                appPool.ManagedRuntimeVersion = "";
                appPool.ProcessModel.IdentityType = identityType;
                serverManager.CommitChanges();
                return true;
            });
        }

        public bool CreateWebApp(string webAppName, string appPoolName)
        {
            return UseServerManager(serverManager =>
            {
                SetApplication(serverManager, "/" + webAppName, webAppName).ApplicationPoolName = appPoolName;
                serverManager.CommitChanges();
                return true;
            });
        }

        /// <summary>
        /// Creates the virtual directory on the installation folder and the web app inside it.
        /// </summary>
        public bool CreateWebAppWithVirtualDirectory(string webAppName, string appPoolName, string virtualDirectoryName)
        {
            return UseServerManager(serverManager =>
            {
                SetVirtualDirectory(serverManager, virtualDirectoryName);
                SetApplication(serverManager, "/" + virtualDirectoryName + "/" + webAppName, webAppName).ApplicationPoolName = appPoolName;
                serverManager.CommitChanges();
                return true;
            });
        }

        /// <summary>
        /// Points the virtual directory at the installation folder and the web app inside it at its
        /// folder. False, with nothing changed, when that web app does not exist.
        /// </summary>
        public bool UpdateWebAppPathInsideVD(string webAppName, string virtualDirectoryName)
        {
            return UseServerManager(serverManager =>
            {
                if (GetApplication(serverManager, "/" + virtualDirectoryName + "/" + webAppName) == null)
                {
                    return false;
                }
                SetVirtualDirectory(serverManager, virtualDirectoryName);
                SetApplication(serverManager, "/" + virtualDirectoryName + "/" + webAppName, webAppName);
                serverManager.CommitChanges();
                return true;
            });
        }

        public bool UpdateSiteAppPoolName(string webAppName, string appPoolName)
        {
            return UseServerManager(serverManager =>
            {
                Application application = GetApplication(serverManager, "/" + webAppName);
                if (application == null)
                {
                    return false;
                }
                application.ApplicationPoolName = appPoolName;
                serverManager.CommitChanges();
                return true;
            });
        }

        public bool UpdateAllNetFWAppPoolIdentityToLocalSystem()
        {
            return UseServerManager(serverManager =>
            {
                foreach (Application application in GetNetFWAppsNotOnLocalSystem(serverManager))
                {
                    Logger.LogToFile(string.Format("Setting 'LocalSystem' identity for app pool '{0}' of '{1}'.", application.ApplicationPoolName, application.Path));
                    serverManager.ApplicationPools[application.ApplicationPoolName].ProcessModel.IdentityType = ProcessModelIdentityType.LocalSystem;
                }
                serverManager.CommitChanges();
                return true;
            });
        }

        private static bool UseServerManager(Func<ServerManager, bool> action)
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    return action(serverManager);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        private static Application GetApplication(ServerManager serverManager, string path)
        {
            return serverManager.Sites[SiteName]?.Applications[path];
        }

        // Adds the application if missing and points it at the installation's folder of the given name.
        private static Application SetApplication(ServerManager serverManager, string path, string folderName)
        {
            string physicalPath = Path.Combine(InstallationFolder, folderName);
            Application application = GetApplication(serverManager, path) ?? serverManager.Sites[SiteName].Applications.Add(path, physicalPath);
            application.VirtualDirectories["/"].PhysicalPath = physicalPath;
            return application;
        }

        // Adds the virtual directory to the site's root application if missing and points it at the installation folder.
        private static void SetVirtualDirectory(ServerManager serverManager, string virtualDirectoryName)
        {
            VirtualDirectoryCollection virtualDirectories = serverManager.Sites[SiteName].Applications["/"].VirtualDirectories;
            VirtualDirectory virtualDirectory = virtualDirectories["/" + virtualDirectoryName] ?? virtualDirectories.Add("/" + virtualDirectoryName, InstallationFolder);
            virtualDirectory.PhysicalPath = InstallationFolder;
        }

        // Tordarix web apps are those whose folder lies inside the installation folder; the .NET Framework
        // ones run in a pool with a CLR version.
        private static List<Application> GetNetFWAppsNotOnLocalSystem(ServerManager serverManager)
        {
            string installationFolder = InstallationFolder + Path.DirectorySeparatorChar;
            return serverManager.Sites.SelectMany(s => s.Applications).Where(a =>
            {
                ApplicationPool appPool = serverManager.ApplicationPools[a.ApplicationPoolName];
                string physicalPath = Environment.ExpandEnvironmentVariables(a.VirtualDirectories["/"].PhysicalPath);
                return appPool != null && !string.IsNullOrEmpty(appPool.ManagedRuntimeVersion) &&
                    appPool.ProcessModel.IdentityType != ProcessModelIdentityType.LocalSystem &&
                    physicalPath.StartsWith(installationFolder, StringComparison.OrdinalIgnoreCase);
            }).ToList();
        }

        // Windows version as major.minor.build from HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion; null when absent.
        private static Version GetWindowsVersion()
        {
            using (RegistryKey key = OpenKey(RegistryView.Registry64, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
            {
                if (key == null)
                {
                    return null;
                }
                // CurrentVersion stays "6.3" on Windows 10 / Server 2016 and later, which add CurrentMajorVersionNumber.
                object major = key.GetValue("CurrentMajorVersionNumber");
                Version version = major != null ? new Version(Convert.ToInt32(major), Convert.ToInt32(key.GetValue("CurrentMinorVersionNumber", 0))) : new Version(Convert.ToString(key.GetValue("CurrentVersion", "0.0")));
                int build;
                int.TryParse(Convert.ToString(key.GetValue("CurrentBuildNumber")), out build);
                return new Version(version.Major, version.Minor, build);
            }
        }

        // Installed x64 .NET runtimes: the value names (e.g. "8.0.22") under
        // HKLM\SOFTWARE\dotnet\Setup\InstalledVersions\x64\sharedfx\Microsoft.NETCore.App (32-bit view, where their setup writes them).
        private static List<Version> GetInstalledRuntimeVersions()
        {
            using (RegistryKey key = OpenKey(RegistryView.Registry32, @"SOFTWARE\dotnet\Setup\InstalledVersions\x64\sharedfx\Microsoft.NETCore.App"))
            {
                return key == null ? new List<Version>() : key.GetValueNames().Where(n => Version.TryParse(n, out _)).Select(n => new Version(n)).ToList();
            }
        }

        private static RegistryKey OpenKey(RegistryView view, string path)
        {
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view).OpenSubKey(path);
        }
    }
}
