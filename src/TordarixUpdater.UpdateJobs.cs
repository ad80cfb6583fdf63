/*
 * Finds and applies database, software and dependency-file updates for the installation, showing
 * progress and results on the updater form. Two check methods download update lists into shared
 * tables (_availableDBUpdates and _availableThirdPartyUpdates), which feed grids through binding
 * sources. Three apply methods then work from those tables or from the current data version. All
 * but the dependency-list check first pass CanApplicationBeUpdated, and every job sets
 * _currentDownloadCaller before handing remote and local paths to _downloader. The apply methods
 * wait until GetConnectedUsersAndApplications returns no rows and raise _updateInProgress while
 * they change files or the database.
 */
using DevExpress.XtraEditors;
using HOAutoUpdate2_PG.DBManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.Eventing;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Linq;

namespace HOAutoUpdate2_PG
{
    public partial class TordarixUpdater : XtraForm
    {
        /// <summary>
        /// Builds the list of database updates that can be applied. It first runs an optional
        /// migration patch for the current data version, after asking the user. It then downloads
        /// the update lists and fills _availableDBUpdates with the rows that apply to the padded
        /// data version. It ends early, with only log output, when the feasibility check fails or
        /// the migration prompt is declined. It also ends early when no updates apply. A migration
        /// download error is shown and ends the method, while a migration run error is rethrown as
        /// a new exception that names the patch file.
        /// </summary>
        private void CheckForDatabaseUpdates()
        {
            try
            {
                // Raised inside the try so the matching decrement in finally runs on every return
                // path, including the early returns below.
                Logger.IndentLevel++;
                Logger.LogToFile("Checking for database updates...");
                // Emptied up front so a failed or aborted check leaves no rows from an earlier run
                // behind.
                _availableDBUpdates.Clear();

                pnlSystemBusy.Visible = true;
                Logger.LogToFile("CheckForDatabaseUpdates: CALLING Application Update Feasibility Check..." + _licenseCheckDone.ToString());
                // Declining here returns with no message from this method, leaving the table
                // empty.
                if (!CanApplicationBeUpdated(_licenseCheckDone))
                {
                    return;
                }

                Logger.LogToFile("Searching for migration patch (if any) for current database version...");

                string migrationPatchFilename = string.Empty;
                // On true, migrationPatchFilename holds the name of the patch to download; on
                // false it is not read below.
                bool hasMigrationPatch = CheckForMigrationPatch(out migrationPatchFilename);

                Logger.LogToFile("Migration patch checking complete.");

                string remoteLstFile;
                string localLstFile;

                if (hasMigrationPatch)
                {
                    Logger.LogToFile("Migration patch found. Determining the target version from patch filename...");

                    // The target version is the text between the first underscore and the first
                    // dot after it. For a name shaped like A_B.SQL, parts[1] is "B.SQL" and Remove
                    // cuts at the dot, leaving "B". The name must contain an underscore and a dot
                    // in that part.
                    string[] parts = migrationPatchFilename.Split('_');
                    string migrationVersion = parts[1].Remove(parts[1].IndexOf("."));

                    Logger.LogToFile(string.Format("Target version is '{0}'.", migrationVersion));

                    // Answering No ends the check without downloading the patch or reading the
                    // update list.
                    if (Program.ShowMessage(string.Format("Your database needs to be migrated to run with this software version ({0})." + Environment.NewLine +
                                                          "A migration script has been found for the current database version ({1})." + Environment.NewLine +
                                                          "Running the migration script would upgrade your database to ({2}), after which you can view and apply further applicable updates, if any." + Environment.NewLine +
                                                          "Would you to like to run the migration script now?", GetUnpaddedVersion(_swVersion), _dataVersion, GetUnpaddedVersion(migrationVersion)),
                                            MessageBoxIcon.Warning, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }

                    try
                    {
                        // Migration patches come from a fixed Migration subfolder on the update
                        // source and are stored with downloaded DB updates under the same
                        // filename.
                        remoteLstFile = @"HoUpdates\Migration\" + migrationPatchFilename;
                        localLstFile = System.IO.Path.Combine(AppContext.DownloadedDBUpdatesPath, migrationPatchFilename);
                        Logger.LogToFile(string.Format("Downloading migration patch update for version {0}...", _dataVersion));
                        _currentDownloadCaller = DownloadCaller.DatabaseUpdate;
                        _downloader.Download(remoteLstFile, localLstFile);
                        Logger.LogToFile(string.Format("Download successful."));
                        // Lets the form repaint and process pending messages between the download
                        // and the script run.
                        Application.DoEvents();
                        Logger.LogToFile(string.Format("Migration patch for version {0} downloaded.", _dataVersion));
                    }
                    catch (Exception ex)
                    {
                        Logger.LogToFile(ex.Message);
                        Logger.LogError(ex);
                        Program.ShowMessage(ex.Message, MessageBoxIcon.Stop);
                        return;
                    }

                    try
                    {
                        Logger.LogToFile(string.Format("Executing migration patch of version '{0}'", migrationVersion));
                        // The script runs against the database through RunSQL, keyed by the target
                        // version taken from the filename.
                        RunSQL(migrationVersion, localLstFile);
                        Logger.LogToFile(string.Format("Migration patch for version '{0}' completed successfully.", migrationVersion));
                    }
                    catch (Exception)
                    {
                        Logger.LogToFile("Migration patch completed with ERRORS.");
                        // The original exception is replaced, so the message only points the user
                        // to the log file for the cause.
                        throw new Exception(
                            string.Format("Errors were encountered while running migration patch '{0}'. Please see the log file for detail.",
                                migrationPatchFilename));
                    }

                    Program.ShowMessage(string.Format("Database is updated to version {0}.", GetUnpaddedVersion(migrationVersion)), MessageBoxIcon.Information);

                    ShowStatus(string.Format("Searching for required database updates..."));
                }
                else
                {
                    Logger.LogToFile("Migration patch was not found.");
                }

                Logger.LogToFile("Refreshing version information...");
                // Re-read after a migration so _dataVersion reflects the upgraded database before
                // the update list is filtered against it.
                RefreshVersions(false);
                Logger.LogToFile("Version information refreshed.");

                Logger.LogToFile(string.Format("Downloading update list..."));
                ShowStatus(string.Format("Downloading update list..."));

                
                // Two lists are fetched into the temp folder: the main update list, and a second
                // list stored in the form-level fields remoteLstFilePOS and localLstFilePOS. Only
                // the main list is read by this method.
                remoteLstFile = (@"HOUpdates\Tordarix.lst");
                remoteLstFilePOS = @"Updates" + "\\" + string.Format("Updates_{0}.lst", "100");
                localLstFilePOS = System.IO.Path.Combine(AppContext.ApplicationTempPath, "POSUpdates.lst");
                localLstFile = System.IO.Path.Combine(AppContext.ApplicationTempPath, "Tordarix.lst");

                // Both downloads below run under the SoftwareList caller, since the value is set
                // once before the pair.
                _currentDownloadCaller = DownloadCaller.SoftwareList;
                _downloader.Download(remoteLstFile, localLstFile);
                _downloader.Download(remoteLstFilePOS, localLstFilePOS);

                Logger.LogToFile(string.Format("Update list downloaded successfully."));
                ShowStatus(string.Format("Update list downloaded successfully."));

                Logger.LogToFile(string.Format("Processing update list..."));
                ShowStatus(string.Format("Processing update list..."));


                List<AutoUpdateCollection.UpdateListRow> nonEditableRows = null;
                // Rows are filtered by the zero-padded data version, so version strings compare at
                // a fixed width. The non-editable rows returned through the out parameter are not
                // used here.
                _availableDBUpdates = GetUpdatesTable(localLstFile, GetPaddedVersion(_dataVersion), out nonEditableRows);

                Logger.LogToFile(string.Format("Update list processed."));
                ShowStatus(string.Format("Update list processed."));

                // Moves the selection column to the front so it shows as the first grid column.
                _availableDBUpdates.SelectedColumn.SetOrdinal(0);
                // An empty result shows an information message and returns before the grid is
                // rebound.
                if (_availableDBUpdates.Rows.Count == 0)
                {
                    Program.ShowMessage("No database updates were found for this installation.", MessageBoxIcon.Information, MessageBoxButtons.OK);
                    ShowStatus(string.Format("No database updates found"));
                    return;
                }

                Logger.LogToFile(string.Format("Loading data in grid..."));
                ShowStatus(string.Format("Loading data in grid..."));

                // Binding the table to bsUpdates is what fills the updates grid;
                // DownloadAndApplyDBUpdates later finds rows through this same binding source by
                // Version.
                bsUpdates.DataSource = _availableDBUpdates;

                Logger.LogToFile(string.Format("Data loaded in grid."));
                ShowStatus(string.Format("Data loaded in grid."));

                lblApplicableUpdateCount.Text = _availableDBUpdates.Rows.Count.ToString();
                // A fresh list starts with nothing chosen for applying.
                _selectedUpdateCount = 0;
            }
            finally
            {
                // Pairs with the increment at the top of the try.
                Logger.IndentLevel--;
            }
        }

        /// <summary>
        /// Downloads the dependency file list and fills _availableThirdPartyUpdates with the
        /// entries that need copying. When allFiles is false, an entry is listed only when its file
        /// is missing under the install path or older than the time on the list. When allFiles is
        /// true, every entry is listed. Each list line is name,created,modified,size, with both
        /// timestamps in yyyyMMddHHmmss form and the size in bytes.
        /// </summary>
        private void CheckForDependencyFiles(bool allFiles = false)
        {
            Logger.LogToFile(string.Format("Downloading dependency assembly list..."));
            ShowStatus(string.Format("Downloading dependency assembly list..."));

            string remoteLstFile = (@"HOUpdates\ThirdPartyAssemblies.lst");
            string localLstFile = System.IO.Path.Combine(AppContext.ApplicationTempPath, "ThirdPartyAssemblies.lst");
            _currentDownloadCaller = DownloadCaller.ThirdPartyList;
            // The download result is only checked through the file's presence below, so a missing
            // local file after this call stops the method with an exception.
            _downloader.Download(remoteLstFile, localLstFile);

            Logger.LogToFile(string.Format("Dependency assembly list downloaded successfully."));
            ShowStatus(string.Format("Dependency assembly list downloaded successfully."));

            if (!File.Exists(localLstFile))
            {
                throw new Exception(string.Format("Dependency update list was not sucessfuly downloaded."));
            }

            // Resets both progress bars before the list is processed, so a following dependency
            // apply starts from empty bars.
            ResetDownloadProgressBar(100, string.Format("Download progress..."));
            ResetApplyProgressBar(0, "Apply progress...");

            // Cleared before parsing so the table holds only the result of this run.
            _availableThirdPartyUpdates.Clear();

            Logger.LogToFile(string.Format("Processing dependency assembly list..."));
            ShowStatus(string.Format("Processing dependency assembly list..."));

            try
            {
                Logger.IndentLevel++;
                Logger.LogToFile(string.Format("Starting to read dependency list from {0}...", localLstFile));

                string line = null;

                // Read the file and parse each line
                string name;
                DateTime createdOn;
                DateTime lastModifiedOn;
                string localPath;
                string sizeDisplay;
                long size;

                using (System.IO.StreamReader reader = new System.IO.StreamReader(localLstFile))
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            // Blank lines are skipped. Any other line must have at least four
                            // comma-separated fields, or indexing and parsing throw and end the
                            // method.
                            string[] parts = line.Split(',');
                            name = parts[0];
                            // Invariant culture and an exact pattern keep parsing independent of
                            // the machine's regional settings; for example 20200131143005 reads as
                            // 31 Jan 2020 14:30:05.
                            createdOn = DateTime.ParseExact(parts[1], "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                            lastModifiedOn = DateTime.ParseExact(parts[2], "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                            localPath = System.IO.Path.Combine(AppContext.InstallPath, name);

                            // Integer division truncates, so 1500 bytes shows as 1 KB and 800
                            // bytes as 0 KB.
                            size = (long.Parse(parts[3]) / 1024);
                            sizeDisplay = size.ToString() + " KB";


                            // When not forced, each entry goes through the presence and age test
                            // below.
                            if (!allFiles)
                            {
                                if (!System.IO.File.Exists(localPath))
                                {
                                    _availableThirdPartyUpdates.AddThirdPartyFileListRow(name, createdOn.ToLocalTime(), lastModifiedOn.ToLocalTime(), size, "", sizeDisplay);
                                }
                                else
                                {
                                    // The local file's UTC write time is converted to India
                                    // Standard Time, so it is compared with the list time as a
                                    // clock value in that zone, as the log lines note. For
                                    // example, a UTC write time of 10:00 becomes 15:30 before
                                    // comparison.
                                    var finalLastModTime = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(System.IO.File.GetLastWriteTimeUtc(localPath), TimeZoneInfo.Utc.Id, "India Standard Time");
                                    Logger.LogToFile("Checking file for update: " + name);
                                    Logger.LogToFile("List entry time in IST: " + lastModifiedOn.ToString("dd-MMM-yyyy hh:mm:ss tt"));
                                    Logger.LogToFile("Local file time in IST: " + finalLastModTime.ToString("dd-MMM-yyyy hh:mm:ss tt"));
                                    // Equal or newer local files are skipped, so only strictly
                                    // older copies are queued.
                                    if (finalLastModTime < lastModifiedOn)
                                    {
                                        _availableThirdPartyUpdates.AddThirdPartyFileListRow(name, createdOn.ToLocalTime(), lastModifiedOn.ToLocalTime(), size, "", sizeDisplay);
                                    }
                                }
                            }
                            else
                            {
                                // Forced mode queues every list entry whether or not a local copy
                                // exists.
                                _availableThirdPartyUpdates.AddThirdPartyFileListRow(name, createdOn.ToLocalTime(), lastModifiedOn.ToLocalTime(), size, "", sizeDisplay);
                            }

                        }

                    }
                }

                Logger.LogToFile(string.Format("Dependency assembly list processed."));
                ShowStatus(string.Format("Dependency assembly list processed."));
            }
            finally
            {
                Logger.IndentLevel--;
            }
            // The count label and the grid binding are updated only after parsing finishes without
            // an exception.
            lblApplicableTPUpdateCount.Text = _availableThirdPartyUpdates.Rows.Count.ToString();
            bsThirdPartyFileList.DataSource = _availableThirdPartyUpdates;
        }

