using System;
using System.IO;
using System.Net;
using Microsoft.Win32;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Helpers shared by the start-up, the data-access layer, the prerequisite checks and the
    /// Services and processes tab.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The name of this machine, used in the log folder path.
        /// </summary>
        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// Runs the start-up checks that are asked for and not bypassed; message says what failed.
        /// The .NET Framework 4 check reads its setup key; the Mirror 3 check looks for the
        /// PostgreSQL support files beside the executable. The master, ODBC and sync checks have no
        /// rule in this program: AutoUpdate asks for them only bypassed or not at all.
        /// </summary>
        public static bool PerformPrerequisiteChecking(bool CheckingForMaster, bool CheckingForODBC, bool CheckingDotNet4, bool isSyncCheckingRequired, bool isMirror3CheckingRequired, out string message, bool bypassMaster, bool bypassODBC, bool bypassDotNet4, bool bypassMirror3)
        {
            message = "";
            if (CheckingDotNet4 && !bypassDotNet4 && Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full") == null)
            {
                message = ".NET Framework 4 is not installed on this machine.";
                return false;
            }
            if (isMirror3CheckingRequired && !bypassMirror3 &&
                (!File.Exists(Path.Combine(AppContext.ApplicationPath, "Devart.Data.PostgreSql.dll")) || !File.Exists(Path.Combine(AppContext.ApplicationPath, "Devart.Data.dll"))))
            {
                message = "PostGreSQL compatible support files are not found in local installation. Mirror 3 cannot be used.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cleans a generated trigger script before it is run: Windows line ends become "\n", the tabs
        /// the generator puts into column lists become spaces, and a byte-order mark or no-break space
        /// (which PostgreSQL reads as part of a name) is removed.
        /// </summary>
        public static string SanitizePostgresQuery(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return query;
            }
            return query.Replace("\r\n", "\n").Replace('\r', '\n').Replace('\t', ' ')
                        .Replace("\uFEFF", "").Replace('\u00A0', ' ').Trim();
        }

        // The .NET 8 public API web app sits inside the "Tordarix" virtual directory of the Default Web Site
        // (/Tordarix/PublicAPI) and runs in its own app pool.
        public static readonly string virtualDirectoryName = "Tordarix";
        public static readonly string webappName = "PublicAPI";
        public static readonly string webappPoolName = "TordarixPublicAPI";

        /// <summary>
        /// Points the public API web app inside the virtual directory, and the directory itself, at this
        /// installation's folders. Nothing changes when that web app is not set up.
        /// </summary>
        public static void ChangeWebAppWithVDPath(string vd)
        {
            bool changed = new Helper.DotNetCoreInfraHandler().UpdateWebAppPathInsideVD(webappName, vd);
            Logger.LogToFile(string.Format("Path of web app '{0}/{1}' set to this installation: {2}", vd, webappName, changed));
        }

        /// <summary>
        /// Tells whether a Windows share has the folder as its path, and gives its name. A failed WMI query
        /// is logged and counts as not shared.
        /// </summary>
        public static bool IsFolderShared(string path, out string shareName)
        {
            shareName = string.Empty;
            try
            {
                using (System.Management.ManagementClass shares = new System.Management.ManagementClass("Win32_Share"))
                {
                    foreach (System.Management.ManagementObject share in shares.GetInstances())
                    {
                        if (string.Equals(Convert.ToString(share["Path"]).TrimEnd('\\'), path.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                        {
                            shareName = Convert.ToString(share["Name"]);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Shares the folder under the name (WMI Win32_Share.Create). Failures are thrown to the caller.
        /// </summary>
        public static void CreateShare(string name, string path)
        {
            Logger.LogToFile(string.Format("Creating share '{0}' for {1}...", name, path));
            using (System.Management.ManagementClass shares = new System.Management.ManagementClass("Win32_Share"))
            {
                System.Management.ManagementBaseObject inParams = shares.GetMethodParameters("Create");
                inParams["Path"] = path;
                inParams["Name"] = name;
                inParams["Type"] = 0; // Disk drive
                uint returnValue = (uint)shares.InvokeMethod("Create", inParams, null)["ReturnValue"];
                if (returnValue != 0)
                {
                    throw new Exception(string.Format("Share '{0}' for {1} could not be created (Win32_Share.Create returned {2}).", name, path, returnValue));
                }
            }
            Logger.LogToFile("Share created.");
        }

        /// <summary>
        /// Removes the share of the folder (WMI Win32_Share.Delete). Failures are thrown to the caller.
        /// </summary>
        public static void DeleteShare(string name, string path)
        {
            Logger.LogToFile(string.Format("Removing share '{0}' of {1}...", name, path));
            using (System.Management.ManagementObject share = new System.Management.ManagementObject("Win32_Share.Name='" + name + "'"))
            {
                uint returnValue = (uint)share.InvokeMethod("Delete", null, null)["ReturnValue"];
                if (returnValue != 0)
                {
                    throw new Exception(string.Format("Share '{0}' of {1} could not be removed (Win32_Share.Delete returned {2}).", name, path, returnValue));
                }
            }
            Logger.LogToFile("Share removed.");
        }
    }
}
