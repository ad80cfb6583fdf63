/*
 * Works out which host prerequisites an update to a target version needs, runs each check, and
 * returns the outcomes as CheckResult objects. PerformPreRequisiteChecks stores the target version
 * in the Version property and compares the nine-digit padded version against fixed versions to
 * choose requirement codes. Each code goes through PerformRequirementCheck, which sends it to one
 * private check method. Most checks hand the actual probe to a DotNetCoreInfraHandler built from
 * Version; the Redis and VC++ checks read a Web.config file and the registry, and the audit check
 * queries the database. PerformRequirementInstall runs the same probe for one code and returns
 * only a bool, so Version must be set before it is called.
 */
using HOAutoUpdate2_PG.DBManager;
using HOAutoUpdate2_PG.Helper;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace HOAutoUpdate2_PG
{
    /// <summary>
    /// Instances carry state. Version is written by PerformPreRequisiteChecks and read by every
    /// check, both for the text shown on failure and to build DotNetCoreInfraHandler. Sharing one
    /// instance between two target versions at the same time would mix their messages and probes.
    /// </summary>
    public class PrerequisiteChecker
    {
        /// <summary>
        /// Tells PerformPreRequisiteChecks at which stage it is being called. In this class only
        /// BeforeSWUpdate changes the outcome: it adds the mandatory audit check for targets of
        /// 12.17.2 and later. The default argument is BeforeDBUpdate.
        /// </summary>
        public enum Applicability
        {
            BeforeDBUpdate,
            BeforeSWUpdate
        }

        // The values of CheckResult.Status.
        public static class Status
        {
            /// <summary>
            /// CheckResult.Status is compared against these as plain ints, so a failed check holds
            /// 0 and a passed one holds 1. PerformPreRequisiteChecks tests the hosting-bundle
            /// result against Success to decide whether the app pool and web app checks that depend
            /// on it run at all.
            /// </summary>
            public const int Failed = 0, Success = 1;
        }

        public int Success { get; set; }
        /// <summary>
        /// Target version in the padded nine-digit form, such as "011152000". Set by
        /// PerformPreRequisiteChecks and read by every check method and by
        /// PerformRequirementInstall when it builds its handler. Until it is set, message text and
        /// handler input use null.
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Builds the result list block by block, each block guarded by a version test, so the list
        /// order follows the order of the blocks below. Several blocks can match one version; their
        /// results are appended together, and a block adds nothing when its test fails. Exceptions
        /// from any check are not caught here, so one failing probe discards the whole list.
        /// Utility.ChangeWebAppWithVDPath runs only after every check has returned normally.
        /// </summary>
        public List<CheckResult> PerformPreRequisiteChecks(string version, Applicability applicability = Applicability.BeforeDBUpdate)
        {
            // This has to come first because every check method reads Version instead of taking
            // the version as an argument.
            this.Version = version;
            var lstCheckResult = new List<CheckResult>();
            // Exact string equality, so only a target of exactly 11.136.2 gets the Redis and VC++
            // checks; no later target runs them again.
            if (string.Compare(version, "011136002") == 0)
            {
                var redisCheckResult = PerformRequirementCheck("REDIS");
                lstCheckResult.Add(redisCheckResult);
                var vcInstallCheckResult = PerformRequirementCheck("VC++");
                lstCheckResult.Add(vcInstallCheckResult);
            }
            // Also an exact match, so this set of OS, IIS, runtime and hosting-bundle checks runs
            // only for 11.152.0. From 12.8 onward the numeric block further down carries a similar
            // set.
            if (string.Compare(version, "011152000") == 0) // 11.152.0
            {             
                var windowsServerVersionCheckResult = PerformRequirementCheck("WINDOWSSERVER2012R2");
                lstCheckResult.Add(windowsServerVersionCheckResult);

                var iisVersionCheckResult = PerformRequirementCheck("IIS85");
                lstCheckResult.Add(iisVersionCheckResult);

                var vcPlusPlus2015CheckResult = PerformRequirementCheck("VC++2015");
                lstCheckResult.Add(vcPlusPlus2015CheckResult);

                var dotNetCore31CheckResult = PerformRequirementCheck("DOTNETCORE31");
                lstCheckResult.Add(dotNetCore31CheckResult);

                var iisHostingBundleCheckResult = PerformRequirementCheck("DOTNETCOREIISHOSTINGBUNDLE");
                lstCheckResult.Add(iisHostingBundleCheckResult);

                // The POS app pool and web app checks are gated on the hosting-bundle result. When
                // the bundle check failed they are neither run nor added to the list, so the user
                // first sees only the bundle failure.
                if (iisHostingBundleCheckResult.Status == Status.Success)
                {                 
                    var coreAppPoolCheckResult = PerformRequirementCheck("COREAPPPOOL");
                    lstCheckResult.Add(coreAppPoolCheckResult);
                    var webAppCheckResult = PerformRequirementCheck("POSWEBAPP");
                         lstCheckResult.Add(webAppCheckResult);
                }
            }
            // Exact match for 12.1.0: checks that the Finance app pool and the Finance web app
            // exist.
            if (string.Compare(version, "012001000") == 0) //12.1.0
            {
                var financeAppCheckResult = PerformRequirementCheck("COREAPPPOOL_FINANCE");
                lstCheckResult.Add(financeAppCheckResult);
                var financeWebAppCheckResult = PerformRequirementCheck("FINANCEAPI");
                lstCheckResult.Add(financeWebAppCheckResult);
            }
            // Exact match for 12.2.1: a single check that the Finance and POS web apps have been
            // moved onto their own app pools.
            if (string.Compare(version, "012002001") == 0) //12.2.1
            {
                var posAndFinanceRestructuring = PerformRequirementCheck("COREAPPRESTRUCTURE");
                lstCheckResult.Add(posAndFinanceRestructuring);
            }
            // Unlike the exact matches above, this is a threshold. long.Parse turns "012010000"
            // into 12010000, which is at least 12008000, so 12.10.0 and every later target get
            // these checks. The long is promoted to decimal for the comparison. A null or
            // non-digit version makes long.Parse throw here, after the exact-match blocks have
            // already run, and the partly built list is lost.
            if (long.Parse(version) >= 12008000M) // 12.8
            {
                var windowsServerVersionCheckResult = PerformRequirementCheck("WINDOWSSERVER2012R2");
                lstCheckResult.Add(windowsServerVersionCheckResult);

                var iisVersionCheckResult = PerformRequirementCheck("IIS85");
                lstCheckResult.Add(iisVersionCheckResult);

                var vcPlusPlus2015CheckResult = PerformRequirementCheck("VC++2015");
                lstCheckResult.Add(vcPlusPlus2015CheckResult);

                var dotNetCore50CheckResult = PerformRequirementCheck("DOTNETCORE50");
                lstCheckResult.Add(dotNetCore50CheckResult);


                var dotNetFramework472CheckResult = PerformRequirementCheck("NETFW472");
                lstCheckResult.Add(dotNetFramework472CheckResult);
               
                // Checks the identity of the app pool for every matching site in one call; the
                // list of sites it reports is not used here.
                var checkAppPoolIdentity = PerformRequirementCheck("ALLNETAPIAPPPOOLIDENTITY");
                lstCheckResult.Add(checkAppPoolIdentity);

                var iisHostingBundleCheckResult = PerformRequirementCheck("DOTNETCOREIISHOSTINGBUNDLE");
                lstCheckResult.Add(iisHostingBundleCheckResult);

                // As in the 11.152.0 block, the API and data-sync app pool and web app checks run
                // only when the hosting bundle is present. Each app pool check comes right before
                // the check for its web app.
                if (iisHostingBundleCheckResult.Status == Status.Success)
                {
                    var coreAppPoolTordarixAPICheckResult = PerformRequirementCheck("COREAPPPOOL_TORDARIXAPI");
                    lstCheckResult.Add(coreAppPoolTordarixAPICheckResult);
                    var webAppTordarixAPICheckResult = PerformRequirementCheck("TORDARIXAPI");
                    lstCheckResult.Add(webAppTordarixAPICheckResult);
                    var coreAppPoolDataSyncCheckResult = PerformRequirementCheck("COREAPPPOOL_DATASYNCAPI");
                    lstCheckResult.Add(coreAppPoolDataSyncCheckResult);
                    var webAppDataSyncCheckResult = PerformRequirementCheck("DATASYNC");
                    lstCheckResult.Add(webAppDataSyncCheckResult);
                }

              
            }

            // Passes when the two strings are equal or when Compare returns 1 for a version that
            // sorts after 12.17.2. Padded versions all have nine digits, so their string order
            // matches their numeric order.
            if (string.Compare(version, "012017002") == 0 || string.Compare(version, "012017002") == 1) //12.17.2
            {
                // The audit check is added only when the caller says it is running before the
                // software update; a call before the DB update never sees it.
                if (applicability == Applicability.BeforeSWUpdate)
                {
                    var checkAuditEnable = PerformRequirementCheck("MANDATORY_AUDIT_ENABLE");
                    lstCheckResult.Add(checkAuditEnable);
                }
               
            }


            // Threshold in the padded form of 12.28.7. Any target at or above it also passes the
            // 12.8 test, so it gets both the WINDOWSSERVER2012R2 and the WINDOWSSERVER2016 result.
            // The codes differ, so no code appears twice in the list.
            if (long.Parse(version) >= 12028007M) // 12.28
            {
                var windowsServerVersionCheckResult = PerformRequirementCheck("WINDOWSSERVER2016");
                lstCheckResult.Add(windowsServerVersionCheckResult);

             
                var dotNetCore8022CheckResult = PerformRequirementCheck("DOTNETCORE8022");
                lstCheckResult.Add(dotNetCore8022CheckResult);

                var publicAPIVdWebAppCheckResult = PerformRequirementCheck("TORDARIXPUBLICAPI");
                lstCheckResult.Add(publicAPIVdWebAppCheckResult);
            }

            // Runs after the checks whatever their results, with the shared virtual directory name
            // held in Utility. The public API web app check reads the same Utility fields.
            Utility.ChangeWebAppWithVDPath(Utility.virtualDirectoryName);
            return lstCheckResult;
        }

        /// <summary>
        /// The Redis check looks for the WebAPI Web.config one level above the executable's
        /// folder. Redis counts as installed only when that file has a connectionStrings entry
        /// named "Tordarix.Redis.Cache" with a non-empty connectionString. A missing file shows a
        /// message box and returns false. Any exception is logged and rethrown as a new Exception
        /// whose message names the version.
        /// </summary>
        public bool IsRedisInstalled(string version)
        {
            try
            {
                var applicationPath = AppContext.ApplicationPath;
                DirectoryInfo directoryInfo = new DirectoryInfo(applicationPath);
                // DirectoryInfo treats ApplicationPath as a folder, so Parent is the folder that
                // contains it, and WebAPI\Web.config is looked up beside it.
                var webConfigPath = Path.Combine(directoryInfo.Parent.FullName, @"WebAPI\Web.config");

                if (!File.Exists(webConfigPath))
                {
                    // A missing file shows a blocking message box before returning false, so this
                    // check waits for the user when it runs on the UI thread.
                    MessageBox.Show("Unable to find Web.config in WebAPI folder.");
                   return false;
                }

                // Takes the connectionString attribute of the first add element, under any
                // connectionStrings element, whose name matches exactly, including case. An add
                // element without a name attribute makes .Value throw, and that exception ends up
                // in the catch below.
                var value = (from xml in XDocument.Load(webConfigPath).Descendants("connectionStrings").Descendants("add")
                             where xml.Attribute("name").Value == "Tordarix.Redis.Cache"
                             select xml.Attribute("connectionString")).FirstOrDefault();
                // Null covers both no matching add element and a matching one that has no
                // connectionString attribute.
                if (value == null)
                {
                    return false;
                }
                // An attribute that is present but empty also counts as not installed.
                return !string.IsNullOrEmpty(value.Value);                
            }
            catch (Exception ex)
            {
                // Logged first, then rethrown as a new Exception that holds only this text. The
                // original exception and its stack trace are not attached, so the log line is the
                // only record of the reason.
                var message = string.Format("Prerequisite checking of redis installation cannot be done for version {0}.\n\nReason:\n{1}", version, ex.Message);
                Logger.LogToFile(message);
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Treats the VC++ runtime as installed when a fixed installer-dependency key exists under
        /// HKEY_LOCAL_MACHINE. Which key is used depends on whether the OS is 64-bit. Only the
        /// key's presence matters; no values are read. Registry errors are logged and rethrown with
        /// the version in the message, as in IsRedisInstalled.
        /// </summary>
        public bool IsVCRuntimeInstalled(string version)
        {
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    var registryKey = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Installer\Dependencies\{050d4fc8-5d48-4b8f-8972-47c82c46020f}");
                    if (registryKey == null)
                    {
                        return false;
                    }
                    // The key is opened only to test that it exists, so it is closed right away.
                    registryKey.Close();
                }
                else
                {
                    var registryKey = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Installer\Dependencies\{f65db027-aff3-4070-886a-0d87064aabb1}");
                    if (registryKey == null)
                    {
                        return false;
                    }
                    registryKey.Close();
                }
                return true;

            }
            catch (Exception ex)
            {
                var message = string.Format("Prerequisite checking of VC++ installation cannot be done for version {0}.\n\nReason:\n{1}", version, ex.Message);
                Logger.LogToFile(message);
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Maps one requirement code to its check and returns that check's CheckResult. Matching
        /// ignores case because the code is upper-cased first. REDIS and VC++ are handled inline;
        /// every other code goes through the switch. Exceptions from a probe, such as those
        /// rethrown by IsRedisInstalled, are not caught here.
        /// </summary>
        public CheckResult PerformRequirementCheck(string requirementCode)
        {
            // An unrecognised code falls through every branch and returns this fresh object, with
            // none of its fields set by this method.
            CheckResult result = new CheckResult();

            if (requirementCode.ToUpper() == "REDIS")
            {
                var title = "Title:\r\n\r\nRedis Cache Service required\r\n\r\n";
                var message = "Details:\r\n\r\n" + "Redis is an in-memory data structure used as cache. This will enhance the performance of Tordarix Web, from Tordarix version 11.136.2 onward.\r\n\r\n" +
                              "Please click on the 'Install' button to get the Redis Service configured on this system.\r\n\r\n" +
                              "If you receive any error message while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Install Redis manually' on kb.example or click on 'View Article'.";

                // Passes the shared Version, so the exception message from a failed probe names
                // the target version.
                if (!IsRedisInstalled(Version))
                {
                    // A failed check gets a new object carrying the code, the requirement label,
                    // title plus details, a help link and ShowButton. The button flag is true here
                    // and in every other check that tells the user to click 'Install'.
                    result = new CheckResult()
                    {
                        Version = Version,
                        Status = Status.Failed,
                        StatusDisplay = "Failed",
                        ReqCode = "REDIS",
                        Requirement = "Redis cache service required",
                        Detail = title + message,
                        ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/370770158/How+To+Install+Redis+manually"
                    };
                }
                else
                {
                    // A passed check keeps the object from the top with only Status and
                    // StatusDisplay set. ReqCode, Version and Detail stay unset, which holds for
                    // every success path in this class.
                    result.Status = Status.Success;
                    result.StatusDisplay = "Success";
                }
            }
            else if (requirementCode.ToUpper() == "VC++")
            {
                var title = "Title:\r\n\r\nVC++ Redistributable (64 bit) required\r\n\r\n";
                var message = "Details:\r\n\r\n" + "VC++ Redistributable (64 bit) installs run-time components that are required to run apps like Tordarix Web. In the future versions of Tordarix, unless VC++ Redistributable (64 bit) is installed on your system, Tordarix Web will not work.\r\n\r\n" +
                                "Please click on the 'Install' button to get the VC++ Redistributable (64 bit) configured on this system.\r\n\r\n" +
                                "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Install VC++ 2013 Redistributable (64 bit) manually' on kb.example or click on 'View Article'.";

                // Check VC++
                if (!IsVCRuntimeInstalled(Version))
                {
                    result = new CheckResult()
                    {
                        Version = Version,
                        Status = Status.Failed,
                        StatusDisplay = "Failed",
                        ReqCode = "VC++",
                        Requirement = "VC++ Redistributable (64 bit) required",
                        Detail = title + message,
                        ShowButton = true,
                        KBurl= "https://docs.example/wiki/spaces/PUB/pages/374013962/How+To+Install+VC+2013+Redistributable+64+bit"
                    };
                }
                else
                {
                    result.Status = Status.Success;
                    result.StatusDisplay = "Success";
                }
            }
            else
            {
                // Each case forwards to a private method that follows the same pattern: build the
                // message text, probe through DotNetCoreInfraHandler or the database, and return
                // either a filled failure result or a bare success.
                switch (requirementCode.ToUpper())
                {
                    // Windows Server
                    case "WINDOWSSERVER2012R2":
                        result = PerformRequirementCheckForWindowsServer2012R2();
                        break;
                    case "WINDOWSSERVER2016":
                        result = PerformRequirementCheckForWindowsServer2016();
                        break;
                    // IIS
                    case "IIS85":
                        result = PerformRequirementCheckForIIS85();
                        break;
                    // Visual C++
                    case "VC++2015":
                        result = PerformRequirementCheckForVCPlusPlus2015();
                        break;
                    // DotNetCore
                    case "DOTNETCORE31":
                        result = PerformRequirementCheckForDotNetCore31();
                        break;
                    case "DOTNETCORE50":
                        result = PerformRequirementCheckForDotNetCore50();
                        break;
                    case "DOTNETCORE8022":
                        result = PerformRequirementCheckForDotNetCore8_0_22();
                        break;
                    case "NETFW472":
                        result = PerformRequirementCheckForDotNetFW_4_7_2();
                        break;
                    case "DOTNETCOREIISHOSTINGBUNDLE":
                        result = PerformRequirementCheckForDotNetCoreIISHostingBundle();
                        break;
                    case "COREAPPPOOL":
                        result = PerformRequirementCheckForDotNetCoreAppPoolForPOS();
                        break;
                    case "POSWEBAPP":
                        result = PerformRequirementCheckForDotNetCoreWelrerenPOSWebApplication();
                        break;
                    case "COREAPPPOOL_FINANCE":
                        result = PerformRequirementCheckForDotNetCoreAppPoolForFinance();
                        break;
                    case "FINANCEAPI":
                        result = PerformRequirementCheckForDotNetCoreFinanceWebApplication();
                        break;
                    case "COREAPPPOOL_TORDARIXAPI":
                        result = PerformRequirementCheckForDotNetCoreAppPoolForTordarixAPI();
                        break;
                    case "TORDARIXAPI":
                        result = PerformRequirementCheckForDotNet5TordarixAPIWebApplication();
                        break;
                    case "TORDARIXPUBLICAPI":
                        result = PerformRequirementCheckForDotNet8TordarixPublicAPIWebApplication();
                        break;
                    case "COREAPPPOOL_DATASYNCAPI":
                        result = PerformRequirementCheckForDotNetCoreAppPoolForDataSyncAPI();
                        break;
                    case "DATASYNC":
                        result = PerformRequirementCheckForDataSyncWebApplication();
                        break;
                    case "COREAPPRESTRUCTURE":
                        result = PerformRequirementCheckForDotNetCoreApplicationRestructuring();
                        break;
                    case "ALLNETAPIAPPPOOLIDENTITY":
                        result = PerformRequirementCheckForALLNETAPIAPPPOOLIDENTITY();
                        break;
                    case "MANDATORY_AUDIT_ENABLE":
                        result = PerformRequirementCheckForMandatoryAudit();
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Passes or fails only on DotNetCoreInfraHandler.ValidateDotNet8Version for the current
        /// Version. The failure offers the button and points to the .NET 8 manual-install article.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCore8_0_22()
        {
            CheckResult result = new CheckResult();
            var title = "Title:\r\n\r\n .Net 8.0.22 (x64) Runtime required\r\n \r\n";
            var message = " Details:\r\n" + " \r\n .Net 8.0.22(x64) Runtime is required to run .NET Core based application like TordarixAPI. Starting from " + Version + " version of Tordarix, unless .Net 8.0(x64) Runtime is installed on your system, TordarixAPI will not work.\r\n" +
                            " \r\n If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 8.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            // Pass or fail comes entirely from the handler's .NET 8 validation. The version shown
            // in the text is the target Tordarix version, not a runtime version.
            if (!dotNetCoreInfraHandler.ValidateDotNet8Version())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "DOTNETCORE8022",
                    Requirement = ".Net 8.0 (x64) Runtime",
                    Detail = title + message,
                    ShowButton = true,
                    KBurl = "https://help.example/wiki/spaces/PUB/pages/614203485/How+To+Install+.NET8+manually"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Decides whether the audit trail may be treated as enabled before a software update,
        /// using up to three queries in a fixed order. First, every module active in the old audit
        /// table must also be present in the new one; if not, the check fails at once. Then, only
        /// when some OU has a CINNO, every mandatory module must be active in the new table. Both
        /// failure results have ShowButton false and send the user to the 'Update Audit Objects'
        /// button instead.
        /// </summary>
        public CheckResult PerformRequirementCheckForMandatoryAudit()
        {

            // A single data-access object serves all three queries. Each result is read through
            // Tables[0], so GetDataSet has to return at least one table.
            HOAutoUpdateDataAccess hoAutoUpdateDataAccess = new HOAutoUpdateDataAccess();
            string query = string.Empty;
            string detailMessage;
            CheckResult checkMandatoryAuditenabled = new CheckResult();
            
            Logger.LogToFile("Checking if audit is successfully enabled through autoupdater before SW update....");
            
            // Check if any modules are pending for migration. All old modules should be migrated at this stage
            // If still mudules are there, essentially there is an issue with migration, and the auto updater should be allowed to
            // try migration run again

            query = "SELECT DISTINCT COALESCE(NEW_SHORTCODE, SHORTCODE) AS SHORTCODE " +
                "FROM AUD_ACTIVE_MODULE " +
                "EXCEPT " +
                "SELECT DISTINCT SHORTCODE " +
                "FROM AUD2_ACTIVE_MODULE";

            // EXCEPT returns the codes from the old table that have no match in the new one.
            // COALESCE uses NEW_SHORTCODE where it is set. For example, an old row with SHORTCODE
            // 'A' and NEW_SHORTCODE 'B' counts as migrated when the new table holds 'B', even if
            // it holds no 'A'. Any remaining row means the migration is incomplete.
            if (hoAutoUpdateDataAccess.GetDataSet(query).Tables[0].Rows.Count > 0) //still modules are there in AUD_ACTIVE_MODULE
            {
                Logger.LogToFile("All Old Audit modules are not migrated into new...");

                detailMessage = "Migration of previous Audit Trail enabled modules was not completed successfully. Software cannot be updated. \n\nPlease click the 'Update Audit Objects' button to try the migration manually. If the problem persists, please contact Tordarix Support.\n\n" + "\nClick on View Article button and read Question no. 12.";


                // Returns right away, so the CINNO and mandatory-module queries do not run when
                // the migration is incomplete.
                checkMandatoryAuditenabled = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "MANDATORY_AUDIT_ENABLE",
                    Requirement = "Enabling Mandatory Audit Trail",
                    Detail = "Title:\n" + detailMessage,
                    ShowButton = false,
                    KBurl = "https://docs.example/wiki/spaces/PUB/pages/4109336647/Audit+Trail+FAQs+New"
                };
                return checkMandatoryAuditenabled;
            }
            else //all old modules are migrated into new
            {
                Logger.LogToFile("All old audit modules are migrated into new...");
                // Success is only provisional at this point. The mandatory-module test below can
                // still replace this object with a failure.
                checkMandatoryAuditenabled.Status = Status.Success;
                checkMandatoryAuditenabled.StatusDisplay = "Success";              
            }

         
            // Check if any OU has CINNO. If CINNO exists, check in AUD2_ACTIVE_MODULE 
            // whether all mandatory modues are pending for migration
            query = "SELECT * FROM ADMOU WHERE CINNO IS NOT NULL";
            // The mandatory-module rule applies only when at least one OU row has a CINNO. With no
            // such row, the check passes without looking at mandatory modules.
            if (hoAutoUpdateDataAccess.GetDataSet(query).Tables[0].Rows.Count > 0)
            {
                query = "SELECT DISTINCT SHORTCODE " +
                                "FROM AUD2_MODULE " +
                                "WHERE ISMANDATORY = 'Y' " +
                                "EXCEPT " +
                                "SELECT DISTINCT SHORTCODE " +
                                "FROM AUD2_ACTIVE_MODULE";

                // Lists mandatory modules from the module master that are missing from the active
                // table. Any row means at least one mandatory module has not been activated.
                if (hoAutoUpdateDataAccess.GetDataSet(query).Tables[0].Rows.Count > 0) //still modules are there in AUD2_MODULE that are mandatory AND NOT in AUD2_ACTIVE_MODULE
                {
                    Logger.LogToFile("All mandatory modules are not activated despite having CINNO....");

                    detailMessage = "Mandatory Audit Trail could not be enabled for some modules. Software cannot be updated. \n\nPlease click the 'Update Audit Objects' button to try the migration manually. If the problem persists, please contact Tordarix Support.\n\n" + "\nClick on View Article button and read Question no. 12.";

                    // Same shape as the migration failure, differing only in its detail text, so
                    // the UI cannot tell the two failures apart by ReqCode.
                    checkMandatoryAuditenabled = new CheckResult()
                    {
                        Version = Version,
                        Status = Status.Failed,
                        StatusDisplay = "Failed",
                        ReqCode = "MANDATORY_AUDIT_ENABLE",
                        Requirement = "Enabling Mandatory Audit Trail",
                        Detail = "Title:\n" + detailMessage,
                        ShowButton = false,
                        KBurl = "https://docs.example/wiki/spaces/PUB/pages/4109336647/Audit+Trail+FAQs+New"
                    };
                    return checkMandatoryAuditenabled;
                }
                else //all mandatory modues are activated
                {
                    Logger.LogToFile("All mandatory modules are activated....");
                    checkMandatoryAuditenabled.Status = Status.Success;
                    checkMandatoryAuditenabled.StatusDisplay = "Success";
                }
            }
            else
            {
                // No OU has CINNO. Nothing to do.
                Logger.LogToFile("CINNO can't find for any OU....");
                // Both success branches set the same two fields on the object created at the top,
                // so callers cannot tell which path led to success.
                checkMandatoryAuditenabled.Status = Status.Success;
                checkMandatoryAuditenabled.StatusDisplay = "Success";
            }

            Logger.LogToFile("Pre requistics check is complete for audit through autoupdater before SW update....");
            return checkMandatoryAuditenabled;
        }


        /// <summary>
        /// Checks the OS through DotNetCoreInfraHandler.ValidateOSVersion. ShowButton is false
        /// because the check has nothing to install; the user must upgrade the OS.
        /// </summary>
        private CheckResult PerformRequirementCheckForWindowsServer2012R2()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\nWindows Server 2012 R2 (x64) or higher is required\r\n\r\n";
            // The inserted version is the target update version, so the text reads as "Starting
            // from 011152000 version" in padded form.
            var message = "Details:\r\n\r\n" + "Windows Server 2012 R2 (x64) Operating System or higher is required to run .NET Core based application like Tordarix POS. Starting from " + Version + " version of Tordarix, unless Windows Server 2012 R2 (x64) Operating System is installed on your system, Tordarix POS will not work.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Install .NET Core 3.1 (x64) Infrastructure Pre-requisites' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.ValidateOSVersion())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "WINDOWSSERVER2012R2",
                    Requirement = "Windows Server 2012 R2 (x64) or higher",
                    Detail = title + message,
                    ShowButton = false,
                    KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Same as the 2012 R2 check but probes with ValidateWindowsServerVersion and reports code
        /// WINDOWSSERVER2016. It is added only for targets at or above the 12.28 threshold.
        /// </summary>
        private CheckResult PerformRequirementCheckForWindowsServer2016()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\nWindows Server 2016 (x64) or higher is required\r\n\r\n";
            var message = "Details:\r\n\r\n" + "Windows Server 2016 (x64) Operating System or higher is required to run .NET Core based application like Tordarix POS. Starting from " + Version + " version of Tordarix, unless Windows Server 2016 (x64)  Operating System is installed on your system, Tordarix POS will not work.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Install .NET Core 8.1 (x64) Infrastructure Pre-requisites' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.ValidateWindowsServerVersion())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "WINDOWSSERVER2016",
                    Requirement = "Windows Server 2016 or higher",
                    Detail = title + message,
                    ShowButton = false,
                    KBurl = "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Probes the IIS version through the handler. No install button is offered; the failure
        /// only links to the manual setup article.
        /// </summary>
        private CheckResult PerformRequirementCheckForIIS85()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\nIIS 8.5 or higher is required\r\n\r\n";
            var message = "Details:\r\n\r\n" + "IIS 8.5 or higher is required to run .NET Core based application like Tordarix POS. Starting from " + Version + " version of Tordarix, unless IIS 8.5 or higher is installed on your system, Tordarix POS will not work.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET Core 3.1 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.ValidateIISVersion())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "IIS85",
                    Requirement = "IIS 8.5",
                    Detail = title + message,
                    ShowButton = false,
                    KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }


        /// <summary>
        /// .NET Core 3.1 runtime check through ValidateDotNetCore3Version. It runs only for the
        /// 11.152.0 target and shows no install button.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCore31()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core 3.1 (x64) Runtime required\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core 3.1 (x64) Runtime is required to run .NET Core based application like Tordarix POS. Starting from " + Version + " version of Tordarix, unless .Net Core 3.1(x64) Runtime is installed on your system, Tordarix POS will not work.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET Core 3.1 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";


            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.ValidateDotNetCore3Version())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "DOTNETCORE31",
                    Requirement = ".Net Core 3.1 (x64) Runtime",
                    Detail = title + message,
                    ShowButton = false,
                    KBurl = "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// .NET 5.0 runtime check through ValidateDotNet5Version, used from the 12.8 threshold
        /// onward. No install button is offered.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCore50()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net 5.0 (x64) Runtime required\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net 5.0(x64) Runtime is required to run .NET Core based application like TordarixAPI. Starting from " + Version + " version of Tordarix, unless .Net 5.0(x64) Runtime is installed on your system, TordarixAPI will not work.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 5.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.ValidateDotNet5Version())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "DOTNETCORE50",
                    Requirement = ".Net 5.0 (x64) Runtime",
                    Detail = title + message,
                    ShowButton = false,
                    KBurl = "https://docs.example/wiki/spaces/PUB/pages/3670081631/How+to+install+software+component+prerequisites+for+Tordarix+12.8.0"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// .NET Framework 4.7.2 check. ValidateDotNet4_7_2_Version also returns a message through
        /// its out parameter, but the result built here uses only the fixed title and details text.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetFW_4_7_2()
        {
            CheckResult result = new CheckResult();
            var title = "Title:\r\n\r\n.Net Framework 4.7.2 Runtime required\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Framework 4.7.2 Runtime is required to run .NET App and Web App. Starting from " + Version + " version of Tordarix, unless .Net Framework 4.7.2 Runtime is installed on your system, TordarixAPI will not work.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please conatc with support team.";
            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            string toastMessage;
            if (!dotNetCoreInfraHandler.ValidateDotNet4_7_2_Version(out toastMessage))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "NETFW472",
                    Requirement = ".Net Framework 4.7.2 Runtime",
                    Detail = title + message,
                    ShowButton = false,
                    KBurl = "https://docs.example/wiki/spaces/PUB/pages/3670081631/How+to+install+software+component+prerequisites+for+Tordarix+12.8.0"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }


        /// <summary>
        /// Hosting-bundle check through ValidateIISDotNetCoreHostingBundleInstallation.
        /// PerformPreRequisiteChecks reads its Status to decide whether the app pool and web app
        /// checks that follow it run.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreIISHostingBundle()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core 3.1(x64) IIS Hosting Bundle required\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core 3.1(x64) IIS Hosting Bundle is required to run .NET Core based application like Tordarix POS. Starting from " + Version + " version of Tordarix, unless .Net Core 3.1(x64) IIS Hosting Bundle Runtime is installed on your system, Tordarix POS will not work.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET Core 3.1 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";


            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.ValidateIISDotNetCoreHostingBundleInstallation())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "DOTNETCOREIISHOSTINGBUNDLE",
                    Requirement = ".Net Core 3.1(x64) IIS Hosting Bundle",
                    Detail = title + message,
                    ShowButton = false,
                    KBurl = "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Passes when an IIS app pool named "TordarixPOS" exists. The failure offers the button,
        /// and PerformRequirementInstall checks the same pool name under code COREAPPPOOL.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreAppPoolForPOS()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Application Pool required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Application Pool is required to run .NET Core based application like Tordarix POS. Starting from " + Version + " version of Tordarix, unless .Net Core Application Pool is installed on your system, Tordarix POS will not work.\r\n\r\n" +
                            "Please click on the 'Install' button to get the .Net Core Application Pool configured on this system.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET Core 3.1 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckAppPoolExistence("TordarixPOS"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "COREAPPPOOL",
                    Requirement = ".Net Core Application Pool",
                    Detail = title + message,
                    ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Same pattern with pool name "TordarixFinance" and code COREAPPPOOL_FINANCE, which
        /// PerformRequirementInstall checks under the same name.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreAppPoolForFinance()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Application Pool required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Application Pool is required to run .NET Core based application like Tordarix Finance API. Starting from " + Version + " version of Tordarix, unless .Net Core Application Pool is installed on your system, Tordarix Finance API will not work.\r\n\r\n" +
                            "Please click on the 'Install' button to get the .Net Core Application Pool configured on this system.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET Core 3.1 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckAppPoolExistence("TordarixFinance"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "COREAPPPOOL_FINANCE",
                    Requirement = ".Net Core Application Pool",
                    Detail = title + message,
                    ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// App pool check for the API site with pool name "TordarixAPICore". It runs only when the
        /// hosting-bundle check succeeded at or above the 12.8 threshold.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreAppPoolForTordarixAPI()
        {
            CheckResult result = new CheckResult();
            var title = "Title:\r\n\r\n.Net 5.0 Application Pool required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Application Pool is required to run .NET Core based application like TordarixAPI. Starting from " + Version + " version of Tordarix, unless .Net Core Application Pool is installed on your system, TordarixAPI will not work.\r\n\r\n" +
                            "Please click on the 'Install' button to get the .Net Core Application Pool configured on this system.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 5.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckAppPoolExistence("TordarixAPICore"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "COREAPPPOOL_TORDARIXAPI",
                    Requirement = ".Net 5.0 Application Pool",
                    Detail = title + message,
                    ShowButton = true, KBurl = "https://docs.example/wiki/spaces/PUB/pages/3670081631/How+to+install+software+component+prerequisites+for+Tordarix+12.8.0"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// App pool check for the data-sync site. The pool name probed is "LiveSyncAPICore", which
        /// matches the name used by PerformRequirementInstall for COREAPPPOOL_DATASYNCAPI.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreAppPoolForDataSyncAPI()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net 5.0 Application Pool required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + "Net 5.0 Application Pool is required to run NET 5.0 application like DataSyncAPI. Starting from " + Version + " version of Tordarix, unless Net 5.0 Application Pool is installed on your system, DataSyncAPI will not work.\r\n\r\n" +
                            "Please click on the 'Install' button to get the .Net Core Application Pool configured on this system.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 5.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckAppPoolExistence("LiveSyncAPICore"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "COREAPPPOOL_DATASYNCAPI",
                    Requirement = "Net 5.0 Application Pool",
                    Detail = title + message,
                    ShowButton = true, KBurl = "https://docs.example/wiki/spaces/PUB/pages/3670081631/How+to+install+software+component+prerequisites+for+Tordarix+12.8.0"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Passes when the handler finds a web app named "POS". In PerformPreRequisiteChecks it
        /// runs only after the POS app pool check and only when the hosting bundle is present.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreWelrerenPOSWebApplication()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Web Application (POS) is required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Web Application POS is required to access Tordarix new generation Web API.\r\n\r\n" +
                            "Please click on the 'Install' button to get the POS configured on this system.\r\n\r\n" +
                            "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET Core 3.1 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckWebAppExistence("POS"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "POSWEBAPP",
                    Requirement = ".Net Core Web Application",
                    Detail = title + message,
                    ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Same pattern for the web app named "Finance", used by the 12.1.0 block.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreFinanceWebApplication()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Web Application (Finance) is required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Web Application Finance is required to access Tordarix new generation Web API.\r\n\r\n" +
                              "Please click on the 'Install' button to get the Finance Web App configured on this system.\r\n\r\n" +
                              "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET Core 3.1 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckWebAppExistence("Finance"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "FINANCEAPI",
                    Requirement = ".Net Core Web Application",
                    Detail = title + message,
                    ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Probes for a web app with the mixed-case name "TordarixAPI". PerformRequirementInstall
        /// probes the upper-case form of the same name.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNet5TordarixAPIWebApplication()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Web Application (TordarixAPI) is required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Web Application Finance is required to access Tordarix new generation Web API.\r\n\r\n" +
                              "Please click on the 'Install' button to get the Finance Web App configured on this system.\r\n\r\n" +
                              "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 5.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckWebAppExistence("TordarixAPI"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "TORDARIXAPI",
                    Requirement = ".Net 5.0 Web Application",
                    Detail = title + message,
                    ShowButton = true, KBurl = "https://docs.example/wiki/spaces/PUB/pages/3670081631/How+to+install+software+component+prerequisites+for+Tordarix+12.8.0"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Unlike the other web app checks, this looks inside a virtual directory. Both names come
        /// from shared Utility fields, so they must be set before this runs.
        /// PerformPreRequisiteChecks then passes the same directory name to ChangeWebAppWithVDPath.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNet8TordarixPublicAPIWebApplication()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Web Application (Tordarix Public API) is required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Web Application is required to access Tordarix new generation Web API.\r\n\r\n" +
                              "Please click on the 'Install' button to get the  Web App configured on this system.\r\n\r\n" +
                              "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 8.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckWebAppExistenceInsideVD(Utility.webappName, Utility.virtualDirectoryName))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "TORDARIXPUBLICAPI",
                    Requirement = ".Net 8.0 Web Application",
                    Detail = title + message,
                    ShowButton = true,
                    KBurl = "https://help.example/wiki/spaces/PUB/pages/614203485/How+To+Install+.NET8+manually"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }


        /// <summary>
        /// Probes for a web app named "LiveSync" under the DATASYNC code. PerformRequirementInstall
        /// probes the upper-case "LIVESYNC".
        /// </summary>
        private CheckResult PerformRequirementCheckForDataSyncWebApplication()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Web Application (DataSync) is required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Core Web Application DataSync is required to access Tordarix new generation Web API.\r\n\r\n" +
                              "Please click on the 'Install' button to get the Finance Web App configured on this system.\r\n\r\n" +
                              "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 5.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.CheckWebAppExistence("LiveSync"))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "DATASYNC",
                    Requirement = ".Net 5.0 Web Application",
                    Detail = title + message,
                    ShowButton = true, KBurl = "https://docs.example/wiki/spaces/PUB/pages/3670081631/How+to+install+software+component+prerequisites+for+Tordarix+12.8.0"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Passes when either web app is missing, or when at least one of them already runs on its
        /// own pool. It fails only when both web apps exist and neither pairing is found. For
        /// example, Finance on "TordarixFinance" but POS not on "TordarixPOS" gives !true
        /// &amp;&amp; !false, which is false, so the check passes.
        /// </summary>
        private CheckResult PerformRequirementCheckForDotNetCoreApplicationRestructuring()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\n.Net Core Web Application and App Pool restructuring is required in IIS\r\n\r\n";
            var message = "Details:\r\n\r\n" +
                           "Please click on the 'Install' button to get the configuration on this system.\r\n\r\n" +
                           "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please contact support.";

            // Up to four IIS lookups go through one handler instance; the pairing lookups run only
            // when both web apps exist, and the && stops after the first pairing that is found.
            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            // Web apps exist
            if (dotNetCoreInfraHandler.CheckWebAppExistence("Finance") && dotNetCoreInfraHandler.CheckWebAppExistence("POS"))
            {
                // But check for proper restructured name
                if (!dotNetCoreInfraHandler.CheckWebAppAndAppPoolExistence("Finance", "TordarixFinance") && !dotNetCoreInfraHandler.CheckWebAppAndAppPoolExistence("POS", "TordarixPOS"))
                {
                    result = new CheckResult()
                    {
                        Version = Version,
                        Status = Status.Failed,
                        StatusDisplay = "Failed",
                        ReqCode = "COREAPPRESTRUCTURE",
                        Requirement = ".Net Core Web Application restructuring",
                        Detail = title + message,
                        ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                    };
                }
                else
                {
                    result.Status = Status.Success;
                    result.StatusDisplay = "Success";
                }
            }
            // Web apps dont exist - Its expected as this is a new install or update with no issues
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }
            return result;
        }

        /// <summary>
        /// VC++ 2015 check through the handler, separate from the registry-based VC++ check in
        /// IsVCRuntimeInstalled. The two are reached by different codes and different versions.
        /// </summary>
        private CheckResult PerformRequirementCheckForVCPlusPlus2015()
        {
            CheckResult result = new CheckResult();

            var title = "Title:\r\n\r\nVC++ 2015 Redistributable (64 bit) required\r\n\r\n";
            var message = "Details:\r\n\r\n" + "VC++ 2015 Redistributable (64 bit) installs run-time components that are required to run .Net Core based applications. In the future versions of Tordarix, unless VC++ 2015 Redistributable (64 bit) is installed on your system, Tordarix POS will not work.\r\n\r\n" +
                                "Please click on the 'Install' button to get the VC++ 2015 Redistributable (64 bit) configured on this system.\r\n\r\n" +
                                "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Install VC++ 2015 Redistributable (64 bit) manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            if (!dotNetCoreInfraHandler.ValidateVCPlusPlus2015Installation())
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "VC++2015",
                    Requirement = "Visual C++ 2015 Redistributable(x64)",
                    Detail = title + message,
                    ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/1912995862/How+to+install+software+component+prerequisites+for+Tordarix+11.152.0?moved=true"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Fails when the handler reports that any matching site's app pool does not run as Local
        /// System. The list of such sites returned through the out parameter is not copied into the
        /// result.
        /// </summary>
        private CheckResult PerformRequirementCheckForALLNETAPIAPPPOOLIDENTITY()
        {
            CheckResult result = new CheckResult();
            var title = "Title:\r\n\r\n.Net Application Pool with 'Local System' privilege is required in IIS to run WebAPI\r\n\r\n";
            var message = "Details:\r\n\r\n" + ".Net Application Pool with 'Local System' privilege is required to run WebAPI. Starting from " + Version + " version of Tordarix, unless existing Application Pool for WebAPI has 'Local System' privilege on your system, WebAPI will not work.\r\n\r\n" +
                                           "Please click on the 'Install' button to get the Application Pool configured on this system.\r\n\r\n" +
                                           "If you receive any error messages while installing the feature or the prerequisite check status remains 'Failed', then please refer to the KB article 'How To: Setup .NET 5.0 (x64) Infrastructure manually' on kb.example or click on 'View Article'.";

            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            List<string> sitesNeedingLocalSysAppPoolIdentity;
            if (!dotNetCoreInfraHandler.CheckAllTordarixSitesForLocalSystemAppPoolIdentity(out sitesNeedingLocalSysAppPoolIdentity))
            {
                result = new CheckResult()
                {
                    Version = Version,
                    Status = Status.Failed,
                    StatusDisplay = "Failed",
                    ReqCode = "ALLNETAPIAPPPOOLIDENTITY",
                    Requirement = "All Tordarix Web App's Application Pool with 'Local System' privilege",
                    Detail = title + message,
                    ShowButton = true, KBurl= "https://docs.example/wiki/spaces/PUB/pages/3670081631/How+to+install+software+component+prerequisites+for+Tordarix+12.8.0"
                };
            }
            else
            {
                result.Status = Status.Success;
                result.StatusDisplay = "Success";
            }

            return result;
        }

        /// <summary>
        /// Re-runs the probe for one code after an install attempt and returns only whether it now
        /// passes. For REDIS and VC++ it uses the version argument; every other code goes through a
        /// handler built from the Version property. An unrecognised code leaves success at its
        /// starting value, true. Exceptions from IsRedisInstalled and IsVCRuntimeInstalled
        /// propagate to the caller.
        /// </summary>
        public bool PerformRequirementInstall(string version, string requirementCode)
        {
            var success = true;
            // Built from the shared Version property, not from the version argument, so
            // PerformPreRequisiteChecks must have set Version on this instance first.
            DotNetCoreInfraHandler dotNetCoreInfraHandler = new DotNetCoreInfraHandler(Version);
            switch (requirementCode.ToUpper())
            {
                // Redis
                case "REDIS":
                    success = IsRedisInstalled(version);
                    break;
                case "VC++":
                    success = IsVCRuntimeInstalled(version);
                    break;
                // Windows Server
                case "WINDOWSSERVER2012R2":
                    success = dotNetCoreInfraHandler.ValidateOSVersion();
                    break;
                case "WINDOWSSERVER2016":
                    success = dotNetCoreInfraHandler.ValidateWindowsServerVersion();
                    break;
                // IIS
                case "IIS85":
                    success = dotNetCoreInfraHandler.ValidateIISVersion();
                    break;
                // Visual C++
                case "VC++2015":
                    success = dotNetCoreInfraHandler.ValidateVCPlusPlus2015Installation();
                    break;
                // DotNetCore
                case "DOTNETCORE31":
                    success = dotNetCoreInfraHandler.ValidateDotNetCore3Version();
                    break;
                case "DOTNETCORE50":
                    success = dotNetCoreInfraHandler.ValidateDotNet5Version();
                    break;
                case "DOTNETCORE8022":
                    success = dotNetCoreInfraHandler.ValidateDotNet8Version();
                    break;
                case "NETFW472":
                    string descriptionMessage = "";
                    // The message returned through the out parameter is dropped; only the bool is
                    // used.
                    success = dotNetCoreInfraHandler.ValidateDotNet4_7_2_Version(out descriptionMessage);
                    break;
                case "DOTNETCOREIISHOSTINGBUNDLE":
                    success = dotNetCoreInfraHandler.ValidateIISDotNetCoreHostingBundleInstallation();
                    break;
                // POS
                case "COREAPPPOOL":
                    // The names probed here match those used by the check methods, so an item that
                    // passes here also passes the check above; the API and data-sync web app names
                    // differ only in case.
                    success = dotNetCoreInfraHandler.CheckAppPoolExistence("TordarixPOS");
                    break;
                case "POSWEBAPP":
                    success = dotNetCoreInfraHandler.CheckWebAppExistence("POS");
                    break;
                // Finance
                case "COREAPPPOOL_FINANCE":
                    success = dotNetCoreInfraHandler.CheckAppPoolExistence("TordarixFinance");
                    break;
                case "FINANCEAPI":
                    success = dotNetCoreInfraHandler.CheckWebAppExistence("Finance");
                    break;
                // TordarixAPI
                case "COREAPPPOOL_TORDARIXAPI":
                    success = dotNetCoreInfraHandler.CheckAppPoolExistence("TordarixAPICore");
                    break;
                case "TORDARIXAPI":
                    success = dotNetCoreInfraHandler.CheckWebAppExistence("TORDARIXAPI");
                    break;
                // AutoSyncAPI
                case "DATASYNC":
                    success = dotNetCoreInfraHandler.CheckWebAppExistence("LIVESYNC");
                    break;
                case "COREAPPPOOL_DATASYNCAPI":
                    success = dotNetCoreInfraHandler.CheckAppPoolExistence("LiveSyncAPICore");
                    break;

                // Only the bool is used; the list of sites still lacking Local System identity is
                // discarded.
                case "ALLNETAPIAPPPOOLIDENTITY":
                    List<string> assignAppPoolToBeAssignedWithLocalSysIdentityAgain;
                    success = dotNetCoreInfraHandler.CheckAllTordarixSitesForLocalSystemAppPoolIdentity(out assignAppPoolToBeAssignedWithLocalSysIdentityAgain);
                    break;
                case "TORDARIXPUBLICAPI":
                    // Depends on the same Utility fields as the check method, so both must still
                    // hold the values they had during the check.
                    success = dotNetCoreInfraHandler.CheckWebAppExistenceInsideVD(Utility.webappName, Utility.virtualDirectoryName);
                    break;
            }
            return success;
        }

        /// <summary>
        /// Pads each dotted part to three digits and joins them. "10.126.2" gives "010126002", and
        /// "12.8" gives "012008000" because a missing build number becomes "000". A part longer
        /// than three digits is not shortened, so the result is then longer than nine characters. A
        /// null or empty input returns "", which would make long.Parse throw in
        /// PerformPreRequisiteChecks.
        /// </summary>
        public string GetPaddedVersion(string version)
        {
            // Database version will be of format 10.126.2 but Shortcode version will be of format 010126002 so make this changes
            if (string.IsNullOrEmpty(version)) return "";
            // A version with no dot leaves only one element, so reading element 1 below throws.
            var versionElements = version.Split('.');

            var major = versionElements[0].PadLeft(3, '0');
            var minor = versionElements[1].PadLeft(3, '0');
            var buildNo = versionElements.Length > 2 ? versionElements[2].PadLeft(3, '0') : "000";

            return major + minor + buildNo;
        }
    }

}