        /// <summary>
        /// Downloads and runs the SQL script for each selected update row, in the order given. It
        /// then resyncs audit tables when auditing is active, refreshes versions and records the
        /// new database version in the update history. Before any work it requires a downloader, a
        /// passing feasibility check, an accessible SQL command-line tool and no other connected
        /// users or applications. updateWasStarted is set to false only when the tool check fails
        /// or the user cancels the wait for connections. A failure while applying marks the current
        /// row Failed, opens the script output and log in Notepad, and rethrows. Rows that reached
        /// Applied are deleted from the table on the way out.
        /// </summary>
        private void DownloadAndApplyDBUpdates(AutoUpdateCollection.UpdateListRow[] selectedRows, out bool updateWasStarted)
        {
            // Set before the precondition checks; only the finally of the main try below clears it
            // again.
            _updateInProgress = true;
            updateWasStarted = true;
            if (_downloader == null)
            {
                throw new Exception("No download option selected.");
            }

            Logger.LogToFile("DownloadAndApplyDBUpdates: CALLING Application Update Feasibility Check..." + _licenseCheckDone.ToString().ToUpper());
            if (!CanApplicationBeUpdated(_licenseCheckDone))
            {
                throw new Exception("Software update is not possible at this point.");
            }

            // Without the command-line tool no script can run, so the method stops before any
            // download and reports that the update was not started.
            if (!IsDBCommandlineToolAccessible())
            {
                Program.ShowMessage("SQLPlus utility is not accessible. Please make sure that the path to SQLPlus utility is set in environment variable (PATH).", MessageBoxIcon.Warning);
                updateWasStarted = false;
                throw new Exception("HOUpdater failed to proceed.");
            }
            DataTable connectedUsersAndApps;
            string updateFilename = "";
            AutoUpdateCollection.UpdateListRow currentRow = null;
            DialogResult retry = DialogResult.None;
            // Repeats while other sessions are connected, showing them in a dialog each time. The
            // loop breaks as soon as the connection query returns no rows. It also ends when the
            // dialog returns Abort or Cancel. Any other dialog result checks the connections
            // again.
            do
            {
                Logger.LogToFile(string.Format("Checking if any user or other applications are using the database (except AutoUpdate)..."));
                connectedUsersAndApps = GetConnectedUsersAndApplications();
                Logger.LogToFile(string.Format("Total connected users and applications: {0}.", connectedUsersAndApps.Rows.Count));
                if (!(connectedUsersAndApps.Rows.Count > 0))
                {
                    break;
                }

                Logger.LogToFile(string.Format("Users and applications are found connected. Cannot proceed."));
                DisplayConnectedUser frmcon = new DisplayConnectedUser(connectedUsersAndApps);
                retry = frmcon.ShowDialog();
         
            } while (retry != DialogResult.Abort && retry != DialogResult.Cancel);

            // Only an Abort or Cancel from the dialog reaches this throw. When the loop broke with
            // no connections, retry is None or the last non-cancel result, so the update proceeds.
            if (!(retry != DialogResult.Abort && retry != DialogResult.Cancel))
            {
                updateWasStarted = false;
                Logger.LogToFile("User/Application is connected to TORDARIX Database. User has chosen to cancel HO Update.");
                throw new Exception("HO updation cancelled");
            }

            Logger.LogToFile(string.Format("Start downloading and applying patches from web..."));
            Logger.LogToFile(string.Format("Database updates will be downloaded at {0}", AppContext.DownloadedDBUpdatesPath));
            try
            {
                Logger.IndentLevel++;
                Logger.LogToFile(string.Format("Getting current WebCP value..."));

                // Keeps the WebCP value as it was before any script runs.
                _oldWebCP = _webCP;
                pnlSystemBusy.Visible = true;

                foreach (AutoUpdateCollection.UpdateListRow row in selectedRows)
                {
                    currentRow = row;
                    // Find returns -1 when the version is not in the bound list; in that case the
                    // grid row is not highlighted here.
                    int rowIndex = bsUpdates.Find("Version", row.Version);
                    if (rowIndex >= 0)
                    {
                        this.dgvUpdates.Rows[rowIndex].Selected = true;
                        Application.DoEvents();
                    }

                    // Each update's script is named from its version, for example version
                    // 012018001 gives 012018001.SQL, fetched from the remote DB update folder into
                    // the local one.
                    updateFilename = row.Version + ".SQL";

                    string downloadUpdateFile = System.IO.Path.Combine(AppContext.RemoteDBUpdatesPath, updateFilename);
                    string localUpdateFile = System.IO.Path.Combine(AppContext.DownloadedDBUpdatesPath, updateFilename);

                    Logger.LogToFile(string.Format("Downloading database update for version {0}...", row.VersionDisplay));
                    row.Status = "Downloading...";
                    _currentDownloadCaller = DownloadCaller.DatabaseUpdate;
                    // Download and run happen one row at a time, so a failure on a later row
                    // leaves earlier rows already applied and marked Applied.
                    _downloader.Download(downloadUpdateFile, localUpdateFile, showDownloadProgress: true);
                    Logger.LogToFile(string.Format("Download successful."));
                    row.Status = "Downloaded";
                    Application.DoEvents();

                    Logger.LogToFile(string.Format("Applying database update for version {0}...", row.VersionDisplay));
                    row.Status = "Applying";
                    Logger.LogToFile(string.Format("#Check-12042020 : dgvUpdates row count = {0}, AppliedUpdatesCount = {1}, VerSion = {2}, Local file name = {3}", dgvUpdates.Rows.Count, _appliedUpdatesCount, row.Version, localUpdateFile));
               
                    dgvUpdates.Rows[rowIndex].Selected = true;
               
                    Logger.LogToFile(string.Format("Before running SQL......"));

                    // currentRow still points at this row if RunSQL throws, which lets the outer
                    // catch name the failing version and its script output file.
                    RunSQL(row.Version, localUpdateFile);

                    Logger.LogToFile(string.Format("After running SQL......"));

                    row.Status = "Applied";
                    // The applied count drives the grid scroll position, keeping the most recently
                    // applied row at the top of the view; after the first row is applied the grid
                    // scrolls to index 0.
                    _appliedUpdatesCount++;
                    dgvUpdates.FirstDisplayedScrollingRowIndex = _appliedUpdatesCount - 1;
                    lblAppliedUpdateCount.Text = _appliedUpdatesCount.ToString();

                    Logger.LogToFile(string.Format("Apply successful.", row.Version));

                    Application.DoEvents();
                }


                //Code block to Synchronize the tables used for Auditing Purpose
                try
                {
                    // Reads the version the database reports after the scripts, rather than the
                    // version of the last row applied.
                    var dbVersion = Convert.ToString(_versionManager.GetVersionDetails().Tables[0].Rows[0]["DB_Version"]);
                    Logger.LogToFile("DB Version after execute the patches: " + dbVersion);
                    Logger.LogToFile(string.Format("Starting Audit related synchronization..."));

                    Logger.LogToFile(string.Format("Check if Audit is active for any module"));

                    // Padded versions have a fixed width, so an ordinal string comparison orders
                    // them numerically; the literal is the padded form of 12.17.2 named in the log
                    // line below. Databases below that version skip audit synchronization.
                    if (string.Compare(GetPaddedVersion(dbVersion), "012017002") >= 0)
                    {
                        Logger.LogToFile("DB version is greater than or equal to 12.17.2. New audit related code will be execute..");

                        //First check if the Audit(Old + New) enable in the DB. Execute following statements
                        string strAudit1Table = "SELECT * FROM AUD_ACTIVE_TABLE";
                        DataSet dsResult = _DAL.GetDataSet(strAudit1Table);

                        string strAudit2Table = "SELECT * FROM AUD2_ACTIVE_TABLE";
                        DataSet dsRes = _DAL.GetDataSet(strAudit2Table);

                        string strAuditIfActive = "SELECT * FROM ADMOU WHERE CINNO IS NOT NULL";
                        // Audit counts as active when either audit table has any row or any ADMOU
                        // row has a non-null CINNO; only then is the synchronization procedure
                        // called.
                        DataSet dsAduditActive = _DAL.GetDataSet(strAuditIfActive);

                        //In case any Audit (Old or New) is active, call stored procedure to syncronize the tables used for Auditing Purpose.
                        if (dsResult.Tables[0].Rows.Count > 0 ||
                            dsRes.Tables[0].Rows.Count > 0 ||
                            (dsAduditActive != null && dsAduditActive.Tables[0].Rows.Count > 0))
                        {
                            _DAL.SyncNewAuditTablesWithBaseTables();
                        }
                        else
                        {
                            Logger.LogToFile("Audit is not active. Skipping audit related sync");
                        }

                    }

                }
                catch (Exception ex)
                {
                    // Audit sync failures are logged and shown but not rethrown, so the remaining
                    // steps still run and the applied rows still count as a success.
                    Logger.LogToFile("There was some issue while updating sync related tables");
                    Logger.LogToFile("There was some issue while updating sync related tables. Reason is : " + ex.Message);
                    Program.ShowMessage("There was some issue while updating sync related tables.", MessageBoxIcon.Information);
                    Logger.LogError(ex);
                }

                // Refreshes the version labels so lblCurrentDBVersion holds the version the
                // history record is written from.
                RefreshVersions(false);
                try
                {
                    if (!string.IsNullOrEmpty(this.lblCurrentDBVersion.Text))
                    {
                        // History entries use the padded form of the displayed version; an error
                        // writing the history is only logged.
                        string dbVersion = GetPaddedVersion(this.lblCurrentDBVersion.Text);
                        UpdateSWUpdateHistory(dbVersion);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                }
            }
            catch (Exception ex)
            {
                // A set currentRow means the failure came after at least one row started
                // processing, so there is a script output file to show.
                if (currentRow != null)
                {
                    currentRow.Status = "Failed";
                    string msgTemp = string.Format("Error occured while downloading or applying update {0}. The script output and the update log will now be opened for viewing.", currentRow.VersionDisplay);
                    Logger.LogToFile(msgTemp);
                    Logger.LogError(ex);
                    Program.ShowMessage(msgTemp, MessageBoxIcon.Stop);
                    try
                    {
                        // The script output path is built from the version and a fixed suffix
                        // under the script output folder. Notepad is started through the shell,
                        // and a failure to open it only produces a warning.
                        string scriptOutputFile = System.IO.Path.Combine(AppContext.ScriptRunOutputPath, currentRow.Version + "_ScriptOutput.txt");
                        Process proc = new Process();
                        proc.StartInfo = new ProcessStartInfo()
                        {
                            UseShellExecute = true,
                            FileName = @"Notepad.exe",
                            Arguments = scriptOutputFile
                        };
                        proc.Start();
                    }
                    catch (Exception ex1)
                    {
                        Program.ShowMessage("Error occured while trying to open script output file.\n\n" + ex1.Message, MessageBoxIcon.Warning);
                    }
                    try
                    {
                        Process proc = new Process();
                        proc.StartInfo = new ProcessStartInfo()
                        {
                            UseShellExecute = true,
                            FileName = @"Notepad.exe",
                            Arguments = Logger.LogFilePath
                        };
                        proc.Start();
                    }
                    catch (Exception ex2)
                    {
                        Program.ShowMessage("Error occured while trying to open log file.\n\n" + ex2.Message, MessageBoxIcon.Warning);
                    }
                    // Rethrows the original exception so the caller sees the failure after both
                    // files are opened.
                    throw;
                }
                else
                {
                    // With no row started, only the update log is opened before rethrowing.
                    string msgTemp = string.Format("Error occured while attempting to apply database updates. The update log will now be opened for viewing.");
                    Logger.LogToFile(msgTemp);
                    Logger.LogError(ex);
                    Program.ShowMessage(msgTemp, MessageBoxIcon.Stop);
                    try
                    {
                        Process proc = new Process();
                        proc.StartInfo = new ProcessStartInfo()
                        {
                            UseShellExecute = true,
                            FileName = @"Notepad.exe",
                            Arguments = Logger.LogFilePath
                        };
                        proc.Start();
                    }
                    catch (Exception ex2)
                    {
                        Program.ShowMessage("Error occured while trying to open log file.\n\n" + ex2.Message, MessageBoxIcon.Warning);
                    }
                    throw;
                }
            }
            finally
            {
                // The indent decrement here pairs with the increment at the start of the try.
                _updateInProgress = false;
                Logger.IndentLevel--;
                // Removing applied rows leaves only pending or failed updates in the table, so a
                // retry starts from the first one not applied. The comparison ignores case.
                foreach (AutoUpdateCollection.UpdateListRow row in selectedRows)
                {
                    if (row.Status.ToUpper() == "APPLIED")
                    {
                        row.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the installed application files with the package that matches the database
        /// version. The package is downloaded, the extract folder and the system web report layouts
        /// are cleared, and the package is extracted. The extracted files are copied over the
        /// install path, then the new version is written locally and to the database and obsolete
        /// files are deleted. Each step shows its own error and rethrows. The outer catch then logs
        /// and shows a second message and swallows the exception, so callers get no exception from
        /// this method. A user cancel while waiting for connections is reported through
        /// updateWasStarted being false.
        /// </summary>
        private void DownloadAndApplySoftware(out bool updateWasStarted)
        {
            // Stays true on every path except the user cancelling the wait for connections.
            updateWasStarted = true;

            try
            {
                Logger.LogToFile("DownloadAndApplySoftware: CALLING Application Update Feasibility Check..." + _licenseCheckDone.ToString().ToUpper());

                // A failed feasibility check returns with updateWasStarted still true and nothing
                // changed.
                if (!CanApplicationBeUpdated(_licenseCheckDone))
                {
                    return;
                }

                DataTable connectedUsersAndApps;
                DialogResult retry = DialogResult.None;
                // The same wait-for-disconnect loop as for database updates, but the connection
                // query is told this is a software update.
                do
                {
                    Logger.LogToFile(string.Format("Checking if any user or other applications are using the database (except AutoUpdate)..."));
                    connectedUsersAndApps = GetConnectedUsersAndApplications(forSWUpdate: true);
                    Logger.LogToFile(string.Format("Total connected users and applications: {0}.", connectedUsersAndApps.Rows.Count));
                    if (!(connectedUsersAndApps.Rows.Count > 0))
                    {
                        break;
                    }

                    Logger.LogToFile(string.Format("Users and applications are found connected. Cannot proceed."));
                    DisplayConnectedUser frmcon = new DisplayConnectedUser(connectedUsersAndApps);
                    retry = frmcon.ShowDialog();
                   
                } while (retry != DialogResult.Abort && retry != DialogResult.Cancel);
                if (!(retry != DialogResult.Abort && retry != DialogResult.Cancel))
                {
                    updateWasStarted = false;
                    Logger.LogToFile("User/Application is connected to TORDARIX Database. User has chosen to cancel HO Update.");
                    throw new Exception("HO updation cancelled");
                }

                // This instance is replaced by the one from ZipFile.Read below before any
                // extraction.
                Ionic.Zip.ZipFile zipFile = new Ionic.Zip.ZipFile();
                zipFile.ExtractProgress += new EventHandler<Ionic.Zip.ExtractProgressEventArgs>(zipFile_ExtractProgress);

                #region Find suitable software update package
                // Package names use the padded data version, so the software follows the database
                // version and not the current software version.
                string dataVersion = GetPaddedVersion(_dataVersion);

                string packageFile = string.Empty;

                // Only when the software version equals this literal is the higher of the two
                // padded versions chosen, using a case-insensitive invariant comparison. For any
                // other software version the package is always named from the data version.
                if (_swVersion == "011100000")
                {
                    int res = string.Compare(dataVersion, _swVersion, true, System.Globalization.CultureInfo.InvariantCulture);
                    if (res > 0)
                        packageFile = dataVersion + ".zip";
                    else if (res <= 0)
                        packageFile = _swVersion + ".zip";
                }
                else
                {
                    packageFile = dataVersion + ".zip";
                }
                #endregion

                // The remote and local package paths share one filename, so the downloaded package
                // keeps its server name.
                string downloadUpdateFile = System.IO.Path.Combine(AppContext.RemoteSWUpdatesPath, packageFile);
                string localUpdateFile = System.IO.Path.Combine(AppContext.DownloadedSWUpdatesPath, packageFile);


                downloadUpdateFile = System.IO.Path.Combine(AppContext.RemoteSWUpdatesPath, packageFile);
                localUpdateFile = System.IO.Path.Combine(AppContext.DownloadedSWUpdatesPath, packageFile);

                ResetDownloadProgressBar(100, string.Format("Downloading update package {0}...", packageFile));
                ResetApplyProgressBar(0, "Apply progress...");

                try
                {
                    // The remote size is queried before downloading, inside the same try, so any
                    // error from either call is reported as a package download failure.
                    _downloader.GetFileSize(downloadUpdateFile);
                    _currentDownloadCaller = DownloadCaller.SoftwareUpdate;
                    _downloader.Download(downloadUpdateFile, localUpdateFile, showDownloadProgress: true);

                    SetDownloadProgressBar(100, "Update package downloaded");
                }
                catch (Exception ex)
                {
                    ResetDownloadProgressBar(100, string.Format("Downloading update package {0} failed.", packageFile));
                    Logger.LogError(ex);
                    Program.ShowException(string.Format("Error occured while getting downloading update package for version {0} from update server.", _dataVersion), ex);
                    throw;
                }

                try
                {
                    // Files in each immediate subfolder have their read-only flag cleared before
                    // deletion, so the delete is not refused. The folder tree is then removed
                    // through DeleteFileSystemInfo. A failed attribute change is only logged, but
                    // a failed delete aborts the update.
                    string[] availableDirectories = System.IO.Directory.GetDirectories(AppContext.SWExtractPath);
                    foreach (string d in availableDirectories)
                    {
                        string[] availableFiles = System.IO.Directory.GetFiles(d);
                        foreach (string f in availableFiles)
                        {
                            try
                            {
                                if ((System.IO.File.GetAttributes(f) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                                {
                                    System.IO.File.SetAttributes(f, System.IO.FileAttributes.Normal);
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.LogToFile(string.Format("COULD NOT SET ATTRIBUTE FOR {0}. COPY MIGHT FAIL. PLEASE CONTACT SUPPORT.", f));
                                Logger.LogError(ex);
                            }
                            System.IO.File.Delete(f);
                        }
                    }
                    string extractPath = AppContext.SWExtractPath;
                    System.IO.DirectoryInfo extractDirectory = new System.IO.DirectoryInfo(extractPath);
                    // The extract folder itself is deleted, so extraction below starts from an
                    // empty target.
                    if (System.IO.Directory.Exists(extractDirectory.FullName.ToString()))
                    {
                        DeleteFileSystemInfo(extractDirectory);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    Program.ShowException("Error occured while clearing extract path.", ex);
                    throw;
                }

                try
                {
                    // Extraction progress is reported through zipFile_ExtractProgress against a
                    // bar sized to the number of entries.
                    zipFile = Ionic.Zip.ZipFile.Read(localUpdateFile);
                    zipFile.ExtractProgress += new EventHandler<Ionic.Zip.ExtractProgressEventArgs>(zipFile_ExtractProgress);

                    ResetApplyProgressBar(zipFile.Entries.Count, "Extracting files...");

                    // Existing files are overwritten without prompting.
                    zipFile.ExtractAll(AppContext.SWExtractPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);

                    SetApplyProgressBar(zipFile.Entries.Count, "Files extracted");
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    Program.ShowException("Error occured while extracting update package.", ex);
                    throw;
                }
                finally
                {
                    // The handler is unhooked and the archive disposed even when extraction fails.
                    zipFile.ExtractProgress -= new EventHandler<Ionic.Zip.ExtractProgressEventArgs>(zipFile_ExtractProgress);

                    zipFile.Dispose();
                    zipFile = null;
                }

                // The system web report layout folder is emptied and removed before copying, so
                // layout files dropped from the package do not remain in the install. When the
                // folder does not exist this step is skipped.
                string layoutFilesDir = System.IO.Path.Combine(AppContext.InstallPath, @"Shared\Layouts\WebReports\System");
                if (System.IO.Directory.Exists(layoutFilesDir))
                {
                    try
                    {
                        string[] availableDirectories = System.IO.Directory.GetDirectories(layoutFilesDir);
                        foreach (string d in availableDirectories)
                        {
                            string[] availableFiles = System.IO.Directory.GetFiles(d);
                            foreach (string f in availableFiles)
                            {
                                try
                                {
                                    if ((System.IO.File.GetAttributes(f) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                                    {
                                        System.IO.File.SetAttributes(f, System.IO.FileAttributes.Normal);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogToFile(string.Format("COULD NOT SET ATTRIBUTE FOR {0}. COPY MIGHT FAIL. PLEASE CONTACT SUPPORT.", f));
                                    Logger.LogError(ex);
                                }
                                System.IO.File.Delete(f);
                            }
                        }
                        {
                            //DIRECTORY INFO HAS TO BELOW
                            System.IO.DirectoryInfo layoutDirectory = new System.IO.DirectoryInfo(layoutFilesDir);
                            // Runs after the files in the subfolders are deleted, so
                            // DeleteFileSystemInfo removes what remains of the tree.
                            if (System.IO.Directory.Exists(layoutDirectory.FullName.ToString()))
                            {
                                DeleteFileSystemInfo(layoutDirectory);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex);
                        Logger.LogToFile("Unable to delete content of the folder " + layoutFilesDir + Environment.NewLine + "Reason :" + ex.Message);
                        throw;
                    }
                }


                try
                {
                    // The flag covers only the copy into the install path and the local version
                    // write, and is cleared in finally.
                    _updateInProgress = true;
                    Program.ShowMessage("File copying is about to start. Please ensure the following:\n\n" +
                                       "1. No user is connected to the system.\n" +
                                       "2. TORDARIX application files are not in use by any application.\n",
                                       MessageBoxIcon.Warning);

                    // The local version is written only after the copy returns, so a copy failure
                    // leaves the recorded software version unchanged.
                    CopyFolder(AppContext.SWExtractPath, AppContext.InstallPath, CopyFolderCaller.SoftwareUpdate);
                    // The padded version is stored locally while the label and the database record
                    // below use the unpadded form.
                    _versionManager.WriteSWVersion(dataVersion);

                    lblCurrentSWVersion.Text = GetUnpaddedVersion(dataVersion);
                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    Program.ShowException("Error occured while updating software files.", ex);
                    throw;
                }
                finally
                {
                    _updateInProgress = false;
                }

                try
                {
                    // Runs after the files are in place, so a failure here leaves new files with
                    // the old version in the database.
                    _versionManager.WriteSWVersionToDB(GetUnpaddedVersion(dataVersion));
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    Program.ShowException("Error occured while updating SW version.", ex);
                    throw;
                }

                try
                {
                    // Obsolete-file cleanup runs last, after both version writes.
                    DeleteListOfFiles();
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                    Program.ShowException("Error occured while deleting obsolete files.", ex);
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Final catch: reports the error without rethrowing. A cancel therefore shows both
                // the cancel exception and this message.
                Logger.LogError(ex);
                Program.ShowException("Error occured while updating software version.", ex);
            }
        }

        /// <summary>
        /// Downloads every file listed in _availableThirdPartyUpdates into a loose local folder
        /// that mirrors each file's relative path. It then copies them into the installation,
        /// empties the download folder and deletes obsolete files. It needs CheckForDependencyFiles
        /// to have filled the table first. A cancel while waiting for connections sets
        /// updateWasStarted to false and throws, and download or copy errors are shown and
        /// rethrown.
        /// </summary>
        private void DownloadAndApplyDependency(out bool updateWasStarted)
        {
            string fileName = "";
            string remoteFile = "";
            string localFile = "";
            string localFolder = "";
            string relPath = "";
            string localFileName = "";
            int currentRow = 0;

            // Remains true when the feasibility check fails and the method returns early.
            updateWasStarted = true;

            Logger.LogToFile("DownloadAndApplyDependency: CALLING Application Update Feasibility Check..." + _licenseCheckDone.ToString().ToUpper());
            // Returns before the connection check, leaving the table unchanged.
            if (!CanApplicationBeUpdated(_licenseCheckDone))
            {
                return;
            }

            DataTable connectedUsersAndApps;
            DialogResult retry = DialogResult.None;
            // Waits for other sessions to disconnect, the same as the software update. Abort or
            // Cancel throws after the loop.
            do
            {
                Logger.LogToFile(string.Format("Checking if any user or other applications are using the database (except AutoUpdate)..."));
                connectedUsersAndApps = GetConnectedUsersAndApplications(forSWUpdate: true);

                Logger.LogToFile(string.Format("Total connected users and applications: {0}.", connectedUsersAndApps.Rows.Count));
                if (!(connectedUsersAndApps.Rows.Count > 0))
                {
                    break;
                }

                Logger.LogToFile(string.Format("Users and applications are found connected. Cannot proceed."));
                DisplayConnectedUser frmcon = new DisplayConnectedUser(connectedUsersAndApps);
                retry = frmcon.ShowDialog();
                
            } while (retry != DialogResult.Abort && retry != DialogResult.Cancel);
            if (!(retry != DialogResult.Abort && retry != DialogResult.Cancel))
            {
                updateWasStarted = false;
                Logger.LogToFile("User/Application is connected to TORDARIX Database. User has chosen to cancel HO Update.");
                throw new Exception("HO updation cancelled");
            }


            // Set only after at least one file is processed, so an empty table skips the copy and
            // the table clear.
            bool filesDownloaded = false;
            try
            {
                _updateInProgress = true;
                ResetApplyProgressBar(0, "Apply progress...");

                // Files are processed in table order, and each row's status moves to Downloaded
                // once the file is present locally.
                foreach (var file in _availableThirdPartyUpdates)
                {
                    // Splits the list name at its last backslash into a filename and the folder
                    // part before it. For example Sub\Lib.dll gives Lib.dll and Sub\, and a name
                    // without a backslash gives an empty relative folder.
                    fileName = file.Name.Substring(file.Name.LastIndexOf("\\") + 1);
                    relPath = file.Name.Replace(fileName, "");
                    localFolder = System.IO.Path.Combine(AppContext.DownloadedThirdPartyAssembliesPathLoose, relPath);

                    // The mirror folder is created on demand so the download has a target
                    // directory.
                    if (!System.IO.Directory.Exists(localFolder))
                        System.IO.Directory.CreateDirectory(localFolder);

                    remoteFile = System.IO.Path.Combine(AppContext.RemoteThirdPartyAssembliesPathLoose + @"\" + relPath, fileName);
                    localFile = System.IO.Path.Combine(localFolder, fileName);
                    localFileName = System.IO.Path.GetFileName(localFile);
                    ResetTPDownloadProgressBar(100, string.Format("Downloading file {0}...", localFileName));
                    _currentDownloadCaller = DownloadCaller.ThirdPartyLoose;
                    file.Status = "Downloading...";
                    // A file already in the download folder is reused instead of fetched again.
                    if (!System.IO.File.Exists(localFile))
                    {
                        _downloader.Download(remoteFile, localFile, true);
                    }
                    file.Status = "Downloaded";
                    currentRow++;
                    // Scrolling stops at the last row, since setting the first displayed index
                    // equal to the row count is out of range.
                    if (currentRow != dgvTP.RowCount)
                        dgvTP.FirstDisplayedScrollingRowIndex = currentRow;
                    SetTPDownloadProgressBar(100, "File downloaded");
                    try
                    {
                        // Stamps the list's creation and modification times onto the downloaded
                        // file; errors are ignored so a stamping failure does not stop the update.
                        System.IO.File.SetCreationTime(localFile, file.CreatedOn);
                        System.IO.File.SetLastWriteTime(localFile, file.LastModifiedOn);
                    }
                    catch (Exception)
                    {
                    }
                    // Set per file; the flag stays true once any file has been processed.
                    filesDownloaded = true;
                }
            }
            catch (Exception exx)
            {
                ResetTPDownloadProgressBar(100, string.Format("Downloading file {0} failed.", localFile));
                Logger.LogError(exx);
                Program.ShowException("Error occured while extracting update package.", exx);
                // Cleared here because this try has no finally.
                _updateInProgress = false;
                throw;
            }

            try
            {
                _updateInProgress = true;
                // Copying runs only when at least one file was downloaded; the table is cleared
                // only after CopyThirdPartyAssemblies returns.
                if (filesDownloaded)
                {
                    Program.ShowMessage("Dependency file copying is about to start. Please ensure the following:\n\n" +
                                       "1. No user is connected to the system.\n" +
                                       "2. TORDARIX application files are not in use by any application.\n",
                                       MessageBoxIcon.Warning);

                    CopyThirdPartyAssemblies();
                    // Emptying the table after copying means a later apply finds nothing to do
                    // until the list is checked again.
                    _availableThirdPartyUpdates.Clear();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                Program.ShowException("Error occured while extracting update package.", ex);
                throw;
            }
            finally
            {
                _updateInProgress = false;
            }

            // Every file under the loose download folder, at any depth, is deleted after the copy.
            // Files left from an earlier run are removed too, and the folders themselves remain.
            string[] availableFiles = System.IO.Directory.GetFiles(AppContext.DownloadedThirdPartyAssembliesPathLoose, "*.*", System.IO.SearchOption.AllDirectories);
            foreach (string f in availableFiles)
            {
                System.IO.File.Delete(f);
            }

            try
            {
                // Obsolete-file cleanup runs last, after the download folder is emptied.
                DeleteListOfFiles();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                Program.ShowException("Error occured while deleting obsolete files.", ex);
                throw;
            }

        }
    }



}
