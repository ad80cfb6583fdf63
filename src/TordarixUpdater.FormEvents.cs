/*
 * Drives the update form's event handlers. It shows download and extraction progress, runs the
 * software update behind a prerequisite check, runs custom SQL patches through psql, starts and
 * stops Windows services, kills listed processes, and removes and restores the folder share.
 * Long-running handlers set _autoUpdateIsBusy and clear it in their finally blocks, and other
 * handlers and the closing handler check it first. _currentDownloadCaller must be set before each
 * _downloader call so the progress handler knows which bar to move. The load handler takes a lock
 * through _DAL.LockUnlockTORDARIX(true), and the closing handler releases it.
 * _isFolderShareRemoved links share removal, the refresh display and restoring the share on close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using Devart.Data.PostgreSql;
using System.Security.Cryptography;
using System.Threading;
using System.Net.NetworkInformation;
using Ionic.Zip;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using DevExpress.XtraEditors;
using System.ServiceProcess;
using System.Configuration;
using System.Diagnostics.Eventing.Reader;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System.Xml.Linq;
using Amazon.S3;
using Amazon;
using Amazon.S3.Model;
using Amazon.S3.IO;
using System.Data.Common;
using static HOAutoUpdate2_PG.AutoUpdateCollection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Transactions;
using System.ServiceModel;
using Newtonsoft.Json;
using HOAutoUpdate2_PG.DBManager;


namespace HOAutoUpdate2_PG
{
    public partial class TordarixUpdater : XtraForm
    {
        /// <summary>
        /// Turns downloader byte counts into a whole percentage for the bar that belongs to
        /// _currentDownloadCaller. Any error, including the DivideByZeroException that decimal
        /// division raises when BytesToDownload is zero, is swallowed so a bad progress event never
        /// breaks the download.
        /// </summary>
        private void _downloader_DownloadProgress(object sender, ProgressEventArgs e)
        {
            try
            {
                // Decimal ratio of bytes so far to total; for example 512 of 2048 bytes gives
                // 0.25, shown as 25.
                decimal currentPercentage = Convert.ToDecimal(e.BytesDownloaded) / Convert.ToDecimal(e.BytesToDownload);

                // Once the count reaches or passes the total, 100 is passed directly, so the bar
                // never goes above 100 even if more bytes arrive than were announced.
                if (e.BytesDownloaded >= e.BytesToDownload)
                {
                    // Only the SoftwareUpdate and ThirdPartyLoose callers move a bar; BlockList,
                    // WhiteList and any other caller leave the bars unchanged.
                    if (_currentDownloadCaller == DownloadCaller.SoftwareUpdate)
                    {
                        SetDownloadProgressBar(100, "", e);
                    }

                    if (_currentDownloadCaller == DownloadCaller.ThirdPartyLoose)
                    {
                        SetTPDownloadProgressBar(100, "", e);
                    }
                }
                else
                {

                    if (_currentDownloadCaller == DownloadCaller.SoftwareUpdate)
                    {
                        // Math.Round with zero digits uses the default to-even rule, so 0.125
                        // becomes 12.5 and then 12, while 0.135 becomes 13.5 and then 14.
                        SetDownloadProgressBar(Convert.ToInt32(Math.Round(currentPercentage * 100, 0)), "", e);
                    }

                    if (_currentDownloadCaller == DownloadCaller.ThirdPartyLoose)
                    {
                        SetTPDownloadProgressBar(Convert.ToInt32(Math.Round(currentPercentage * 100, 0)), "", e);
                    }
                }

            }
            catch (Exception)
            {
                // ignore progress update error.
            }
        }

        /// <summary>
        /// Keeps the apply bar at its current value and changes only the status text to the entry
        /// being extracted. Errors such as a missing current entry are ignored.
        /// </summary>
        private void zipFile_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            try
            {
                SetApplyProgressBar(pgrApplySW.Value, string.Format("Extracting file {0}...", e.CurrentEntry.FileName));
            }
            catch (Exception)
            {
                // ignore
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowDescriptionPanel();
        }

        /// <summary>
        /// Before the form closes: removed folder sharing is put back, and the user is offered the
        /// Services tab if any service is stopped. Unless the close is cancelled, the finally block
        /// releases the lock and resets the license check.
        /// </summary>
        private void TordarixUpdater_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // During a restart the prompts and the share restore are skipped, but the finally
                // block still releases the lock.
                if (!_applicationIsRestarting)
                {
                    bool terminateApp = false;

                    if (_autoUpdateIsBusy)
                    {
                        // If the user answers No, the close is cancelled. The finally block then
                        // sees Cancel set and keeps the lock and the license flag.
                        if (Program.ShowMessage("AutoUpdate is busy performing an action." +
                            "Terminating the process at this stage may leave the system in an unstable state." +
                            "\n\nDo you want to cancel the current operation and exit?", MessageBoxIcon.Warning, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            e.Cancel = true;
                            return;

                        }
                        else
                        {
                            // The flag is read again after the dialog closes. The process is ended
                            // at the end of this block only if it is still busy.
                            if (_autoUpdateIsBusy)
                            {
                                terminateApp = true;
                            }

                        }

                    }

                    string currentShareName = string.Empty;

                    // The share is recreated only if the application's parent folder is not shared
                    // any more, using the name and path that RefreshServicesAndProcesses recorded.
                    // A failure is logged and closing goes on.
                    if (_isFolderShareRemoved)
                    {
                        try
                        {
                            if (!Utility.IsFolderShared(_sharedPath, out currentShareName))
                            {
                                Utility.CreateShare(_shareName, _sharedPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(ex);
                        }
                    }

                    // If any services is not running, take to SERVICES AND PROCESSES TAB

                    GetServices();

                    // Filters the services table on its Status column. One stopped row is enough
                    // to offer the Services tab.
                    if (_services.Select("Status = 'Stopped'").Length > 0)
                    {

                        if (Program.ShowMessage(string.Format("One or more Services are found stopped. If you wish to start the service(s)" +
                            "you need to go to 'Services and Processes' tab, select the service(s) and start it. \n\n" +
                            "Do you wish to start the service(s)?"), MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {

                            // Index 4 is the tab the message calls 'Services and Processes'.
                            if (tabControl1.SelectedIndex != 4)
                            {
                                tabControl1.SelectedIndex = 4;
                            }

                            try
                            {
                                // Any download in progress is aborted before the form stays open.
                                // Errors from the abort are ignored.
                                _downloader.Abort();
                            }
                            catch
                            {

                            }
                            // Cancelling keeps the form open on the Services tab. The finally
                            // block then leaves the lock in place.
                            e.Cancel = true;
                            return;
                        }

                    }

                    if (terminateApp)
                    {
                        // Ends the process at once instead of finishing the normal close, because
                        // the user chose to exit while an operation was still running.
                        Environment.Exit(0);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            finally
            {
                // Cleanup runs only when the close really goes ahead: it releases the lock and
                // clears the license check so it is repeated next time.
                if (!e.Cancel)
                {
                    _DAL.LockUnlockTORDARIX(false);
                    _licenseCheckDone = false;
                }
            }
        }

        /// <summary>
        /// Runs a sql script using psql and writes the script output to a text file in the given output folder.
        /// </summary>
        /// <param name="patchFilePath"></param>
        /// <param name="outputPath"></param>
        private void RunSQLScript(string patchFilePath, string outputPath)
        {
            ProcessStartInfo psqlStartInfo = new ProcessStartInfo();
            string psqlArguments = null;

            try
            {
                Logger.IndentLevel++;
                Logger.LogToFile("Setting DBUpdateStatus zero (0)...");
                // Clears the run status before the script runs. The check after the run needs the
                // value 1, so a leftover 1 from an earlier run cannot count as success for this
                // one.
                _DAL.ResetDBPatchRunStatus_Local();

                var connectionStringBuilder = new PgSqlConnectionStringBuilder(_DAL.GetCurrentDBConnectionString());
                if (connectionStringBuilder == null)
                {
                    Logger.LogToFile("#PGL: PgSqlConnectionStringBuilder is null.");
                    return;
                }
                string userid = Convert.ToString(connectionStringBuilder.UserId);
                string pwd = Convert.ToString(connectionStringBuilder.Password);
                string server = connectionStringBuilder.Host;
                string port = Convert.ToString(connectionStringBuilder.Port);
                string database = connectionStringBuilder.Database;

                var systemConnectionStringBuilder = new PgSqlConnectionStringBuilder(_DAL.GetCurrentSystemConnectionString());
                string sysPwd = Convert.ToString(systemConnectionStringBuilder.Password);

                // The output file goes into the chosen folder as <script
                // name>_ScriptOutput_<ddMMMyyyy_HH_mm_ss>.txt. The month abbreviation follows the
                // current culture. If the folder text is empty, Path.Combine returns only the file
                // name, which resolves against the working directory.
                outputPath = Path.Combine(outputPath,
                    Path.GetFileNameWithoutExtension(patchFilePath) + "_ScriptOutput_" +
                    DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".txt");

                #region psql syntax

                // psql arguments syntax e.g. -d "dbname='postgres' user='postgres' host='localhost'" -f "file path"
                // The password is passed through the PGPASSWORD environment variable.

                psqlArguments = " -d " + "\"" + "dbname='" + EscapeConnInfoValue(database) + "' user='" + EscapeConnInfoValue(userid) + "' host='" + EscapeConnInfoValue(server) + "' port='" + EscapeConnInfoValue(port) + "'\"" + " -f \"" + patchFilePath + "\"";

                Logger.LogToFile("#PGL: sqlPlusArguments : '" + psqlArguments);


                // psql.exe is taken from the executable's folder, whatever the working directory.
                psqlStartInfo.FileName = Path.Combine(AppContext.ApplicationPath, "psql.exe");
                psqlStartInfo.ErrorDialog = true;
                // UseShellExecute must be false for the output and error streams to be redirected
                // and for EnvironmentVariables to reach the child process.
                psqlStartInfo.UseShellExecute = false;
                psqlStartInfo.RedirectStandardOutput = true;
                psqlStartInfo.RedirectStandardError = true;
                psqlStartInfo.Arguments = psqlArguments;
                if (!string.IsNullOrEmpty(pwd))
                {
                    // PGPASSWORD is set only in the child's environment, so the password does not
                    // appear in the arguments logged above. When the password is empty, the
                    // variable is not set.
                    psqlStartInfo.EnvironmentVariables["PGPASSWORD"] = pwd;
                }

                using (Process p = new Process())
                {
                    p.StartInfo = psqlStartInfo;
                    p.Start();

                    // The writer is shared by the stdout and stderr callbacks, which run on their
                    // own threads and take turns on it, so both streams land in one file in
                    // arrival order. Empty lines are dropped.
                    using (StreamWriter writer = new StreamWriter(outputPath))
                    {
                        // The handlers are attached before BeginOutputReadLine and
                        // BeginErrorReadLine, because lines are only raised as events after those
                        // calls, so no line is lost.
                        p.OutputDataReceived += (sender, e) => { if (!string.IsNullOrEmpty(e.Data)) lock (writer) writer.WriteLine(e.Data); };
                        p.BeginOutputReadLine();
                        p.ErrorDataReceived += (sender, e) => { if (!string.IsNullOrEmpty(e.Data)) lock (writer) writer.WriteLine(e.Data); };
                        p.BeginErrorReadLine();
                        // The overload with no timeout also waits until both redirected streams
                        // reach end of file. All callbacks have therefore written before the using
                        // block disposes the writer.
                        p.WaitForExit();
                    }

                    Logger.LogToFile("Script run complete.");
                }

                // Check whether script run is successful or not
                if (_DAL.GetDBPatchRunStatus_Local() == 1)
                {
                    Logger.LogToFile("Script completed successfully.");
                }
                else
                {
                    Logger.LogToFile("Script completed with ERRORS.");
                    // This exception reaches the caller, which logs it and shows it to the user.
                    throw new Exception("Errors were encountered while running the script. Please see the log file for detail.");
                }

                #endregion
            }
            finally
            {
                Logger.IndentLevel--;
            }
        }

        /// <summary>
        /// Escapes a value for a single-quoted libpq conninfo field by putting a backslash before
        /// backslashes and single quotes. For example O'Brien becomes O\'Brien and C:\x becomes
        /// C:\\x. Backslashes are doubled first so the escape characters added for quotes are not
        /// doubled again. Null is returned unchanged.
        /// </summary>
        private static string EscapeConnInfoValue(string value)
        {
            if (value == null)
            {
                return value;
            }

            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }


        private void pnlBottom_Resize(object sender, EventArgs e)
        {
        }

        private void TordarixUpdater_Resize(object sender, EventArgs e)
        {
            // Every resize puts the form back to 900 by 600 with a 225-pixel right panel, so the
            // user cannot keep a different size.
            this.Size = new Size(900, 600);
            pnlRight.Width = 225;
            ShowDescriptionPanel();
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Runs the software update. It first runs prerequisite checks for the current data version
        /// and lets the user stop if any fail. After the update it notifies the report API on a
        /// version mismatch, refreshes versions, makes sure the log-cleanup scheduled tasks exist,
        /// and then starts the third-party update check.
        /// </summary>
        private void btnDownloadAndApplySW_Click(object sender, EventArgs e)
        {
            if (_autoUpdateIsBusy)
            {
                Program.ShowMessage(BUSYMESSAGE, MessageBoxIcon.Warning);
                return;
            }

            try
            {

                // Set before any work. The finally block clears it on every path out of the try,
                // including the early returns.
                _autoUpdateIsBusy = true;
                Logger.LogSeparator();
                Logger.LogSeparator();

                pnlSWUpdateDescription.Enabled = false;
                ChangeTabPagesEnabledState(tpUpdateSoftware.Name, false);

                // Do a pre-requisite check before updating SW.

                Logger.LogToFile("Checking pre-requisites for the existing DB version...");
                // Rows are added to this table only for checks whose status is Failed, so an empty
                // table means every check passed and no dialog is shown.
                DataTable preReqDetails = new DataTable();
                preReqDetails.Columns.Add("Version", typeof(string));
                preReqDetails.Columns.Add("Requirement", typeof(string));
                preReqDetails.Columns.Add("StatusDisplay", typeof(string));
                preReqDetails.Columns.Add("Details", typeof(string));
                preReqDetails.Columns.Add("ShowButton", typeof(bool));
                preReqDetails.Columns.Add("KBUrl", typeof(string));
                preReqDetails.Columns.Add("ReqCode", typeof(string));
                preReqDetails.Columns.Add("Status", typeof(int));

                var prerequisiteChecker = new PrerequisiteChecker();
                Logger.LogToFile("Start PerformPreRequisiteChecks for version " + GetPaddedVersion(_dataVersion) + ".");
                // The padded form of _dataVersion is passed, the same form CheckForMigrationPatch
                // matches file names against.
                List<CheckResult> results = prerequisiteChecker.PerformPreRequisiteChecks(GetPaddedVersion(_dataVersion), PrerequisiteChecker.Applicability.BeforeSWUpdate);
                Logger.LogToFile("End PerformPreRequisiteChecks for version " + GetPaddedVersion(_dataVersion));

                if (results.Any(i => i.Status == PrerequisiteChecker.Status.Failed))
                {
                    foreach (CheckResult r in results.Where(i => i.Status == PrerequisiteChecker.Status.Failed))
                    {
                        DataRow dr = preReqDetails.NewRow();

                        dr["Version"] = _dataVersion;
                        dr["ReqCode"] = r.ReqCode;
                        dr["Requirement"] = r.Requirement;
                        dr["StatusDisplay"] = r.StatusDisplay;
                        dr["Status"] = r.Status;
                        dr["Details"] = r.Detail;
                        dr["ShowButton"] = r.ShowButton;
                        dr["KBUrl"] = r.KBurl;
                        preReqDetails.Rows.Add(dr);
                    }
                }


                if (preReqDetails.Rows.Count > 0)
                {
                    var prerequisiteDetails = new PrerequsiteCheckDetails(preReqDetails);
                    // Cancelling here returns from inside the try. The finally block re-enables
                    // the UI, and the third-party check after it is skipped.
                    if (prerequisiteDetails.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                bool updateWasStarted;

                DownloadAndApplySoftware(out updateWasStarted);

                // Send message to HO that report schema update is required only when 
                // there is a mismatch between SW and DB versions.

                if (_sw_db_Mismatch)
                {
                    Logger.LogToFile("Start calling Report API");
                    try
                    {
                        string Error;
                        // A failed report call only produces a warning. The software update is
                        // already done and is not rolled back, and execution continues to
                        // RefreshVersions.
                        var StatusCode = CallReportAPI(out Error);
                        Logger.LogToFile(string.Format("Done calling Report API with status {0}. Error : {1}", StatusCode, Error ?? "No Error Message!"));

                        if (StatusCode != HttpStatusCode.OK)
                        {
                            Program.ShowMessage(string.Format("Report version update " +
                                "failed, although ERP has been updated successfully. " +
                                "You may experience some disruptions while accessing reports. Please contact Tordarix Support for assistance."
                                + " Update Status Code:{0}{1}",
                                Environment.NewLine, StatusCode), MessageBoxIcon.Warning);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogToFile("Exception on calling Report API. Error : " + (ex?.ToString() ?? "No Error details!"));
                        Program.ShowMessage("Report version update failed, although ERP has been updated successfully. " +
                            "You may experience some disruptions while accessing reports. Please contact Tordarix Support for assistance." +
                            "Error:" + Environment.NewLine + ex.Message, MessageBoxIcon.Warning);
                    }

                }
                else
                {
                    Logger.LogToFile("Skipped calling the report API as no mismatch was detected between the software and the database.");
                }

                RefreshVersions(false);

                #region Telemetry


                // The scheduled task for deleting log files is checked only when at least one
                // store has live sync enabled. Errors are logged without stopping the rest.
                if (_DAL.IsAnyStoreLiveSyncEnabled())
                {
                    Logger.LogToFile("Going to check  if task scheduler to delete log files is installed or not.");
                    try
                    {

                        if (!IsTaskSchedulerInstalled())
                        {
                            Logger.LogToFile("Task scheduler to delete log files is  not installed. Going to create a new one.");
                            CreateTaskScheduler();
                        }
                        else
                        {
                            Logger.LogToFile("Task scheduler to delete log files is installed already.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogToFile("Exception occured: " + ex.Message);
                        Logger.LogError(ex);
                    }
                }


                // This is application related telemetry task scheduler only 
                Logger.LogToFile("Going to check  if SSO task scheduler to delete log files is installed or not.");
                try
                {

                    // The SSO task is created if missing and otherwise run straight away. It is
                    // handled whether or not live sync is enabled.
                    if (!IsSSOTaskSchedulerInstalled())
                    {
                        Logger.LogToFile("SSO Task scheduler to delete log files is  not installed. Going to create a new one.");
                        CreateSSOTaskScheduler();
                    }
                    else
                    {
                        RunExistingSsoTask();

                        Logger.LogToFile("Run the existing task scheduler.");
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogToFile("Exception occured: " + ex.Message);
                    Logger.LogError(ex);
                }



                #endregion


            }
            catch (Exception ex)
            {
                // On any failure, the error is logged and the log file is opened in Notepad. The
                // method then returns, so the third-party update check after the finally block is
                // skipped.
                Logger.LogError(ex);
                // The log file is opened in Notepad through the shell. If that fails too, only a
                // warning with the second error is shown.
                try
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.UseShellExecute = true;
                    psi.FileName = "Notepad.exe";
                    psi.Arguments = Logger.LogFilePath;
                    Process.Start(psi);
                }
                catch (Exception ex1)
                {
                    Program.ShowMessage("Error occured while trying to open log file." + Environment.NewLine + Environment.NewLine + ex1.Message, MessageBoxIcon.Warning);
                }
                return;
            }
            finally
            {
                // Runs on success, on failure and on the prerequisite cancel, so the form is never
                // left busy or with tabs disabled.
                _autoUpdateIsBusy = false;
                pnlSWUpdateDescription.Enabled = true;
                EnableAllTabPages();
            }




            // Restart TPUpdates check

            btnCheckTPUpdates.PerformClick();

            // If the third-party check filled _availableThirdPartyUpdates, the form moves to tab 2
            // and starts their download at once.
            if (_availableThirdPartyUpdates.Rows.Count > 0)
            {
                ShowTab(2);
                btnDownloadTP.PerformClick();
            }

        }

        /// <summary>
        /// Applies the spinner value to both the response timeout and the action timeout, then
        /// stores it as AutoUpdateTimeout in the application config, adding the key if it is not
        /// there. If saving fails, the new timeouts still apply for this session.
        /// </summary>
        private void nudTimeout_Validated(object sender, EventArgs e)
        {
            _downloader.ResponseTimeout = Convert.ToInt32(nudTimeout.Value);
            _downloader.ActionTimeout = Convert.ToInt32(nudTimeout.Value);
            try
            {


                if (!AppContext.CurrentConfiguration.AppSettings.Settings.AllKeys.Contains("AutoUpdateTimeout"))
                {
                    AppContext.CurrentConfiguration.AppSettings.Settings.Add("AutoUpdateTimeout", Convert.ToInt32(nudTimeout.Value).ToString());
                }
                else
                {
                    AppContext.CurrentConfiguration.AppSettings.Settings["AutoUpdateTimeout"].Value = Convert.ToInt32(nudTimeout.Value).ToString();

                }
                // Full mode writes every configuration property, not only the changed key.
                AppContext.CurrentConfiguration.Save(ConfigurationSaveMode.Full);
            }
            catch (Exception ex)
            {
                Program.ShowMessage("Timeout value could not be saved.\n\n" + ex.Message, MessageBoxIcon.Error, MessageBoxButtons.OK);
            }
        }

        private void lnkCheckNewAutoUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_autoUpdateIsBusy)
            {
                Program.ShowMessage(BUSYMESSAGE, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // Same busy pattern as the software update. Other actions are refused until the
                // finally block clears the flag.
                _autoUpdateIsBusy = true;

                pnlDBUpdateDescription.Enabled = false;
                ChangeTabPagesEnabledState(tpUpdateDatabase.Name, false);


                if (IsNewAutoUpdateAvailable())
                {
                    if (Program.ShowMessage("A new version of Auto Update utility is available. Do you want to download it now?", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        DownLoadNewAutoUpdate();
                    }

                }
                else
                {
                    Program.ShowMessage("No new update found.", MessageBoxIcon.Information, MessageBoxButtons.OK);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                Program.ShowException("Error occured while checking for new Auto Update utility.", ex);
            }
            finally
            {
                _autoUpdateIsBusy = false;
                pnlSystemBusy.Visible = false;
                pnlDBUpdateDescription.Enabled = true;
                EnableAllTabPages();
            }
        }

        /// <summary>
        /// Downloads a block list and a white list into the temp folder and sets blocked for this
        /// installation's serial. Lines are pipe-separated: the first field is a serial and an
        /// optional second field is a version. A block-list line with only a matching serial blocks
        /// everything and returns at once. With a version, that version goes into
        /// _vendorLockedVersion. The white list then locks each version whose serial list lacks
        /// this serial. Any exception is logged and leaves blocked as it was when thrown.
        /// </summary>
        private void CheckForBlockedInstallation(out bool blocked)
        {
            blocked = false;

            Dictionary<string, List<string>> whiteList = new Dictionary<string, List<string>>();

            try
            {
                Logger.LogToFile("Downloading block list...");
                ShowStatus("Downloading block list...");

                string blockListFilePath;
                string blockListRemoteFile = @"HOUpdates\BlockList.lst";

                blockListFilePath = Path.Combine(AppContext.ApplicationTempPath, "BlockList.lst");

                // Marks these downloads as BlockList and WhiteList so the progress handler leaves
                // the bars alone.
                _currentDownloadCaller = DownloadCaller.BlockList;

                _downloader.Download(blockListRemoteFile, blockListFilePath, false);

                Logger.LogToFile("Block list downloaded successfully.");
                ShowStatus("Block list downloaded successfully.");
                string whiteListFilePath, whiteListRemoteFile;
                string serial = _DAL.GetSWSerialNo();

                string block = "";

                //Check White List..

                try
                {
                    // White-list failures are only logged. The block list is still read, and the
                    // white list then holds whatever entries were read before the error.
                    Logger.LogToFile("Downloading white list...");
                    ShowStatus("Downloading white list...");


                    whiteListRemoteFile = @"HOUpdates\WhiteList.lst";

                    whiteListFilePath = Path.Combine(AppContext.ApplicationTempPath, "WhiteList.lst");

                    _currentDownloadCaller = DownloadCaller.WhiteList;

                    _downloader.Download(whiteListRemoteFile, whiteListFilePath, false);


                    Logger.LogToFile("White list downloaded successfully.");
                    ShowStatus("White list downloaded successfully.");


                    using (StreamReader sr = new StreamReader(whiteListFilePath))
                    {
                        while ((block = sr.ReadLine()) != null)
                        {
                            if (!string.IsNullOrEmpty(block))
                            {
                                var blockValues = block.Split('|');
                                var resellerPartnerNo = blockValues[0];

                                if (blockValues.Length == 1)
                                {
                                    Logger.LogToFile("Only one part present in this white list record. This should not be happen.");
                                }
                                else if (blockValues.Length > 1)
                                {
                                    // Groups serials by version, with both trimmed and
                                    // upper-cased. For example, lines "ab12 | 12.8" and
                                    // "cd34|12.8" give whiteList["12.8"] = [AB12, CD34]. A line
                                    // with no pipe is logged and skipped.
                                    if (whiteList.ContainsKey(blockValues[1].Trim().ToUpper()))
                                    {
                                        whiteList[blockValues[1].Trim().ToUpper()].Add(blockValues[0].Trim().ToUpper());
                                    }
                                    else
                                    {
                                        whiteList.Add(blockValues[1].Trim().ToUpper(), new List<string> { blockValues[0].Trim().ToUpper() });
                                    }

                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    Logger.LogToFile(ex.ToString());
                }

                using (StreamReader sr = new StreamReader(blockListFilePath))
                {
                    while ((block = sr.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(block))
                        {
                            var blockValues = block.Split('|');
                            var resellerPartnerNo = blockValues[0];
                            // The installation serial is upper-cased, and the first field is
                            // trimmed and upper-cased before the comparison. Lines for other
                            // serials are ignored.
                            if (serial.ToUpper() == resellerPartnerNo.Trim().ToUpper())
                            {

                                //If only 1 record is present, all versions are blocked.

                                if (blockValues.Length == 1)
                                {
                                    blocked = true;
                                    Program.ShowMessage(string.Format("This installation (Serial: '{0}') has been blocked from recieving updates.\nPlease contact your Account Manager.", serial), MessageBoxIcon.Warning);
                                    return;
                                }
                                else if (blockValues.Length > 1)
                                {
                                    //If more than 1 record is present, the version mentioned in the 2nd column is locked by the vendor.
                                    blocked = true;
                                    // A versioned block does not return; reading continues so
                                    // every blocked version for this serial is collected.
                                    _vendorLockedVersion.Add(blockValues[1].ToUpper());
                                }

                            }
                        }
                    }
                }

                // Trace with serial A and white list {"12.8": [A], "12.9": [B]}: 12.8 is removed
                // from the lock set and 12.9 is added, so blocked ends true. _vendorLockedVersion
                // is not cleared in this method, so earlier entries take part in this decision.
                foreach (KeyValuePair<string, List<string>> v in whiteList)
                {
                    if (!v.Value.Contains(serial.ToUpper()))
                    {
                        blocked = true;
                        _vendorLockedVersion.Add(v.Key);
                    }
                    else
                    {
                        _vendorLockedVersion.Remove(v.Key);
                    }

                    // Checked after each entry. If the white list removes every locked version,
                    // including ones added from the block list, blocked goes back to false. For
                    // example, block-list line "A|12.8" with white-list line "A|12.8" ends
                    // unblocked.
                    if (_vendorLockedVersion.Count() == 0)
                    {
                        blocked = false;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.LogToFile(ex.Message);
            }

        }

        private void TordarixUpdater_Load(object sender, EventArgs e)
        {
            try
            {
                // Takes the lock that the closing handler releases. If it fails, the exception is
                // shown and the process exits before the form appears.
                _DAL.LockUnlockTORDARIX(true);
                lblSharedModeActive.Text = @"Folder sharing is found enabled for access from TORDARIX Workstations. AutoUpdate will encounter errors while updating files if files are open from workstations through the folder share." + Environment.NewLine
                    + @"Before updating, please stop folder sharing by clicking the 'Stop Folder Sharing' link below. Once AutoUpdate is complete, folder sharing will be resumed for you automatically.";
            }
            catch (Exception ex)
            {
                Program.ShowException(ex);
                Environment.Exit(0);
            }

            this.StartPosition = FormStartPosition.CenterScreen;

            this.Size = new Size(900, 600);

        }

        private void btnCustomPatchBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog customPatchOpenFileDialog = new OpenFileDialog();
                if (customPatchOpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    txtCustomPatch.Text = customPatchOpenFileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Problem opening the file. Reason:" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Runs the .sql file named in the text box through RunSQLScript, writing output to the
        /// folder in txtScriptRunOutputPath. RunSQLScript throws when the run status is not 1,
        /// which lands in the catch and shows an error instead of the success message.
        /// </summary>
        private void btnApplyCustomPatch_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.LogSeparator();
                Logger.LogToFile("btnApplyCustomPatch_Click");
                Logger.LogSeparator();

                if (!string.IsNullOrEmpty(txtCustomPatch.Text))
                {
                    // Only the exact endings ".sql" and ".SQL" pass; a file ending in ".Sql" is
                    // rejected.
                    if (!txtCustomPatch.Text.EndsWith(".sql") && !txtCustomPatch.Text.EndsWith(".SQL"))
                    {
                        Program.ShowMessage("Please select .sql file.", MessageBoxIcon.Error);
                        return;
                    }

                    //-- This is for database patch
                    RunSQLScript(txtCustomPatch.Text, txtScriptRunOutputPath.Text);
                    Logger.LogToFile("Custom patch successfully executed.");
                    Program.ShowMessage("Custom patch successfully executed.", MessageBoxIcon.Information);
                }
                else
                {
                    Program.ShowMessage("Please select a custom patch.", MessageBoxIcon.Error);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                Program.ShowException("Error occured while applying the custom patch.", ex);
            }
        }

        /// <summary>
        /// Sets Selected to 1 or 0 on every service row. The start and stop handlers act only on
        /// rows where Selected = 1.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (ServicesRow dr in _services)
                {
                    dr.Selected = chkSelectAll.Checked ? 1 : 0;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Starts each selected service that is installed. The row shows Running only when
        /// StartService reports success, and selected rows that are not installed are skipped
        /// without a message.
        /// </summary>
        private void btnStartService_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.IndentLevel++;
                Logger.LogSeparator();
                Logger.LogToFile("btnStartService_Click");
                Logger.LogSeparator();

                if (_services.Select("Selected = 1").Length == 0)
                {
                    Program.ShowMessage("Please select a service first.", MessageBoxIcon.Error);
                    return;
                }

                foreach (ServicesRow r in _services.Select("Selected = 1"))
                {
                    if (Program.IsServiceInstalled(r.ServiceName))
                    {
                        Logger.LogToFile("Starting service: " + r.ServiceName);
                        if (StartService(r.ServiceName))
                        {
                            r.Status = "Running";
                        }

                    }
                    // Processes pending UI messages between services so the grid repaints and the
                    // form stays responsive during a long run.
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            finally
            {
                Logger.IndentLevel--;
            }
        }

        /// <summary>
        /// Mirror of the start handler. A row is marked Stopped only when StopService succeeds.
        /// </summary>
        private void btnStopService_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.IndentLevel++;
                Logger.LogSeparator();
                Logger.LogToFile("btnStopService_Click");
                Logger.LogSeparator();

                if (_services.Select("Selected = 1").Length == 0)
                {
                    Program.ShowMessage("Please select a service first.", MessageBoxIcon.Error);
                    return;
                }

                foreach (ServicesRow r in _services.Select("Selected = 1"))
                {
                    if (Program.IsServiceInstalled(r.ServiceName))
                    {
                        Logger.LogToFile("Stopping service: " + r.ServiceName);
                        if (StopService(r.ServiceName))
                        {
                            r.Status = "Stopped";
                        }
                    }

                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            finally
            {
                Logger.IndentLevel--;
            }

        }

        /// <summary>
        /// Reads the service's ImagePath from HKLM on this machine. If the service key is missing,
        /// OpenSubKey returns null, the next line throws, and the catch logs it and returns an
        /// empty string.
        /// </summary>
        private string GetImagePath(string serviceName)
        {
            string path = string.Empty;
            string keyPath = @"SYSTEM\CurrentControlSet\Services\" + serviceName;
            try
            {

                RegistryKey serviceKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, Environment.MachineName).OpenSubKey(keyPath);
                path = serviceKey.GetValue("ImagePath").ToString();
                serviceKey.Close();
            }
            catch (Exception ex)
            {
                Logger.LogToFile(serviceName + " not found in System Registry. Reason: " + ex.Message);
                path = string.Empty;
            }

            return path;
        }

        private void dgvUpdates_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Commits the pending checkbox edit and ends the row's edit, so that the Selected value
            // read below, and the rows that DataTable.Select finds, reflect the click.
            dgvUpdates.CommitEdit(DataGridViewDataErrorContexts.Commit);
            bsUpdates.EndEdit();

            // Column 0 is the Selected checkbox. Checking a row calls MarkUpdatesUpto with that
            // row's version, and unchecking calls UnmarkUpdatesUpto.
            if (e.ColumnIndex == 0) // Selected checkbox clicked.
            {
                var dataRow = (UpdateListRow)((DataRowView)bsUpdates.Current).Row;
                bool select = Convert.ToBoolean(dataRow.Selected);
                string currentVersion = Convert.ToString(dataRow.Version);
                if (select)
                {
                    MarkUpdatesUpto(currentVersion);
                }
                else
                {
                    UnmarkUpdatesUpto(currentVersion);
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Looks in the mirror's HoUpdates\Migration folder for a patch whose name starts with the
        /// current database version (e.g. 012007000_012008000.SQL). A mirror whose listing fails
        /// counts as having none.
        /// </summary>
        private bool CheckForMigrationPatch(out string migrationPatchFileName)
        {
            migrationPatchFileName = string.Empty;
            try
            {
                // The first match in listing order wins. An underscore is required after the
                // version, so "012007000" matches "012007000_012008000.SQL" but not
                // "0120070001_012008000.SQL".
                foreach (string fileName in _downloader.GetFileList(@"HoUpdates\Migration"))
                {
                    if (fileName.StartsWith(GetPaddedVersion(_dataVersion) + "_"))
                    {
                        migrationPatchFileName = fileName;
                        return true;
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
        /// Removes the share on the application's parent folder after the user confirms, and sets
        /// _isFolderShareRemoved so the share is recreated on close. If the folder is not shared,
        /// nothing changes.
        /// </summary>
        private void btnRemoveShare_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.LogSeparator();
                Logger.LogToFile("btnRemoveShare_Click");
                Logger.LogSeparator();


                string sharedPath;
                //It should be the TORDARIX folder share which contains all the application folders.
                sharedPath = Directory.GetParent(AppContext.ApplicationPath).FullName;

                if (Utility.IsFolderShared(sharedPath, out string shareName))
                {
                    if (Program.ShowMessage("Removing the share may cause data loss. Sharing will again be established once update is done.\n" +
                        "All other applications running from shared location may not function properly. Do you want to proceed? ", MessageBoxIcon.Warning, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {


                        Utility.DeleteShare(shareName, sharedPath);
                        // These three controls follow the flag: the remove link turns off, and the
                        // label changes from active to non-active.
                        _isFolderShareRemoved = true;

                        lnkRemoveFolderShare.Enabled = !_isFolderShareRemoved;
                        lblSharedModeActive.Visible = !_isFolderShareRemoved;
                        lblSharedModeNonActive.Visible = _isFolderShareRemoved;
                    }
                    else
                    {
                        // Declining leaves the share in place, so nothing is restored on close.
                        _isFolderShareRemoved = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Program.ShowMessage("Error occured: " + ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Recreates the share from _shareName and _sharedPath, which RefreshServicesAndProcesses
        /// last recorded, and clears _isFolderShareRemoved so closing does not try again.
        /// </summary>
        private void btnCreateShare_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.LogSeparator();
                Logger.LogToFile("btnCreateShare_Click");
                Logger.LogSeparator();

                Utility.CreateShare(_shareName, _sharedPath);
                _isFolderShareRemoved = false;

                lnkRemoveFolderShare.Enabled = true;
                lnkCreateFolderShare.Enabled = false;
                lblSharedModeActive.Visible = true;
                lblSharedModeNonActive.Visible = false;
            }
            catch (Exception ex)
            {
                Program.ShowMessage("Error occured: " + ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Kills the process behind every row in _runningProcesses and then empties the list. If
        /// one process cannot be found or killed, the loop stops at that row, Clear is skipped, and
        /// the error is shown.
        /// </summary>
        private void btnKillProcesses_Click(object sender, EventArgs e)
        {
            try
            {
                Logger.LogSeparator();
                Logger.LogToFile("btnKillProcesses_Click");
                Logger.LogSeparator();

                foreach (RunningProcessesRow r in _runningProcesses)
                {
                    System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(r.ProcessId);
                    p.Kill();
                }

                _runningProcesses.Clear();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Program.ShowException(ex);
            }
        }

        private void btnRefreshAll_Click(object sender, EventArgs e)
        {
            Logger.LogSeparator();
            Logger.LogToFile("btnRefreshAll_Click");
            Logger.LogSeparator();

            RefreshServicesAndProcesses();
        }

        /// <summary>
        /// Reloads services and running processes, then updates the share links and labels. When
        /// the share has not been removed by this form, _sharedPath and _shareName are refreshed
        /// from the live share. After a removal, the recorded _shareName is kept so closing can
        /// recreate the share under that name.
        /// </summary>
        private void RefreshServicesAndProcesses()
        {
            try
            {
                Logger.IndentLevel++;
                Logger.LogToFile("RefreshServicesAndProcesses started...");
                bool sharedCorrectly = true;

                Logger.LogToFile("Getting services...");
                GetServices();  // Update status Auto, Manual, Disabled

                Logger.LogToFile("Getting running processes...");
                GetRunningProcesses();

                
                Logger.LogToFile("Checking folder share...");
                if (!_isFolderShareRemoved)
                {
                    // The shared folder is taken to be the parent of the application folder, the
                    // same folder btnRemoveShare_Click checks.
                    _sharedPath = Directory.GetParent(AppContext.ApplicationPath).FullName;

                    if (Utility.IsFolderShared(_sharedPath, out _shareName))
                    {
                        lnkRemoveFolderShare.Enabled = true;
                        lnkCreateFolderShare.Enabled = false;
                        lblSharedModeActive.Visible = true;
                        lblSharedModeNonActive.Visible = false;
                        lblSharedModeNonActive.SendToBack();
                        lblSharePath.BringToFront();
                        lblSharePath.Text = "Shared Location: " + _sharedPath;

                    }
                    else
                    {
                        lnkRemoveFolderShare.Enabled = false;
                        // With no share found and no removal by this form, both links are
                        // disabled, so the share is neither removed nor created from here.
                        lnkCreateFolderShare.Enabled = false;
                        lblSharedModeNonActive.Visible = true;
                        lblSharedModeNonActive.BringToFront();
                        lblSharePath.SendToBack();
                        lblSharedModeActive.Visible = false;
                        lblSharePath.Visible = false;
                    }
                }
                else
                {
                    string shareName = "";
                    _sharedPath = Directory.GetParent(AppContext.ApplicationPath).FullName;
                    // After this form removed the share, the create link is enabled while the
                    // folder is still unshared, and the remove link is enabled once it is shared
                    // again.
                    sharedCorrectly = Utility.IsFolderShared(_sharedPath, out shareName);
                    lnkRemoveFolderShare.Enabled = sharedCorrectly;

                    lnkCreateFolderShare.Enabled = !sharedCorrectly;
                    lblSharedModeActive.Visible = sharedCorrectly;
                    lblSharedModeNonActive.Visible = !sharedCorrectly;
                    lblSharePath.Visible = sharedCorrectly;
                    if (lblSharePath.Visible)
                    {
                        lblSharePath.BringToFront();
                        lblSharedModeNonActive.SendToBack();
                    }
                    if (sharedCorrectly)
                    {
                        lblSharePath.Text = "Shared path: " + _sharedPath;
                    }
                }

                // If the box was checked, unchecking it fires chkSelectAll_CheckedChanged, which
                // sets Selected to 0 on every service row.
                chkSelectAll.Checked = false;
                Logger.LogToFile("RefreshServicesAndProcesses completed.");
            }
            finally
            {
                Logger.IndentLevel--;
            }
        }
    }
}
