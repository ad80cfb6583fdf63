/*
 * Adds the updater form's handlers for its database, dependency-file, mirror and folder tabs.
 * GetUpdatesTable parses a comma-separated update list into a typed table, and
 * ReadAutoUpdateVersion reads the version file that IsNewAutoUpdateAvailable downloads. The button
 * handlers share the _autoUpdateIsBusy flag so only one operation runs at a time, and each resets
 * it and re-enables the tabs in a finally block. The database apply handler reads the selected
 * rows, may ask for a POS version enforcement, runs prerequisite checks and applies the updates.
 * Its finally block then records the enforcement only if the database reached the chosen CP. The
 * mirror handler swaps the shared _downloader that every download here goes through.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.AccessControl;
using DevExpress.XtraEditors;
using Downloader;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Globalization;

namespace HOAutoUpdate2_PG
{
    public partial class TordarixUpdater : XtraForm
    {
        #region Common
        /// <summary>
        /// Each non-empty line gives version, CP, database-patch flag, file-patch flag, release
        /// date, description, then an optional updater version and an optional web CP. Fields are
        /// split on every comma, so no field can hold a comma, and a missing required field or a
        /// non-numeric flag throws.
        /// </summary>
        private AutoUpdateCollection.UpdateListDataTable GetUpdatesTable(string updateListFile, string baseVersion, out List<AutoUpdateCollection.UpdateListRow> nonEditableRows)
        {
            string line = "";

            string version = "";
            string versionDisplay = "";
            string cp = "";
            string versionDescription = "";
            string webCP = "";
            int isDatabasePatchPresent = 0;
            string isDatabasePatchPresentDisplay = "";
            int isFilePatchPresent = 0;
            string isFilePatchPresentDisplay = "";
            DateTime releaseDate = DateTime.Now;
            decimal autoUpdateVersion = 0;

            string[] fields;

            AutoUpdateCollection.UpdateListDataTable updateTable = new AutoUpdateCollection.UpdateListDataTable() ;
            nonEditableRows = new List<AutoUpdateCollection.UpdateListRow>();

            // Checked before the try block, so a missing list throws without touching the log
            // indent.
            if (!File.Exists(updateListFile))
            {
                throw new Exception(string.Format("{0} is not available.", updateListFile));
            }

            isDatabasePatchPresentDisplay = "";
            isFilePatchPresentDisplay = "";

            try
            {
                // Raised here and lowered in finally, so the log indentation stays balanced on an
                // early return or an exception.
                Logger.IndentLevel++;

                bool isBlocked = false;
                CheckForBlockedInstallation(out isBlocked);

                // A blocked installation with no vendor-locked versions yields an empty table;
                // with locked versions, parsing goes on and the lock limits the rows instead.
                if (isBlocked && _vendorLockedVersion.Count == 0)
                {
                    return updateTable;
                }

                Logger.LogToFile(string.Format("Starting to read update list from {0}...", updateListFile));

                using (var sr = new StreamReader(updateListFile))
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            Logger.LogToFile(string.Format("Read line: {0}", line));
                            fields = line.Split(',');

                            version = fields[0];
                            versionDisplay = GetUnpaddedVersion(fields[0]);
                            cp = fields[1];

                            isDatabasePatchPresent = int.Parse(fields[2]);
                            isDatabasePatchPresentDisplay = (isDatabasePatchPresent == 1 ? "Yes" : "No");


                            isFilePatchPresent = int.Parse(fields[3]);
                            isFilePatchPresentDisplay = (isFilePatchPresent == 1 ? "Yes" : "No");

                            // The date field is positional: characters 0-3 are the year, 4-5 the
                            // month and 6-7 the day, so a shorter field throws on Substring.
                            int year = int.Parse(fields[4].Substring(0, 4));
                            int month = int.Parse(fields[4].Substring(4, 2));
                            int day = int.Parse(fields[4].Substring(6, 2));

                            releaseDate = new DateTime(year, month, day);

                            versionDescription = fields[5];

                            // Lines without a seventh field count as updater version 1; the
                            // invariant culture makes a value written with a dot parse the same
                            // under any regional setting.
                            if (fields.Length < 7)
                                autoUpdateVersion = 1;
                            else
                                autoUpdateVersion = decimal.Parse(fields[6], CultureInfo.InvariantCulture);

                            // The web CP is read only when the line has exactly eight fields; any
                            // other count leaves it empty.
                            webCP = fields.Length == 8 ? fields[7] : "";
                            // Versions are compared as case-insensitive strings, so ordering holds
                            // only when versions share the same padded width. A row also needs an
                            // updater version no higher than this program's AUTO_UPDATE_VERSION.
                            if (string.Compare(version, baseVersion, true, CultureInfo.InvariantCulture) > 0 && autoUpdateVersion <= AUTO_UPDATE_VERSION)
                            {
                                // Only locked versions above the base matter. With base 0500 and
                                // locked {0400, 0700, 0900}, the minimum is 0700, so row 0600 is
                                // kept while 0700 and 0800 are skipped.
                                var vendorLockedVersionsGreaterThanBaseVersion = _vendorLockedVersion.Where(i => string.Compare(i, baseVersion, true, CultureInfo.InvariantCulture) > 0).ToList();
                                if (vendorLockedVersionsGreaterThanBaseVersion.Count > 0)
                                {
                                    string minimumVendorLockedVersion = vendorLockedVersionsGreaterThanBaseVersion.Min();
                                    if (string.Compare(version, minimumVendorLockedVersion, true, CultureInfo.InvariantCulture) >= 0)
                                    {
                                        continue;
                                    }
                                }

                                var newRow = updateTable.NewUpdateListRow();

                                newRow.VersionDisplay = versionDisplay;
                                newRow.Version = version;
                                newRow.CP = cp;
                                newRow.DatabasePatchPresent = isDatabasePatchPresent;
                                newRow.DatabasePatchPresentDisplay = isDatabasePatchPresentDisplay;
                                newRow.FilePatchPresent = isFilePatchPresent;
                                newRow.FilePatchPresentDisplay = isFilePatchPresentDisplay;
                                newRow.ReleaseDate = releaseDate;
                                newRow.Description = versionDescription;
                                newRow.AutoUpdateVersion = autoUpdateVersion.ToString();
                                // The release-notes column always shows the same link text.
                                newRow.ReleaseNotes = "View";
                                newRow.WebCP = webCP;
                                updateTable.AddUpdateListRow(newRow);

                                Logger.LogToFile(string.Format("Update list reading completed."));
                            }
                        }
                    }
                }


            }
            finally
            {
                Logger.IndentLevel--;
            }

            return updateTable;
        }

        /// <summary>
        /// Lists the top-level files in the application folder with their directory, creation time
        /// and last write time, skipping .txt and .log files in any letter case. Subfolders are not
        /// searched.
        /// </summary>
        private AutoUpdateCollection.FileListDataTable GetSoftwareFileList()
        {
            var fileTable = new AutoUpdateCollection.FileListDataTable();

            DateTime creationTime;
            DateTime lastModificationTime;
            string fileDir;
            string fileName;

            var allFiles = Directory.GetFiles(AppContext.ApplicationPath, "*.*", SearchOption.TopDirectoryOnly);

            foreach (var file in allFiles)
            {
                if (Path.GetExtension(file).ToUpper() == ".TXT" || Path.GetExtension(file).ToUpper() == ".LOG")
                {
                    continue;
                }
                creationTime = File.GetCreationTime(file);
                lastModificationTime = File.GetLastWriteTime(file);
                fileDir = Path.GetDirectoryName(file);
                fileName = Path.GetFileName(file);
                fileTable.AddFileListRow(fileName, fileDir, creationTime, lastModificationTime);
            }

            return fileTable;
        }

        /// <summary>
        /// Downloads the remote version file through the current _downloader into the temp folder
        /// and returns true only when its number is strictly greater than AUTO_UPDATE_VERSION.
        /// Download or parse errors propagate to the caller.
        /// </summary>
        private bool IsNewAutoUpdateAvailable()
        {
            try
            {
                Logger.IndentLevel++;

                Logger.LogToFile(string.Format("Downloading AutoUpdate version file..."));
                string versionFileRemotePath = "HOUpdates\\AutoUpdate\\AutoUpdate.version";
                string versionFileLocalPath = Path.Combine(AppContext.ApplicationTempPath, "AutoUpdate.version");
                _downloader.Download(versionFileRemotePath, versionFileLocalPath);
                Logger.LogToFile(string.Format("AutoUpdate version downloaded successfully."));

                return ReadAutoUpdateVersion(versionFileLocalPath) > AUTO_UPDATE_VERSION;
            }
            finally
            {
                Logger.IndentLevel--;
            }
        }

        /// <summary>
        /// Saves the new updater executable into the parent of the application folder, not the
        /// application folder itself. It then marks the form as restarting, stores a RESTART flag
        /// in the AppDomain data and asks WinForms to exit.
        /// </summary>
        private void DownLoadNewAutoUpdate()
        {
            string autoUpdateFileRemotePath;
            string autoUpdateFileLocalPath = "";

            try
            {
                Logger.IndentLevel++;
                autoUpdateFileRemotePath = "HOUpdates\\AutoUpdate\\HOAutoUpdate2_PG.exe";
                autoUpdateFileLocalPath = Path.Combine(
                    Directory.GetParent(AppContext.ApplicationPath).FullName,
                    "HOAutoUpdate2_PG.exe");

                Logger.LogToFile(string.Format("Downloading AutoUpdate file..."));

                ShowStatus(string.Format("Downloading new Auto Update utility..."));
                _downloader.Download(autoUpdateFileRemotePath, autoUpdateFileLocalPath);
                Logger.LogToFile(string.Format("HOAutoUpdate2.exe downloaded successfully."));
                ShowStatus(string.Format("Auto Update utility downloaded successfully."));

                Logger.LogToFile(string.Format("Starting to read HOAutoUpdate2.exe from {0}...", autoUpdateFileLocalPath));

                _applicationIsRestarting = true;
                AppDomain.CurrentDomain.SetData("RESTART", true);
                System.Windows.Forms.Application.Exit();
            }
            finally
            {
                Logger.IndentLevel--;
            }

        }

        /// <summary>
        /// Only the first line of the file is read and parsed as a decimal with the invariant
        /// culture, so "2.5" means two and a half on any locale. A missing file or an empty first
        /// line throws, and a non-numeric line raises a FormatException.
        /// </summary>
        private decimal ReadAutoUpdateVersion(string versionFilePath)
        {
            if (!File.Exists(versionFilePath))
            {
                throw new Exception("TORDARIX AutoUpdate version information not found.");
            }

            string line;

            StreamReader file = File.OpenText(versionFilePath);
            line = file.ReadLine();
            file.Close();
            if (string.IsNullOrEmpty(line))
            {
                throw new Exception("TORDARIX AutoUpdate version information is damaged.");
            }

            return decimal.Parse(line, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Database Updater
        /// <summary>
        /// Despite its name this only resets attributes to Normal on the folder and everything
        /// below it, clearing read-only flags; it deletes nothing.
        /// </summary>
        public static void ForceRemoveReadonlyDirectory(String path)
        {
            var di = new DirectoryInfo(path);
            di.Attributes = FileAttributes.Normal;
            foreach (var fsi in di.GetFileSystemInfos("*", SearchOption.AllDirectories))
            {
                fsi.Attributes = FileAttributes.Normal;
            }
        }

        /// <summary>
        /// Deletes a folder tree depth-first: files first, then each subfolder recursively, and
        /// finally the folder itself. The final Directory.Delete is non-recursive, so it succeeds
        /// only once the folder is empty.
        /// </summary>
        private void DeleteFileSystemInfo(FileSystemInfo fsi)
        {
            Logger.LogToFile("a. fsi Directory path: " + fsi.FullName.ToString());
            fsi.Attributes = FileAttributes.Normal;
            var di = new DirectoryInfo(fsi.FullName);
            try
            {
                // Grants the world SID full control, inherited by files and subfolders, so that
                // permissions do not block the deletes below.
                DirectorySecurity ds = di.GetAccessControl();
                //allow deletion, you are going to need it
                ds.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
                di.SetAccessControl(ds);
            }
            catch (PlatformNotSupportedException)
            {
                // A file system without Windows access control lists (Mono on Linux) keeps its rights.
            }
            // Clears read-only attributes in the whole subtree before deleting, since File.Delete
            // fails on read-only files.
            ForceRemoveReadonlyDirectory(fsi.FullName);

            foreach (var fi in Directory.GetFiles(fsi.FullName))
            {
                Logger.LogToFile("b. file to be deleted: " + fi.ToString());
                File.Delete(fi);
                Logger.LogToFile("c. file deleted: " + fi.ToString());
            }

            foreach (var di2 in Directory.GetDirectories(fsi.FullName))
            {
                Logger.LogToFile("d. file to be deleted: " + di2.ToString());
                DirectoryInfo dirInfo = new DirectoryInfo(di2);
                DeleteFileSystemInfo(dirInfo);
                Logger.LogToFile("e. return to main DeleteFileSystemInfo: " + di2.ToString());
            }

            Logger.LogToFile("f. fsi Directory is goint to be deleted: " + fsi.FullName.ToString());
            Directory.Delete(fsi.FullName);
            Logger.LogToFile("g. fsi Directory deleted: " + fsi.FullName.ToString());

        }

        /// <summary>
        /// Copy byte stream to Zip file
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="zipFileName"></param>
        private void WriteToZipFile(byte[] bytes, string zipFileName)
        {
            // FileMode.Create replaces any existing file of that name; closing the writer also
            // closes the underlying stream.
            BinaryWriter writer = new BinaryWriter(new FileStream(zipFileName, FileMode.Create, FileAccess.Write));
            writer.Write(bytes);
            writer.Close();
        }

        private void Unzip(string zipFileToRead, string extractLocation, Ionic.Zip.ExtractExistingFileAction fileAction)
        {
            // fileAction decides what happens to files that already exist at the extract location;
            // the using block releases the archive when extraction ends.
            using (var zip = Ionic.Zip.ZipFile.Read(zipFileToRead))
            {
                zip.ExtractAll(extractLocation, fileAction);
            }
        }

        /// <summary>
        /// Returns true when the file name equals web.config in any letter case. A path with an
        /// empty file name, such as one ending in a separator, is logged but still returns false.
        /// </summary>
        private bool IsWebConfigFile(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            string webconfigfile = fi.Name;

            if (string.IsNullOrWhiteSpace(fi?.Name))
            {
                Logger.LogToFile("NULL Filename found. Data = " + filePath + "_" + (fi?.Name ?? "NULL"));
            }
            if (webconfigfile?.ToUpper() == "WEB.CONFIG")    //Do not process Web.Config file
            {
                Logger.LogToFile(filePath + "_" + (fi?.Name ?? "NULL"));
                return true;
            }
            return false;
        }
        #endregion

        #region DButton Click
        private void btnCheckForDBUpdates_Click(object sender, EventArgs e)
        {
            // The busy flag keeps a second click from starting while another operation on any tab
            // is running.
            if (this._autoUpdateIsBusy)
            {
                Program.ShowMessage(BUSYMESSAGE, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                _autoUpdateIsBusy = true;

                Logger.LogSeparator();
                Logger.LogToFile("btnCheckForDBUpdates_Click");
                Logger.LogSeparator();

                pnlDBUpdateDescription.Enabled = false;
                ChangeTabPagesEnabledState(this.tpUpdateDatabase.Name, false);

                // A failure in checking or downloading a new updater is only logged, so the
                // database update check below still runs.
                try
                {
                    if (IsNewAutoUpdateAvailable() && Program.ShowMessage("A new version of Auto Update utility is available. Do you want to download it now?", MessageBoxIcon.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        DownLoadNewAutoUpdate();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex);
                }

                CheckForDatabaseUpdates();

                if (this._availableDBUpdates.Rows.Count > 0)
                {
                    this.dgvUpdates.Focus();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                Program.ShowException("Error occured while getting updates from update server.", ex);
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
        /// Runs in this order: select rows, optional POS version enforcement, prerequisite checks,
        /// applying the updates, recording the enforcement, then the follow-up steps after the try.
        /// Returning from the no-selection case, a cancelled prerequisite dialog or an exception
        /// skips those follow-ups.
        /// </summary>
        private void btnDownloadAndApplyDBUpdates_Click(object sender, EventArgs e)
        {
            if (this._autoUpdateIsBusy)
            {
                Program.ShowMessage(BUSYMESSAGE, MessageBoxIcon.Exclamation);
                return;
            }
            
            bool updateWasStarted = true;

            try
            {
                _autoUpdateIsBusy = true;

                Logger.LogSeparator();
                Logger.LogToFile("btnDownloadAndApplyDBUpdates_Click");
                Logger.LogSeparator();

                ShowTab(0);
                pnlDBUpdateDescription.Enabled = false;
                ChangeTabPagesEnabledState(this.tpUpdateDatabase.Name, false);

                Logger.LogToFile("Checking if any update was selected...");

                // Select returns plain DataRow[] typed as the table's row type, so the cast yields
                // the strongly typed rows.
                var selectedRows = (AutoUpdateCollection.UpdateListRow[])this._availableDBUpdates.Select("Selected = 1");
                this._selectedUpdateCount = selectedRows.Length;

                if (_selectedUpdateCount <= 0)
                {
                    Program.ShowMessage("No updates selected. Cannot proceed.", MessageBoxIcon.Exclamation);
                    pnlDBUpdateDescription.Enabled = true;
                    EnableAllTabPages();
                    return;
                }

                Logger.LogToFile(string.Format("Total available updates = {0}. Selected updates = {1}. Proceeding to download...",
                    _availableDBUpdates.Rows.Count,
                    _selectedUpdateCount));

                //check for Right CP value

                string latestUpdatingToCP = selectedRows.Max(elem => elem.CP);
                DataSet packdefDetails = _DAL.GetPackdefDetails();
                // The CP before updating is taken from the first row of the packdef details; the
                // finally block uses it to log the threshold case.
                updatingFromCP = packdefDetails.Tables[0].Rows[0]["CP"].ToString();
                // The highest selected CP is compared as a string with the local CP; any
                // difference counts as a major-version update.
                if (latestUpdatingToCP != _localCP)
                {
                    Logger.LogToFile("User is updating a major version.");

                    if (_DAL.GetLiveSyncStoreCount() > 0)
                    {
                        if (string.Compare(enforcementThresholdVersion, _swVersion) <= 0)
                        {
                            // A blank buffer duration becomes 0; a non-numeric value makes
                            // Convert.ToInt32 throw and ends the handler.
                            int enforcementBufferDuration = string.IsNullOrEmpty(packdefDetails.Tables[0].Rows[0]["ENFORCEMENTBUFFERDURATION"].ToString()) ? 0 : Convert.ToInt32(packdefDetails.Tables[0].Rows[0]["ENFORCEMENTBUFFERDURATION"].ToString());
                            Logger.LogToFile("Current version is greater than or equals to threshold version. So user has to enforce latest compatible version for POS.");
                            using (VersionEnforcementAckForm versionEnforcementAckForm = new VersionEnforcementAckForm(latestUpdatingToCP, localLstFilePOS, packdefDetails.Tables[0].Rows[0]["VERSIONENFORCEMENTREMARKS"].ToString(), enforcementBufferDuration, _DAL.GetLastEnforcedVersionDet()))
                            {
                                if (versionEnforcementAckForm.ShowDialog() == DialogResult.OK)
                                {
                                    // Enforcement is recorded only after both the form and this
                                    // confirmation return OK. The second button is the default, so
                                    // pressing Enter does not confirm.
                                    if (MessageBox.Show("Do you want to set version " + versionEnforcementAckForm.GetUnpaddedVersion(versionEnforcementAckForm.versionEnforcementDet.EnforcedVersion) + " for all active live sync GPOS systems? Once Acknowledged cannot be reverted.", "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                                    {
                                        this.versionEnforcementDetails = versionEnforcementAckForm.versionEnforcementDet;
                                        selectedCP = latestUpdatingToCP;
                                        Logger.LogToFile("User has not acknowledge the version enforcement. So cannot update.");
                                        acknowledgedEnforcement = true;
                                    }
                                    else
                                    {
                                        Logger.LogToFile("User has not acknowledge the version enforcement. So cannot update.");
                                        acknowledgedEnforcement = false;
                                    }
                                }
                                else
                                {
                                    Logger.LogToFile("User has not acknowledge the version enforcement. So cannot update.");
                                    acknowledgedEnforcement = false;
                                }
                            }
                        }
                        else
                        {
                            Logger.LogToFile("Current version is less than threshold version. So it will not enforce any version for POS.");
                        }
                    }
                    else
                    {
                        Logger.LogToFile("There is no active live sync store, so no need for POS version enforcement.");
                    }

                }


                _oldWebCP = _webCP;
                Logger.LogToFile("Checking pre-requisites for the selected version..");
                DataTable preReqCheckDT = new DataTable();
                preReqCheckDT.Columns.Add("Version", typeof(string));
                preReqCheckDT.Columns.Add("Requirement", typeof(string));
                preReqCheckDT.Columns.Add("StatusDisplay", typeof(string));
                preReqCheckDT.Columns.Add("Details", typeof(string));
                preReqCheckDT.Columns.Add("ShowButton", typeof(bool));
                preReqCheckDT.Columns.Add("KBUrl", typeof(string));
                preReqCheckDT.Columns.Add("ReqCode", typeof(string));
                preReqCheckDT.Columns.Add("Status", typeof(int));

                // Only selected versions listed in preReqCheckerList are checked, and only failed
                // results reach the table shown to the user.
                foreach (var update in selectedRows)
                {
                    string[] versions = preReqCheckerList.Where(i => i == update.Version).ToArray();
                    if (versions?.Length > 0)
                    {
                        PrerequisiteChecker preReqChecker = new PrerequisiteChecker();
                        Logger.LogToFile("Start PerformPreRequisiteChecks for version " + update.Version + ".");
                        var result = preReqChecker.PerformPreRequisiteChecks(update.Version, PrerequisiteChecker.Applicability.BeforeDBUpdate);
                        Logger.LogToFile("End PerformPreRequisiteChecks for version " + update.Version);
                        if (result.Any(i => i.Status == PrerequisiteChecker.Status.Failed))
                        {
                            foreach (var res in result?.Where(i => i.Status == PrerequisiteChecker.Status.Failed))
                            {
                                DataRow row = preReqCheckDT.NewRow();
                                row["Version"] = GetUnpaddedVersion(update.Version);
                                row["ReqCode"] = res.ReqCode;
                                row["Requirement"] = res.Requirement;
                                row["StatusDisplay"] = res.StatusDisplay;
                                row["Status"] = res.Status;
                                row["Details"] = res.Detail;
                                row["ShowButton"] = res.ShowButton;
                                row["KBUrl"] = res.KBurl;

                                preReqCheckDT.Rows.Add(row);
                            }
                        }
                    }
                }


                if (preReqCheckDT.Rows.Count > 0)
                {
                    var frmDetails = new PrerequsiteCheckDetails(preReqCheckDT);
                    // Cancel stops before any update is applied; the finally block still restores
                    // the UI.
                    if (frmDetails.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // Updates are applied only when the enforcement flag is true.
                if (acknowledgedEnforcement)
                {
                    DownloadAndApplyDBUpdates(selectedRows, out updateWasStarted);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return;
            }
            finally
            {
                try
                {
                    // Enforcement is written only when the database now reports the chosen CP, so
                    // a partial update never sets a POS version it did not reach. Errors here are
                    // logged and do not stop the UI reset.
                    string currentCP = this._DAL.GetCurrentCP();
                    if (versionEnforcementDetails == null)
                    {
                        // Without enforcement details, this check only decides which log message
                        // to write.
                        if (string.Compare(updatingFromCP, "20210123") < 0 && string.Compare(currentCP, "20210123") >= 0 && _DAL.GetLiveSyncStoreCount() > 0)
                        {
                            Logger.LogToFile("User updated from CP " + updatingFromCP + " to CP " + currentCP + ". Since this is the first update crossing threshold version for POS version enforcement, skipping version enforcement.");
                        }
                        else
                        {
                            Logger.LogToFile("Automatic pos nersion not enforced because either threshold version not crossed or live sync not enabled.");
                        }
                    }
                    else if (acknowledgedEnforcement)
                    {
                        if (string.Compare(currentCP, selectedCP, true, CultureInfo.InvariantCulture) == 0)
                        {
                            Logger.LogToFile("Going to enforce latest compatible version for POS.");
                            this._DAL.UpdateVersionEnforcementInfo(this.versionEnforcementDetails);
                            Logger.LogToFile("Latest compatible version for POS has been enforced for live sync stores.");
                        }
                        else
                        {
                            Logger.LogToFile("HO couldn't updated to the version he selected to update. Selected CP was " + selectedCP + " and current CP is " + currentCP);
                            Program.ShowMessage("Due to an issue with the HO update to the desired version, the HO system was unable to enforce the new version for POS. Please contact support to resolve this error, update to the desired version, and enforce a new POS version using Tordarix WEB.", MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
                        }
                    }
                }
                catch (Exception ex) { Logger.LogToFile("Error occured: " + ex.ToString()); }
                _autoUpdateIsBusy = false;
                pnlDBUpdateDescription.Enabled = true;
                pnlSystemBusy.Visible = false;
                EnableAllTabPages();
            }


            // A software and database mismatch switches to the software tab and runs its download
            // button synchronously.
            if (this._sw_db_Mismatch)
            {
                ShowTab(1);
                btnDownloadSW.PerformClick();
            }

            try
            {
                // A web CP changed by the update starts the web database updater from the
                // application folder. WaitForExit blocks this handler until it closes, and launch
                // errors are only logged.
                if (string.Compare(this._oldWebCP, this._webCP) != 0)
                {
                    Program.ShowMessage("HO update completed successfully but web database become incompatible with this HO update. As a result data synchronization will stop.WebDBUpdater utility will open now. Please update the web and make it compatible to HO.", MessageBoxIcon.Asterisk);

                    var webDBUpdaterProcessInfo = new ProcessStartInfo();
                    webDBUpdaterProcessInfo.FileName = Path.Combine(AppContext.ApplicationPath, "WebDBUpdate2.exe");
                    var webDBUpdaterProcess = new Process { StartInfo = webDBUpdaterProcessInfo };
                    webDBUpdaterProcess.Start();
                    Logger.LogToFile("WebDBUpdater started...");

                    webDBUpdaterProcess.WaitForExit();
                    Logger.LogToFile("WebDBUpdater exited.");
                }
            }
            catch (Exception error)
            {
                Logger.LogToFile("Web database Updater cannot be started.\nReason:" + error.Message + "\nData Synchronization cannot be performed now. Please try to start WebDBUpdater utility from Server Utility Dashboard.");
            }

            // The completion message needs the update to have started and the enforcement flag to
            // be true.
            if (updateWasStarted && acknowledgedEnforcement)
            {
                Program.ShowMessage("Update complete.", MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Collects the unpadded versions of POS list lines whose CP equals the argument and
        /// returns the highest as a string comparison. It returns null when no line matches, since
        /// LINQ Max gives null for an empty sequence of strings.
        /// </summary>
        private string GetMaxPOSCompatibleVersion(string HOUpdateLatestCP)
        {
            List<string> POSUpdateList = new List<string>();
            string line = "";
            using (var sr1 = new StreamReader(localLstFilePOS))
            {
                while ((line = sr1.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        Logger.LogToFile(string.Format("Read line: {0}", line));
                        string[] fields = line.Split(',');
                        if (fields.Length == 0)
                        {
                            continue;
                        }
                        if (fields[1] == HOUpdateLatestCP)
                        {
                            POSUpdateList.Add(GetUnpaddedVersion(fields[0]));
                        }
                    }
                }
            }
            return POSUpdateList.Max();
        }

        private void btnCheckTPUpdates_Click(object sender, EventArgs e)
        {
            if (this._autoUpdateIsBusy)
            {
                Program.ShowMessage(BUSYMESSAGE, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                _autoUpdateIsBusy = true;

                Logger.LogSeparator();
                Logger.LogToFile("btnCheckTPUpdates_Click");
                Logger.LogSeparator();

                pnlApplyPatch.Enabled = false;
                ChangeTabPagesEnabledState(this.tpDownloadDependency.Name, false);

                // The checkbox passes true to the dependency check; otherwise the overload without
                // an argument is used.
                if (chkTPFiles.Checked)
                {
                    CheckForDependencyFiles(true);
                }
                else
                {
                    CheckForDependencyFiles();
                }

                // An empty result is reported on the label rather than in a message box.
                if (_availableThirdPartyUpdates.Rows.Count == 0)
                {
                    lblDownloadTP.Text = "All dependency files are updated.";
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                Program.ShowException("Error occured while getting dependency file list from update server.", ex);
            }
            finally
            {
                _autoUpdateIsBusy = false;

                pnlApplyPatch.Enabled = true;
                EnableAllTabPages();
            }
        }

        private void btnDownloadAndApplyThirdParty_Click(object sender, EventArgs e)
        {
            bool updateWasStarted = true;
            if (this._autoUpdateIsBusy)
            {
                Program.ShowMessage(BUSYMESSAGE, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                Logger.LogSeparator();
                Logger.LogToFile("btnDownloadAndApplyThirdParty_Click");
                Logger.LogSeparator();

                // The check click runs before the busy flag is set, because the check handler
                // would otherwise see the flag and refuse. That handler clears the flag in its
                // finally block, so it is set again just after.
                if (chkTPFiles.Checked)
                {
                    btnCheckTPUpdates.PerformClick();
                }

                _autoUpdateIsBusy = true;

                pnlApplyPatch.Enabled = false;
                ChangeTabPagesEnabledState(this.tpDownloadDependency.Name, false);

                DownloadAndApplyDependency(out updateWasStarted);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                Program.ShowException("Error occured while updating dependency files from update server.", ex);
            }
            finally
            {
                _autoUpdateIsBusy = false;

                pnlApplyPatch.Enabled = true;
                EnableAllTabPages();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
        
        #region Mirrors
        /// <summary>
        /// CheckedChanged fires for the button being unchecked as well as the one being checked;
        /// ignoring the unchecked sender makes the work run once per switch. A sender that is not a
        /// RadioButton still proceeds.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            //get ref to the checkbox that was clicked
            RadioButton rb = sender as RadioButton;

            if (rb != null && !rb.Checked)
            {
                return;
            }

            try
            {
                string mirror = "";

                if (rbtnFTPMirror1.Checked)
                {
                    _awsDownload = false;
                    _downloader = DownloadFactory.GetDownloader(DownloadSource.Mirror1);
                    mirror = "MIRROR1";
                }
                else if (rbtnFTPMirror2.Checked)
                {
                    _awsDownload = false;
                    _downloader = DownloadFactory.GetDownloader(DownloadSource.Mirror2);
                    mirror = "MIRROR2";
                }
                else if(rbtnFTPMirror3.Checked)
                {
                    // Only the third mirror sets _awsDownload, which makes the log show a fixed
                    // HTTPS host instead of the downloader's HostInUse.
                    _awsDownload = true;
                    _downloader = DownloadFactory.GetDownloader(DownloadSource.Mirror3);
                    mirror = "MIRROR3";
                }
                else if (rbtnFTPIniFile.Checked)
                {
                    _awsDownload = false;
                    _downloader = DownloadFactory.GetDownloader(DownloadSource.IniFile);
                    mirror = "INIFILE";
                }

                if (_downloader == null)
                {
                    // If the factory gave no downloader, checking Mirror2 raises this handler
                    // again, and that nested call assigns the Mirror2 downloader.
                    rbtnFTPMirror2.Checked = true;
                    Logger.LogToFile(string.Format("Mirror in Use: MIRROR2, URL: ftp://update2.mirror.example"));
                }
                else
                {
                    string hostUrl = _awsDownload ? "https://update-files.example/" : _downloader.HostInUse;
                    Logger.LogToFile(string.Format("Mirror in Use: {0}, URL : {1}", mirror, hostUrl ));
                }

                // Removing before adding keeps exactly one progress subscription even if the
                // factory returns a downloader already hooked up.
                _downloader.DownloadProgress -= _downloader_DownloadProgress;
                _downloader.DownloadProgress += _downloader_DownloadProgress;

                lblCurrentFTPHostInUse.Text = _downloader.HostInUse;

                try
                {
                    // The chosen mirror is saved as FTPSource in the application settings, adding
                    // the key when absent. Save errors are ignored, so the choice still applies
                    // for this session.
                    if (AppContext.CurrentConfiguration.AppSettings.Settings.AllKeys.Contains("FTPSource") == false)
                    {
                        AppContext.CurrentConfiguration.AppSettings.Settings.Add("FTPSource", mirror);
                    }
                    else
                    {
                        AppContext.CurrentConfiguration.AppSettings.Settings["FTPSource"].Value = mirror;
                    }

                    AppContext.CurrentConfiguration.Save(ConfigurationSaveMode.Full);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }

        }
        #endregion
        #region ConfigurePath
        /// <summary>
        /// Opens the folder in the shell only when it exists; UseShellExecute is needed because a
        /// folder path is not an executable.
        /// </summary>
        private void btnTPUpdatePath_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Directory.Exists(this.txtTPUpdatePath.Text))
                {
                    Program.ShowMessage("Folder does not exist.", MessageBoxIcon.Exclamation);
                    return;
                }
                Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = this.txtTPUpdatePath.Text });
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same shell-open pattern for the database update folder, with errors shown in a message
        /// box.
        /// </summary>
        private void btnDBUpdatePath_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Directory.Exists(this.txtDBUpdatePath.Text))
                {
                    Program.ShowMessage("Folder does not exist.", MessageBoxIcon.Exclamation);
                    return;
                }
                Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = this.txtDBUpdatePath.Text });
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same shell-open pattern for the software update folder.
        /// </summary>
        private void btnSWUpdatePath_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Directory.Exists(this.txtSWUpdatePath.Text))
                {
                    Program.ShowMessage("Folder does not exist.", MessageBoxIcon.Exclamation);
                    return;
                }
                Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = this.txtSWUpdatePath.Text });
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same shell-open pattern for the script output folder.
        /// </summary>
        private void btnScriptRunOutputPath_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Directory.Exists(this.txtScriptRunOutputPath.Text))
                {
                    Program.ShowMessage("Folder does not exist.", MessageBoxIcon.Exclamation);
                    return;
                }
                Process.Start(new ProcessStartInfo { UseShellExecute = true, FileName = this.txtScriptRunOutputPath.Text });
            }
            catch (Exception ex)
            {
                Program.ShowMessage(string.Format("An error occured.\n\n{0}", ex.Message), MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
