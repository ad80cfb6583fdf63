/*
 * Checks update prerequisites for one specific version, manages Windows scheduled tasks kept in a
 * shared task folder, registers this client with a report service, removes a Windows service
 * through sc.exe, and disposes the form's components. PerformPreRequisiteChecks returns pass or
 * fail results for display and throws only when a check itself cannot run. Each task method opens
 * its own TaskService, finds or creates the same folder, and matches tasks by name constants, so
 * an Is...Installed check agrees with its Create... method only while both use the same folder and
 * name. CallReportAPI loads an external config file into the shared config field, reads the client
 * name from the database, and posts it with the connection details to the configured URL.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.XtraEditors;
using System.Net.Http;
using System.ServiceProcess;
using Microsoft.Win32.TaskScheduler;
using Ionic.Zip;
using System.Windows.Forms;
using Devart.Data.PostgreSql;
using System.Net;
using System.Data.SqlClient;
using System.Configuration;

namespace HOAutoUpdate2_PG {
    public partial class TordarixUpdater : DevExpress.XtraEditors.XtraForm {

        #region Requirement Checks
        /// <summary>
        /// Builds the result list in a fixed order. Any other version gets an empty list. The
        /// matching version gets two entries, REDIS first and then VC++, each marked Success or
        /// Failed. A failed requirement is only reported in its entry. An exception raised while
        /// checking is logged and rethrown as a new Exception that carries only the original
        /// message.
        /// </summary>
        public List<CheckResult> PerformPreRequisiteChecks(string version) {
            List<CheckResult> checkResultList = new List<CheckResult>();
            bool reqStatus = true;
            // The comparison is exact and case-sensitive, so only this precise string triggers the
            // checks; for example, "11136002" without the leading zero gets no checks and returns
            // an empty list.
            if (string.Compare(version, "011136002") == 0)
            {
                // And redis exists.
                try
                {
                    reqStatus = new PrerequisiteChecker().IsRedisInstalled(version);
                    checkResultList.Add(new CheckResult()
                    {
                        Version = version,
                        Status = reqStatus ? PrerequisiteChecker.Status.Success : PrerequisiteChecker.Status.Failed,
                        StatusDisplay = reqStatus ? "Success" : "Failed",
                        ReqCode = "REDIS",
                        Requirement = "REDIS configuration is required to update Tordarix version 11.136.2",
                        Detail = "To be given by QA",
                        ShowButton = true,
                        KBurl = "https://kb.example/wiki/How+To+Install+Redis+3.2.100",
                    });
                }
                catch (Exception e)
                {
                    var msg = string.Format("Prerequisite checking of redis installation cannot be done for version {0}.\n\nReason:\n{1}", version, e.Message);
                    Logger.LogToFile(msg);
                    throw new Exception(msg);
                }
                // And dependency registry key is present. - the Microsoft VC2013 physical installation
                reqStatus = true;
                try
                {
                    // The operating system's bitness selects which dependency key is probed. The
                    // check only tests whether the key can be opened and reads none of its values.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Installer\Dependencies\{050d4fc8-5d48-4b8f-8972-47c82c46020f}");
                        if (regKey == null)
                        {
                            reqStatus = false;
                        }
                        // Closes the key only when it was opened; a null key means the requirement
                        // is marked Failed.
                        regKey?.Close();
                    }
                    else
                    {
                        RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Classes\Installer\Dependencies\{f65db027-aff3-4070-886a-0d87064aabb1}");
                        if (regKey == null)
                        {
                            reqStatus = false;
                        }
                        regKey?.Close();
                    }

                    checkResultList.Add(new CheckResult()
                    {
                        Version = version,
                        Status = reqStatus ? PrerequisiteChecker.Status.Success : PrerequisiteChecker.Status.Failed,
                        StatusDisplay = reqStatus ? "Success" : "Failed",
                        ReqCode = "VC++",
                        Requirement = "Visual C++ 2013 Runtime is required to update Tordarix version 11.136.2",
                        Detail = "To be given by QA",
                        ShowButton = true,
                        KBurl = "https://kb.example/wiki/How+To+Install+VC+2013+Redistributable+64+bit",
                    });
                }
                catch (Exception e)
                {
                    var msg = string.Format("Prerequisite checking of VC++ installation cannot be done for version {0}.\n\nReason:\n{1}", version, e.Message);
                    Logger.LogToFile(msg);
                    throw new Exception(msg);
                }
            }

            return checkResultList;
        }
        #endregion

        #region Task Scheduler

        /// <summary>
        /// Returns true only when GetTask finds the task under the folder path. Any exception is
        /// logged and reported as false, so a scheduler that cannot be reached looks the same as a
        /// missing task.
        /// </summary>
        private bool IsTaskSchedulerInstalled() {
            bool isInstalled = false;
            try {
                using (TaskService ts = new TaskService()) {
                    Microsoft.Win32.TaskScheduler.Task task = ts.GetTask("Tordarix\\" + TASKSCHEDULER_HOCLEANUP_NAME);
                    if (task != null) {
                        isInstalled = true;
                    }
                }
            }
            catch (Exception ex) {
                Logger.LogToFile("Exception:" + ex.ToString());
            }
            return isInstalled;
        }

        /// <summary>
        /// Idempotent: does nothing when a task with this name already exists in the Tordarix
        /// folder. Any failure, including a missing file, is logged and swallowed, and the success
        /// line is logged even when nothing was created.
        /// </summary>
        private void CreateTaskScheduler() {
            try {

                // Command-line argument passed to HOCleanup.exe on every scheduled run.
                string arguments = "active";
                using (TaskService ts = new TaskService()) {
                    TaskFolder folder = ts.GetFolder("Tordarix");
                    if (folder == null) {
                        folder = ts.RootFolder.CreateFolder("Tordarix");
                    }
                    var taskExists = folder.AllTasks.Any(task => task.Name == TASKSCHEDULER_HOCLEANUP_NAME);
                    if (!taskExists) {
                        // Goes one level above the executable's directory; for example, an
                        // executable at C:\App\Updater\Tool.exe gives C:\App\Shared, and the
                        // action then points to C:\App\Shared\HOCleanup.exe.
                        string path = Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath)) + "\\Shared";
                        if (!Directory.Exists(path)) {
                            // These throws are caught by the method's own handler, so a missing
                            // folder or executable ends up only in the log, and the success
                            // message is skipped.
                            throw new Exception("POS folder not found in the specified path - " + path);
                        }
                        string sourcefilepath = path + "\\HOCleanup.exe";
                        if (!File.Exists(sourcefilepath)) {
                            throw new Exception("HOCleanup.exe not found in the specified path - " + sourcefilepath);
                        }
                        TaskDefinition taskDefinition = ts.NewTask();
                        taskDefinition.RegistrationInfo.Description = "Cleanup Service for HO.";
                        taskDefinition.Settings.StartWhenAvailable = true;
                        taskDefinition.Settings.AllowDemandStart = true;
                        taskDefinition.Settings.IdleSettings.StopOnIdleEnd = false;
                        // If a run is still active when the next one is due, the new run is
                        // ignored instead of queued or run alongside.
                        taskDefinition.Settings.MultipleInstances = TaskInstancesPolicy.IgnoreNew;
                        taskDefinition.Settings.DisallowStartIfOnBatteries = false;
                        taskDefinition.Settings.Priority = ProcessPriorityClass.High;
                        taskDefinition.Principal.RunLevel = TaskRunLevel.Highest;
                        taskDefinition.Settings.Enabled = true;

                        DailyTrigger trigger = taskDefinition.Triggers.Add(new DailyTrigger(1));
                        // Daily trigger set to today's date at 20:00, with an unspecified time
                        // kind, so the time of day follows the machine's local clock.
                        trigger.StartBoundary = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 20, 0, 0, DateTimeKind.Unspecified);


                        taskDefinition.Actions.Add(new ExecAction(sourcefilepath, arguments, null));
                        // Registered to run as SYSTEM with no password, together with the highest
                        // run level set above.
                        folder.RegisterTaskDefinition(TASKSCHEDULER_HOCLEANUP_NAME, taskDefinition, TaskCreation.Create, "SYSTEM", null, TaskLogonType.None, null);
                    }
                }
                Logger.LogToFile("Task scheduler to delete log files is created.");
            }
            catch (Exception ex) {
                Logger.LogToFile("Exception:" + ex.ToString());
            }
        }

        private bool IsSSOTaskSchedulerInstalled() {
            bool isInstalled = false;
            try {
                using (TaskService ts = new TaskService()) {
                    Microsoft.Win32.TaskScheduler.Task task = ts.GetTask("Tordarix\\" + TASKSCHEDULER_SSO_INFO_NAME);
                    if (task != null) {
                        isInstalled = true;
                    }
                }
            }
            catch (Exception ex) {
                Logger.LogToFile("Exception:" + ex.ToString());
            }
            return isInstalled;
        }

        /// <summary>
        /// This method has no exception handling of its own, so a missing folder or executable, or
        /// a task that already exists, propagates to the caller. A newly registered task is started
        /// at once.
        /// </summary>
        private void CreateSSOTaskScheduler() {
            string arguments = "Update_SSO_INFO";
            using (TaskService ts = new TaskService()) {
                string path = Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath)) + "\\Shared\\ERPSSOIntegrator";
                if (!Directory.Exists(path)) {
                    throw new Exception("ERPSSOIntegrator folder not found in the specified path - " + path);
                }
                string sourcefilepath = path + "\\ERPSSOIntegrator.exe";
                if (!File.Exists(sourcefilepath)) {
                    throw new Exception("ERPSSOIntegrator.exe not found in the specified path - " + sourcefilepath);
                }
                TaskDefinition taskDefinition = ts.NewTask();
                taskDefinition.RegistrationInfo.Description = "The ERPSSOIntegrator scheduler service will enable integration between the ERP system and the SSO portal.";
                taskDefinition.Settings.StartWhenAvailable = true;
                taskDefinition.Settings.AllowDemandStart = true;
                taskDefinition.Settings.IdleSettings.StopOnIdleEnd = false;
                // Parallel lets a new run start while an earlier one is still running, unlike the
                // cleanup task.
                taskDefinition.Settings.MultipleInstances = TaskInstancesPolicy.Parallel;
                // Create a trigger that performs the action daily.
                DailyTrigger trigger = taskDefinition.Triggers.Add(new DailyTrigger(1));

                // Apply repetition pattern
                trigger.Repetition.Interval = TimeSpan.FromHours(12);
                // The 12-hour interval inside a one-day window gives two runs per trigger day; for
                // example, a start at 09:00 runs at 09:00 and 21:00 and then repeats the next day.
                trigger.Repetition.Duration = TimeSpan.FromDays(1);
                trigger.Repetition.StopAtDurationEnd = false;
                // The daily trigger takes its time of day from this moment, so later days repeat
                // at the time the task was created.
                trigger.StartBoundary = DateTime.Now; // Start Immediately.
                taskDefinition.Actions.Add(new ExecAction(sourcefilepath, arguments, null));

                TaskFolder folder = ts.GetFolder("Tordarix");
                if (folder == null) {
                    folder = ts.RootFolder.CreateFolder("Tordarix");
                }
                // The definition above is built before this check, and it is discarded when a task
                // with the same name already exists.
                var taskExists = folder.AllTasks.Any(task => task.Name == TASKSCHEDULER_SSO_INFO_NAME);
                if (taskExists) {
                    throw new Exception("Scheduler name '" + TASKSCHEDULER_SSO_INFO_NAME + "' already exists. Cannot create a scheduler with the same name.");
                } else {
                    // Run() starts the task immediately after registration and does not wait for
                    // the trigger.
                    folder.RegisterTaskDefinition(TASKSCHEDULER_SSO_INFO_NAME, taskDefinition, TaskCreation.Create, "SYSTEM", null, TaskLogonType.None, null)
                .Run();
                }
            }
        }

        /// <summary>
        /// Looks the task up by a literal name instead of TASKSCHEDULER_SSO_INFO_NAME, and only
        /// among the folder's direct tasks. A task that is not found raises an exception.
        /// </summary>
        private void RunExistingSsoTask() {
            using (TaskService ts = new TaskService()) {
                TaskFolder folder = ts.GetFolder("Tordarix");
                TaskCollection tasks = folder.Tasks;

                Microsoft.Win32.TaskScheduler.Task task = tasks["ERP SSO Integration Service"];
                if (task != null) {
                    task.Run(); // This is equivalent to right-click > Run.
                } else {
                    throw new Exception("Task 'ERP SSO Integration Service' not found in Tordarix folder.");
                }
            }
        }

        #endregion
        /// <summary>
        /// Returns the HTTP status of the update call. errorMessage stays empty on success and
        /// holds the response body otherwise. A missing config file throws. A missing setting or
        /// connection string, a database error or a network error also ends in an exception for the
        /// caller.
        /// </summary>
        private HttpStatusCode CallReportAPI(out string errorMessage) {
            errorMessage = "";
            // Taken from the executable's folder, whatever the working directory.
            string configPath = Path.Combine(AppContext.ApplicationPath, "GinApps.Config");
            Logger.LogToFile("GinApps Path: " + configPath);
            if (!File.Exists(configPath)) {
                Logger.LogToFile("File does not exist");
                throw new Exception("Ginapps file does not exist at the location " + configPath);
            }

            ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
            configMap.ExeConfigFilename = configPath;
            // Replaces the shared config field, so other members that read config afterwards see
            // this mapped file.
            config = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);

            string privateURL = config.AppSettings.Settings["DocReportPrivateURL"].Value;
            Logger.LogToFile("DocReportPrivateURL : " + privateURL);

            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Clear();
            // BaseAddress is set, but the post below uses an absolute URL, so the request goes to
            // the address built from privateURL.
            client.BaseAddress = new Uri(privateURL);
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));


            string posConString = config.ConnectionStrings.ConnectionStrings["POSLiteSQL"].ConnectionString;
            // Parses the same connection string so that its host, database, port, user id and
            // password can be copied into the payload as they stand.
            PgSqlConnectionStringBuilder builder = new PgSqlConnectionStringBuilder(posConString);
            string clientName = "";
            using (var con = new PgSqlConnection(posConString))
            {
                con.Open();
                PgSqlCommand command = new PgSqlCommand("SELECT CMPNAME FROM ADMCMP", con);
                // Uses the first column of the first row of ADMCMP. No row gives the placeholder
                // text, while a NULL column value comes back as DBNull, whose text is an empty
                // string.
                clientName = command.ExecuteScalar() == null ? "Client Name Not Found" : command.ExecuteScalar().ToString();


            }
             

            // Anonymous object serialized with lowercase property names, which become the JSON
            // field names.
            var payload = JsonConvert.SerializeObject(new { clientname = clientName, host = builder.Host, database = builder.Database, port = builder.Port, username = builder.UserId, password = builder.Password });
            var data = new StringContent(payload, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response = null;
            string updateClientUrl = privateURL + "/maintenance/api/updateclient";
            Logger.LogToFile("URL: " + updateClientUrl);
            // .Result blocks the calling thread until the response arrives.
            response = client.PostAsync(updateClientUrl, data).Result;

            if (!response.IsSuccessStatusCode) {
                errorMessage = response.Content.ReadAsStringAsync().Result;
                Logger.LogToFile(errorMessage);
            }
            return response.StatusCode;
        }

        private void UninstallService(string serviceName) {
            try {

                // Strips double quotes from the name and wraps it in quotes, so My Svc becomes
                // delete "My Svc", and a null name becomes delete "".
                string arguments = "delete \"" + (serviceName ?? "").Replace("\"", "") + "\"";
                ProcessStartInfo processInfo = new ProcessStartInfo("sc.exe", arguments);
                processInfo.CreateNoWindow = true;
                processInfo.UseShellExecute = false;
                processInfo.RedirectStandardOutput = true;
                processInfo.RedirectStandardError = true;

                // Errors are only written to the console. A non-zero exit code is turned into an
                // exception carrying stderr, and the catch below handles it, so callers never see
                // a failure.
                using (Process process = Process.Start(processInfo)) {
                    process.WaitForExit();

                    // Check if sc delete succeeded
                    if (process.ExitCode == 0) {
                        Console.WriteLine($"Service '{serviceName}' uninstalled successfully.");
                    } else {
                        string error = process.StandardError.ReadToEnd();
                        throw new Exception($"Failed to uninstall service. Error: {error}");
                    }
                }
            }
            catch (Exception ex) {
                Console.WriteLine($"Error while uninstalling service '{serviceName}': {ex.Message}");
            }
        }

        /// <summary>
        /// Disposes the components container only on explicit disposal, and then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
