/*
 * Windows form that checks the licence, shows the database and software versions, and applies
 * updates to an installation. Database scripts run through psql.exe, and success is judged by the
 * version the database reports afterwards. Software and third-party files are copied from download
 * folders into the install folder, with special handling for web.config. Long steps run on the UI
 * thread and keep the window responsive by calling Application.DoEvents after each label or
 * progress-bar change. Version strings loaded by RefreshVersions sit in fields that the copy
 * methods read later, and Logger.IndentLevel is raised on entry and lowered in finally blocks so
 * nested steps indent in the log.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using HOAutoUpdate2_PG.DBManager;
using Ionic.Zip;
using Microsoft.Win32.TaskScheduler;
using Devart.Data.PostgreSql;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace HOAutoUpdate2_PG
{
	public partial class TordarixUpdater : XtraForm
	{
		private const string BUSYMESSAGE = "AutoUpdate is busy performing an action. Please wait until it is complete.";
		private const string TASKSCHEDULER_HOCLEANUP_NAME = "HO Cleanup Service";
		private const string TASKSCHEDULER_SSO_INFO_NAME = "ERP SSO Integration Service";

		/// <summary>
		/// Data access for licence, version and session queries; _versionManager is built on the
		/// same instance in the constructor.
		/// </summary>
		private HOAutoUpdateDataAccess _DAL;
		private DownloaderBase _downloader;
		private VersionManager _versionManager;
		private DownloadCaller _currentDownloadCaller;
		private System.Configuration.Configuration config;

		/// <summary>
		/// MarkUpdatesUpto and UnmarkUpdatesUpto stop at the first out-of-range row, so these rows
		/// must be kept in ascending Version order.
		/// </summary>
		private AutoUpdateCollection.UpdateListDataTable _availableDBUpdates = new AutoUpdateCollection.UpdateListDataTable();
		private AutoUpdateCollection.ThirdPartyFileListDataTable _availableThirdPartyUpdates = new AutoUpdateCollection.ThirdPartyFileListDataTable();
		private AutoUpdateCollection.ServicesDataTable _services = new AutoUpdateCollection.ServicesDataTable();
		private AutoUpdateCollection.RunningProcessesDataTable _runningProcesses = new AutoUpdateCollection.RunningProcessesDataTable();
		private System.Collections.Generic.List<string> _vendorLockedVersion = new System.Collections.Generic.List<string>();
		// Versions whose database update needs the prerequisite checks first.
		private System.Collections.Generic.List<string> preReqCheckerList = new System.Collections.Generic.List<string> { "011136002", "011152000", "012001000", "012002001", "012008000", "012028007" };
		private HOPatch.VersionEnforcementDet versionEnforcementDetails;

		private string _dataVersion;
		/// <summary>
		/// Nine-digit padded version, three digits each for major, minor and build. CopyFolder and
		/// CopyThirdPartyAssemblies parse it as a long, and RefreshVersions shows it through
		/// GetUnpaddedVersion.
		/// </summary>
		private string _swVersion;
		private string _localCP;
		/// <summary>
		/// Both _parentCP and _localCP are filled from the same CP column by RefreshVersions.
		/// </summary>
		private string _parentCP;
		private string _webCP;
		private string _oldWebCP;
		private string _swSerial;
		private string _sharedPath;
		private string _shareName;
		private string localLstFilePOS;
		private string remoteLstFilePOS;
		private string updatingFromCP;
		private string selectedCP;
		// POS version enforcement applies from this software version on.
		private string enforcementThresholdVersion = "012001000";

		private bool _autoUpdateIsBusy;
		/// <summary>
		/// Set by CanApplicationBeUpdated after a passing check, so that later calls can skip the
		/// database query.
		/// </summary>
		private bool _licenseCheckDone;
		private bool _updateInProgress;
		private bool _isFolderShareRemoved;
		private bool _awsDownload;
		private bool _applicationIsRestarting;
		private bool _sw_db_Mismatch;
		private bool acknowledgedEnforcement = true;
		private int _appliedUpdatesCount;
		private int _selectedUpdateCount;

		public TordarixUpdater()
		{
			InitializeComponent();

			Logger.LogToFile("Starting AutoUpdate...");
			_DAL = new HOAutoUpdateDataAccess();
			_versionManager = new VersionManager(_DAL);

			// Checking the saved mirror makes its downloader through radioButton_CheckedChanged.
			var settings = AppContext.CurrentConfiguration.AppSettings.Settings;
			// A missing FTPSource setting becomes an empty string and falls through to Mirror 1,
			// as does any unknown value. ToUpper makes the match ignore case, so "mirror2" selects
			// Mirror 2.
			string mirror = settings["FTPSource"] == null ? "" : settings["FTPSource"].Value.ToUpper();
			if (mirror == "MIRROR2")
				rbtnFTPMirror2.Checked = true;
			else if (mirror == "MIRROR3")
				rbtnFTPMirror3.Checked = true;
			else if (mirror == "INIFILE")
				rbtnFTPIniFile.Checked = true;
			else
				rbtnFTPMirror1.Checked = true;

			// A non-numeric AutoUpdateTimeout makes Convert.ToDecimal throw here, inside the
			// constructor.
			if (settings["AutoUpdateTimeout"] != null)
			{
				// Clamps the configured value into the control's range, so a value above
				// nudTimeout.Maximum is lowered to the maximum rather than making the assignment
				// throw.
				nudTimeout.Value = Math.Min(Math.Max(Convert.ToDecimal(settings["AutoUpdateTimeout"].Value), nudTimeout.Minimum), nudTimeout.Maximum);
			}
			// Relies on _downloader already existing, which requires one of the radio buttons
			// above to have been checked. Both timeouts take the same value.
			_downloader.ResponseTimeout = Convert.ToInt32(nudTimeout.Value);
			_downloader.ActionTimeout = Convert.ToInt32(nudTimeout.Value);

			txtDBUpdatePath.Text = AppContext.DownloadedDBUpdatesPath;
			txtSWUpdatePath.Text = AppContext.DownloadedSWUpdatesPath;
			txtTPUpdatePath.Text = AppContext.DownloadedThirdPartyAssembliesPathLoose;
			txtScriptRunOutputPath.Text = AppContext.ScriptRunOutputPath;

			// Passing true writes both versions to the log on start-up. This also sets the
			// mismatch labels before the first panel is shown.
			RefreshVersions(true);
			ShowDescriptionPanel();
		}

		/// <summary>
		/// The licence check that every update runs first. It passes once per session when the
		/// installation holds a licence that has not expired; FormClosing resets it.
		/// </summary>
		private bool CanApplicationBeUpdated(bool licenseCheckDone)
		{
			// When the caller passes true, no database query runs and no message is shown.
			if (licenseCheckDone)
			{
				return true;
			}
			try
			{
				Logger.LogToFile("Checking licence...");
				// "Perpetual" must match exactly, including case. Any other value is parsed with
				// the current culture, and an expiry of today still counts as valid. Any stops at
				// the first valid licence, so an unparseable date only ends in the catch block if
				// no earlier licence passed.
				bool licensed = _DAL.GetDecryptedLicenseDetails().Any(l => l.ExpiryDate == "Perpetual" || Convert.ToDateTime(l.ExpiryDate) >= DateTime.Today);
				if (!licensed)
				{
					Logger.LogToFile("No valid licence found. Update is not allowed.");
					Program.ShowMessage("No valid licence was found for this installation, so it cannot be updated.\n\nPlease contact Tordarix Support.", MessageBoxIcon.Warning);
					return false;
				}
				Logger.LogToFile("Licence is valid.");
				// Cached for the rest of the session, so later calls that pass _licenseCheckDone
				// return at once.
				_licenseCheckDone = true;
				return true;
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				Program.ShowException("Error occured while checking the licence.", ex);
				return false;
			}
		}

		/// <summary>
		/// Marks the applied database version as successful in the patch history.
		/// </summary>
		private void UpdateSWUpdateHistory(string version)
		{
			Logger.LogToFile(string.Format("Updating patch history of version {0}...", version));
			// Status 1 marks the version as successful. RunSQLScript writes 0 when a script leaves
			// the database at the wrong version.
			_versionManager.UpdatePatchHistoryStatus(version, 1);
			Logger.LogToFile("Patch history updated.");
		}

		/// <summary>
		/// Deletes the obsolete files named, relative to the installation folder, in the update
		/// server's DeleteList.lst.
		/// </summary>
		private void DeleteListOfFiles()
		{
			string localLstFile = Path.Combine(AppContext.ApplicationTempPath, "DeleteList.lst");
			Logger.LogToFile("Downloading list of obsolete files...");
			// The list is fetched fresh into the temp folder each time, overwriting any earlier
			// copy. A download or read failure propagates to the caller because nothing here
			// catches it.
			_downloader.Download(@"HOUpdates\DeleteList.lst", localLstFile);
			foreach (string line in File.ReadAllLines(localLstFile))
			{
				string obsoleteFile = Path.Combine(AppContext.InstallPath, line.Trim());
				// Blank lines are skipped, and entries whose file is already gone are ignored, so
				// running the list twice changes nothing more.
				if (line.Trim().Length > 0 && File.Exists(obsoleteFile))
				{
					Logger.LogToFile("Deleting obsolete file " + obsoleteFile);
					File.Delete(obsoleteFile);
				}
			}
		}

		/// <summary>
		/// Lists the services whose program lies in the installation folder.
		/// </summary>
		private void GetServices()
		{
			try
			{
				Logger.IndentLevel++;
				// Cleared first so that repeated calls do not add duplicate rows.
				_services.Clear();
				foreach (ServiceController service in ServiceController.GetServices())
				{
					// A service is kept when the install path appears anywhere in the string
					// GetImagePath returns, compared without regard to case. An exception part way
					// through leaves the rows gathered so far in the table.
					if (GetImagePath(service.ServiceName).IndexOf(AppContext.InstallPath, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						_services.AddServicesRow(service.ServiceName, service.DisplayName, service.Status.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				Program.ShowException("Error occured while getting services.", ex);
			}
			finally
			{
				Logger.IndentLevel--;
			}
		}

		/// <summary>
		/// Lists the running processes started from the installation folder, except this one.
		/// </summary>
		private void GetRunningProcesses()
		{
			_runningProcesses.Clear();
			// The updater's own id is excluded so that it never lists itself, even when it runs
			// from the install folder.
			int currentProcessId = Process.GetCurrentProcess().Id;
			foreach (Process p in Process.GetProcesses())
			{
				try
				{
					string fileName = p.MainModule.FileName;
					// Reading MainModule can throw for processes this user cannot open; the catch
					// below turns that into a skip for the single process.
					if (p.Id != currentProcessId && fileName.StartsWith(AppContext.InstallPath, StringComparison.OrdinalIgnoreCase))
					{
						_runningProcesses.AddRunningProcessesRow(p.Id, p.ProcessName, fileName);
					}
				}
				catch (Exception)
				{
					// The module of a system process or another user's process cannot be read; such
					// a process is not one of the installation's.
				}
			}
		}

		private bool StartService(string serviceName)
		{
			try
			{
				using (ServiceController service = new ServiceController(serviceName))
				{
					service.Start();
					// Waits up to 30 seconds. A timeout throws, and so does calling Start on a
					// service that is already running; both are reported and return false.
					service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
				}
				return true;
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				Program.ShowException("Service " + serviceName + " could not be started.", ex);
				return false;
			}
		}

		private bool StopService(string serviceName)
		{
			try
			{
				using (ServiceController service = new ServiceController(serviceName))
				{
					service.Stop();
					// The same 30-second wait applies. Stopping a service that is not running
					// throws and is reported as a failure.
					service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
				}
				return true;
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				Program.ShowException("Service " + serviceName + " could not be stopped.", ex);
				return false;
			}
		}

		private DataTable GetConnectedUsersAndApplications(bool forSWUpdate = false)
		{
			// These flags only decide whether the full session table or an empty one is returned.
			bool otherMachinesConnected = false;
			bool thisMachineConnected = false;
			try
			{
				Logger.IndentLevel++;
				string sql = null;
				Logger.LogToFile("Getting connected users and applications...");
				
				// Picks sessions from PostgreSQL's pg_stat_activity whose application name starts,
				// ignoring case, with the eight-character prefix in the pattern.
				sql = "SELECT * FROM PG_STAT_ACTIVITY WHERE UPPER(SUBSTR(APPLICATION_NAME,1,8)) LIKE 'TORDARIX%'";

				Logger.LogToFile("Query of connected users and applications...");
				Logger.LogToFile(sql);
				DataSet userDetails = _DAL.GetDataSet(sql);
				// DataTable.Select filters apply to the rows already fetched, splitting the
				// sessions between other client hosts and this machine by comparing the hostname
				// with Environment.MachineName.
				DataRow[] otherMachineSessions = userDetails.Tables[0].Select("CLIENT_HOSTNAME <> '" + Environment.MachineName + "'");
				DataRow[] thisMachineSessions = userDetails.Tables[0].Select("CLIENT_HOSTNAME = '" + Environment.MachineName + "'");
				if (otherMachineSessions.Length > 0)
				{
					Logger.LogToFile(string.Format("{0} user(s) are connected in TORDARIX database.", otherMachineSessions.Length, Environment.MachineName));
					otherMachinesConnected = true;
				}
				if (thisMachineSessions.Length > 0)
				{
					Logger.LogToFile(string.Format("Another {0} application(s) are connected in TORDARIX database from this machine {1}.", thisMachineSessions.Length, Environment.MachineName));
					thisMachineConnected = true;
				}
				if (!otherMachinesConnected && !thisMachineConnected)
				{
					// Returns an empty table rather than null, so callers can test Rows.Count.
					return new DataTable();
				}
				// When any session exists, all of them are returned, including those from this
				// machine.
				return userDetails.Tables[0];
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				Logger.IndentLevel--;
			}
		}

		/// <summary>
		/// Strips zero padding from each three-digit part, so "012008000" gives "12.8.0". A
		/// six-digit input such as "012008" gives "12.8.0". Shorter or non-numeric input throws
		/// from Substring or int.Parse.
		/// </summary>
		private string GetUnpaddedVersion(string version)
		{
			string result;
			if (string.IsNullOrEmpty(version))
			{
				result = "";
			}
			else
			{
				string major = int.Parse(version.Substring(0, 3)).ToString();
				string minor = int.Parse(version.Substring(3, 3)).ToString();
				string build;
				if (version.Length > 6)
				{
					build = int.Parse(version.Substring(6, 3)).ToString();
				}
				else
				{
					build = "0";
				}
				result = major + "." + minor + "." + build;
			}
			return result;
		}
		/// <summary>
		/// The inverse of GetUnpaddedVersion. Each part is left-padded to three digits, so "12.8"
		/// gives "012008000". Parts longer than three digits are not truncated. Input without a dot
		/// throws on parts[1].
		/// </summary>
		private string GetPaddedVersion(string version)
		{
			string result;
			if (string.IsNullOrEmpty(version))
			{
				result = "";
			}
			else
			{
				string[] parts = version.Split(new char[]
				{
					'.'
				});
				string major = parts[0].PadLeft(3, '0');
				string minor = parts[1].PadLeft(3, '0');
				string build;
				if (parts.Length > 2)
				{
					build = parts[2].PadLeft(3, '0');
				}
				else
				{
					build = "000";
				}
				result = major + minor + build;
			}
			return result;
		}
		/// <summary>
		/// Selects rows from the top until the first version greater than the target, so the target
		/// itself is included. With rows 011152000, 012001000 and 012002001, marking up to
		/// 012001000 selects the first two. The string comparison only orders correctly because all
		/// versions are nine-digit padded strings of equal width.
		/// </summary>
		private void MarkUpdatesUpto(string version)
		{
			for (int i = 0; i < this._availableDBUpdates.Rows.Count; i++)
			{
				if (string.Compare(this._availableDBUpdates[i].Version, version, true, System.Globalization.CultureInfo.InvariantCulture) > 0)
				{
					break;
				}
				this._availableDBUpdates[i].Selected = 1;
			}
		}
		/// <summary>
		/// Walks from the bottom and clears rows until the first version below the target, so the
		/// target is cleared too. With the rows above, unmarking from 012001000 clears the last two
		/// and leaves 011152000 selected.
		/// </summary>
		private void UnmarkUpdatesUpto(string version)
		{
			for (int i = this._availableDBUpdates.Rows.Count - 1; i >= 0; i--)
			{
				if (string.Compare(this._availableDBUpdates[i].Version, version, true, System.Globalization.CultureInfo.InvariantCulture) < 0)
				{
					break;
				}
				this._availableDBUpdates[i].Selected = 0;
			}
		}
		private void RunSQL(string version, string sqlFilePath)
		{
			try
			{
				Logger.IndentLevel++;
				Logger.LogToFile("Inside RunSQL");
				// Each run gets its own file named with the version and a timestamp of day,
				// abbreviated month, year and time. Underscores keep it a valid file name.
				string outputFile = Path.Combine(AppContext.ScriptRunOutputPath, version + "_ScriptOutput_" + DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".txt");
				Logger.LogToFile(string.Format("Running script {0}, Output path = {1}...", sqlFilePath, outputFile));
				try
				{
					this.RunSQLScript(sqlFilePath, outputFile, version);
				}
				catch (Exception ex)
				{
					Logger.LogError(ex);
					throw ex;
				}
				finally
				{
					// Runs whether or not the script threw. A missing file means psql never
					// started, because RunSQLScript creates the output file right after starting
					// the process.
					if (!File.Exists(outputFile))
					{
						Logger.LogSeparator();
						Logger.LogToFile(string.Format("ERROR: Output file was not constructed for version {0}.", version));
						Logger.LogSeparator();
					}
				}
			}
			finally
			{
				Logger.IndentLevel--;
			}
		}

		/// <summary>
		/// Prepares a value for a single-quoted libpq conninfo field that is itself inside a
		/// double-quoted command-line argument. Backslashes and single quotes get a backslash for
		/// libpq. Each double quote, with the backslashes before it, is then escaped for Windows
		/// argument parsing. Example: a"b becomes a\"b, which the command line turns back into a"b.
		/// x\" becomes x\\\\\", which the command line reads as x\\" and libpq as x\".
		/// </summary>
		private static string EscapePsqlConnInfoValue(string value)
		{
			string escaped = (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
			return Regex.Replace(escaped, "(\\\\*)\"", "$1$1\\\"");
		}

		private void RunSQLScript(string patchFilePath, string outputPath, string lstVersion)
		{
			try
			{
				Logger.IndentLevel++;
				string Host = string.Empty, UserName = string.Empty, Password = string.Empty, DatabaseName = string.Empty, Port = string.Empty;
				string psqlArguments = string.Empty;
				// Every connection value sent to psql comes from the current database connection
				// string.
				PgSqlConnectionStringBuilder conStrBuilder = new PgSqlConnectionStringBuilder(this._DAL.GetCurrentDBConnectionString());
				if (conStrBuilder != null)
				{
					UserName = Convert.ToString(conStrBuilder.UserId);
					Password = Convert.ToString(conStrBuilder.Password);
					Host = conStrBuilder.Host;
					Port = conStrBuilder.Port.ToString();
					DatabaseName = conStrBuilder.Database;
					PgSqlConnectionStringBuilder sysConStringSettings = new PgSqlConnectionStringBuilder(this._DAL.GetCurrentSystemConnectionString());
					string systemPassword = Convert.ToString(sysConStringSettings.Password);

					string escapedPassword = EscapePsqlConnInfoValue(Password);
					// The patch path is only double-quoted, not escaped, so a path containing a
					// double quote would break the argument string.
					psqlArguments = " -d \"dbname='" + EscapePsqlConnInfoValue(DatabaseName) + "' user='" + EscapePsqlConnInfoValue(UserName) + "' password='" + escapedPassword + "' host='" + EscapePsqlConnInfoValue(Host) + "' port='" + EscapePsqlConnInfoValue(Port) + "'\" -f \"" + patchFilePath + "\"";
					// Masks the password by replacing its escaped text, so the log never holds it
					// even when it contains quotes or backslashes.
					Logger.LogToFile("#PGL: sqlPlusArguments : '" + psqlArguments.Replace("password='" + escapedPassword + "'", "password='*****'"));
				}
				else
				{
					Logger.LogToFile("#PGL: PgSqlConnectionStringBuilder is null.");
					return;
				}

				// psql.exe is taken from the executable's folder, whatever the working directory.
				string pgSqlPath = System.IO.Path.Combine(AppContext.ApplicationPath, "psql.exe");

				ProcessStartInfo processInfo = new ProcessStartInfo();
				processInfo.FileName = pgSqlPath;
				processInfo.ErrorDialog = true;
				// UseShellExecute must be false for output and error redirection to work.
				processInfo.UseShellExecute = false;
				processInfo.RedirectStandardOutput = true;
				processInfo.RedirectStandardError = true;
				processInfo.Arguments = psqlArguments;

				using (Process p = new Process())
				{
					p.StartInfo = processInfo;
					p.Start();
					// The writer is opened after Start, and both streams go to the same file.
					// Their handlers can fire on different thread-pool threads, hence the lock
					// around each write.
					using (StreamWriter writer = new StreamWriter(outputPath))
					{
						p.OutputDataReceived += (sender, e) =>
						{
							// The null Data sent at end of stream is filtered here along with
							// blank lines.
							if (!string.IsNullOrEmpty(e.Data))
							{
								lock (writer)
									writer.WriteLine(e.Data);
							}
						};
						p.BeginOutputReadLine();
						p.ErrorDataReceived += (sender, e) =>
						{
							if (!string.IsNullOrEmpty(e.Data))
							{
								lock (writer)
									writer.WriteLine(e.Data);
							}
						};
						p.BeginErrorReadLine();

						Logger.LogToFile("Waiting for script completion...");
						// Waits with no time limit on the calling thread. Because the
						// parameterless WaitForExit also waits for the redirected streams to
						// finish, the last lines are written before the writer is disposed.
						p.WaitForExit();
						Logger.LogToFile("Script run complete.");
					}
				}
				Logger.LogToFile("Checking version after script run...");
				// Success is judged by the version the database reports, not by psql's exit code,
				// so each script must update DB_Version itself. For example, DB_Version "12.8"
				// pads to "012008000" and matches lstVersion "012008000".
				string strDBVersion = Convert.ToString(this._DAL.GetPackdefDetails().Tables[0].Rows[0]["DB_Version"]);
				Logger.LogToFile("Version information obtained.");
				if (string.Compare(GetPaddedVersion(strDBVersion), lstVersion) == 0)
				{
					Logger.LogToFile("Script completed successfully.");
					return;
				}

				Logger.LogToFile("Script completed with ERRORS.");
				Logger.LogToFile("Updating Patch history status as 'FAILED'...");
				// Marks the version as failed before throwing. RunSQL then logs the exception and
				// rethrows it to its caller.
				this._versionManager.UpdatePatchHistoryStatus(lstVersion, 0);
				Logger.LogToFile("Updation completed successfully.");
				throw new Exception("Errors were encountered while running the script. Please see the log file for detail.");
			}
			finally
			{
				Logger.IndentLevel--;
			}
		}

		private void RunSQLScript_Exited(object sender, EventArgs e)
		{
			MessageBox.Show("check");
		}

		private void RunSQLScript_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			System.IO.File.WriteAllText(this.txtScriptRunOutputPath.Text, e.Data);
		}

		private bool IsDBCommandlineToolAccessible()
		{
			// Returns false instead of throwing when psql.exe cannot be started.
			return this.IsPSqlAccessible(false);
		}

		private bool IsPSqlAccessible(bool throwException)
		{
			// The check only starts psql.exe through the shell with no arguments and kills it if
			// it is still running. Being able to launch it counts as accessible.
			ProcessStartInfo processInfo = new ProcessStartInfo(Path.Combine(AppContext.ApplicationPath, "psql.exe"));
			processInfo.UseShellExecute = true;
			Process p = new Process();
			p.StartInfo = processInfo;
			try
			{
				p.Start();
				if (!p.HasExited)
				{
					p.Kill();
				}
				return true;
			}
			catch (Exception)
			{
				if (throwException)
				{
					throw;
				}
				return false;
			}
		}
		/// <summary>
		/// Recreates the subdirectory tree first, then copies files directory by directory, starting
		/// with the source folder itself.
		/// sourceLength includes the trailing separator, so Substring gives a path relative to the
		/// source, for example "C:\src\bin\a.dll" with source "C:\src" gives "bin\a.dll". The
		/// progress bar is reset for every directory, so it shows progress within the current
		/// directory only.
		/// </summary>
		private void CopyFolder(string sourceFolder, string destinationFolder, CopyFolderCaller caller)
		{
			try
			{
				Logger.IndentLevel++;
				int sourceLength = sourceFolder.Length + 1;
				// The first pass creates every missing target directory before any file is copied
				// into it.
				string[] directories = Directory.GetDirectories(sourceFolder, "*", SearchOption.AllDirectories);
				for (int i = 0; i < directories.Length; i++)
				{
					string relativeDirectory = directories[i].Substring(sourceLength);
					string targetDirectory = Path.Combine(destinationFolder, relativeDirectory);
					if (caller == CopyFolderCaller.SoftwareUpdate)
					{
						this.lblApplySW.Text = string.Format("Checking directory {0}", targetDirectory);
					}
					else
					{
						this.lblApplyTP.Text = string.Format("Checking directory {0}", targetDirectory);
					}
					Application.DoEvents();

					if (!Directory.Exists(targetDirectory))
					{
						if (caller == CopyFolderCaller.SoftwareUpdate)
						{
							this.lblApplySW.Text = string.Format("Creating new folder {0}", targetDirectory);
						}
						else
						{
							this.lblApplyTP.Text = string.Format("Creating new folder {0}", targetDirectory);
						}
						Application.DoEvents();
						Logger.LogToFile(string.Format("Creating new folder {0}", targetDirectory));
						Directory.CreateDirectory(targetDirectory);
					}
				}
				// GetDirectories excludes the root, so the source folder is put first to copy its
				// own files as well.
				string[] sourceDirectories = new[] { sourceFolder }.Concat(Directory.GetDirectories(sourceFolder, "*", SearchOption.AllDirectories)).ToArray();
				for (int j = 0; j < sourceDirectories.Length; j++)
				{
					string sourceDirectory = sourceDirectories[j];
					string[] files = Directory.GetFiles(sourceDirectory, "*.*", SearchOption.TopDirectoryOnly);
					if (caller == CopyFolderCaller.SoftwareUpdate)
					{
						this.ResetApplyProgressBar(files.Length, "Copying files...");
					}
					else
					{
						this.ResetTPApplyProgressBar(files.Length, "Copying files...");
					}
					bool copyAborted = false;
					foreach (string sourceFile in files)
					{
						string relativeFile = sourceFile.Substring(sourceLength);
						string targetFile = Path.Combine(destinationFolder, relativeFile);
						// Only files that already exist in the target get the read-only flag
						// cleared and the web.config merge. New files are copied directly.
						if (File.Exists(targetFile))
						{
							try
							{
								if ((File.GetAttributes(targetFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
								{
									File.SetAttributes(targetFile, FileAttributes.Normal);
								}
							}
							catch (Exception ex)
							{
								Logger.LogToFile(string.Format("COULD NOT SET ATTRIBUTE FOR {0}. COPY MIGHT FAIL. PLEASE CONTACT SUPPORT.", targetFile));
								Logger.LogError(ex);
							}
							// The padded version parses to a number, so "012008000" gives
							// 12008000; the merge therefore applies from 12.8.0 onward. A
							// non-numeric _swVersion throws here.
							if (long.Parse(this._swVersion) >= 12008000L)
							{
								try
								{
									if (File.Exists(targetFile))
									{
										if (Path.GetFileName(sourceFile).ToLower() == "web.config")
										{
											Logger.LogToFile("Starting to copy web.config file for source " + sourceFile + " & Destination " + targetFile + ".");
											//need to make copy of the file
											string destFileName = this._swVersion + Path.GetFileName(targetFile);
											string fileDestination = Path.Combine(Path.GetDirectoryName(targetFile), destFileName);
											File.Copy(targetFile, fileDestination, true);
											Logger.LogToFile(targetFile + " file backed up to " + fileDestination + " successfully.");
											// The downloaded file must be writable because the
											// merged result is saved back into it below.
											if ((File.GetAttributes(sourceFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
											{
												File.SetAttributes(sourceFile, FileAttributes.Normal);
											}
											//capture app settings data
											XmlDocument xmlDocumentDestination = new XmlDocument();
											xmlDocumentDestination.Load(targetFile);
											XmlNode appSettingNodes = xmlDocumentDestination.SelectSingleNode("/configuration/appSettings");
											string webPageVersion = null;
											//copy app setting tag/data to new web.config file.

											XmlDocument xmlDocumentSource = new XmlDocument();
											xmlDocumentSource.Load(sourceFile);

											XmlNode xmlNodeSource = xmlDocumentSource.SelectSingleNode("/configuration/appSettings");
											if (xmlNodeSource != null)
											{
												// The leading // makes this search the whole
												// document, so it finds the first matching add
												// element anywhere, not only under appSettings.
												XmlElement webpages = (XmlElement)xmlNodeSource.SelectSingleNode("//add[@key='webpages:Version']");
												if (webpages != null)
												{
													webPageVersion = webpages.Attributes["value"].Value;
												}
											}

											// Only when both appSettings sections hold content:
											// the new file takes the installed settings wholesale,
											// then gets back its own webpages:Version. Installed
											// keys survive the update while the shipped version
											// number wins.
											if (xmlNodeSource != null && !string.IsNullOrWhiteSpace(xmlNodeSource.InnerXml) && appSettingNodes != null && !string.IsNullOrWhiteSpace(appSettingNodes.InnerXml))
											{
												Logger.LogToFile("Copying app settings part to new web.config...");
												xmlNodeSource.InnerXml = appSettingNodes.InnerXml;
												// code to update webpages:Version  from configuration 
												XmlElement webpagesSource = (XmlElement)xmlNodeSource.SelectSingleNode("//add[@key='webpages:Version']");
												if (webpagesSource != null && !string.IsNullOrWhiteSpace(webPageVersion))
												{
													webpagesSource.Attributes["value"].Value = webPageVersion;
													Logger.LogToFile("webpages:Version value write to File. Value is " + webPageVersion);
												}
												// The merged file is saved into the download folder,
												// and the normal copy below then overwrites the
												// installed web.config with it.
												xmlDocumentSource.Save(sourceFile);
												Logger.LogToFile("Copying complete.");
											}
										}
									}
								}
								catch (Exception ex2)
								{
									Logger.LogToFile("Error while copying web.config - " + ex2.Message);
									// Rethrows, so a failed merge aborts the whole folder copy
									// instead of installing an unmerged web.config.
									throw;
								}
							}
							else
							{
								Logger.LogToFile("Web.Config's appsettings are not modified for SW Version: " + this._swVersion);
							}
						}
						if (caller == CopyFolderCaller.SoftwareUpdate)
						{
							this.lblApplySW.Text = string.Format("Copying file {0}", Path.GetFileName(targetFile));
						}
						else
						{
							this.lblApplyTP.Text = string.Format("Copying file {0}", Path.GetFileName(targetFile));
						}
						Application.DoEvents();
						// Retries the copy until it succeeds or the user chooses Cancel, which
						// aborts the whole copy with an exception.
						while (true)
						{
							try
							{
								File.Copy(sourceFile, targetFile, true);
								break;
							}
							catch (Exception ex3)
							{
								Logger.LogToFile(string.Format("COULD NOT COPY FILE {0}. PLEASE CONTACT SUPPORT.", sourceFile));
								Logger.LogError(ex3);
								if (Program.ShowMessage(string.Format("An error occured while copying file.\n\n.Source: {0}\nTarget: {1}\n\nError:\n{2}", sourceFile, targetFile, ex3.Message), MessageBoxIcon.Question, MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
								{
									copyAborted = true;
									break;
								}
							}
						}
						if (copyAborted)
						{
							throw new Exception("File copying was aborted.");
						}
						if (caller == CopyFolderCaller.SoftwareUpdate)
						{
							// The bar's maximum is the file count of the current directory, set by
							// the reset above, so one step per file fills it.
							this.pgrApplySW.Value++;
						}
						else
						{
							this.pgrApplyTP.Value++;
						}
						Application.DoEvents();
					}
				}
			}
			finally
			{
				Logger.IndentLevel--;
				// Runs on failure too, so the bar always ends full and shows completion text even
				// after an abort.
				if (caller == CopyFolderCaller.SoftwareUpdate)
				{
					this.SetApplyProgressBar(this.pgrApplySW.Maximum, "File copy complete");
				}
				else
				{
					this.SetTPApplyProgressBar(this.pgrApplyTP.Maximum, "File copy complete");
				}
			}
		}
		private void CopyThirdPartyAssemblies()
		{
			try
			{
				Logger.IndentLevel++;

				// One step per listed file. Skipped files do not advance the bar, but the finally
				// block fills it anyway.
				this.ResetTPApplyProgressBar(this._availableThirdPartyUpdates.Rows.Count, "Copying files...");
				bool copyAborted = false;
				string targetFile = "";
				string sourceFile = "";
				string relativeFolder = "";
				string fileName = "";
				string targetFolder = "";
				foreach (AutoUpdateCollection.ThirdPartyFileListRow thirdPartyFileListRow in this._availableThirdPartyUpdates)
				{
					// Name is a backslash-separated path relative to the install folder. For
					// "lib\a.dll", fileName is "a.dll" and the folder part is "lib\".
					fileName = thirdPartyFileListRow.Name.Substring(thirdPartyFileListRow.Name.LastIndexOf("\\") + 1);
					targetFolder = Path.Combine(AppContext.InstallPath, thirdPartyFileListRow.Name.Replace(fileName, ""));
					// The target folder is created before the skip check below, so skipped entries
					// can still leave an empty folder behind.
					if (!Directory.Exists(targetFolder))
					{
						Directory.CreateDirectory(targetFolder);
					}
					targetFile = Path.Combine(targetFolder, fileName);
					relativeFolder = thirdPartyFileListRow.Name.Replace(fileName, "");
					// From padded version 012008000 onward, files whose folder contains webui\bin
					// or webapi\bin, in any case, are left untouched.
					if (long.Parse(this._swVersion) >= 12008000L)
					{
						if (relativeFolder.ToLower().Contains("webui\\bin"))
						{
							Logger.LogToFile("Skip copy third party file for " + relativeFolder);
							continue;
						}
						if (relativeFolder.ToLower().Contains("webapi\\bin"))
						{
							Logger.LogToFile("Skip copy third party file for " + relativeFolder);
							continue;
						}
					}
					// The source keeps the same relative layout under the loose third-party
					// download folder.
					sourceFile = Path.Combine(Path.Combine(AppContext.DownloadedThirdPartyAssembliesPathLoose, relativeFolder), fileName);
					if (File.Exists(targetFile))
					{
						try
						{
							if ((File.GetAttributes(targetFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
							{
								File.SetAttributes(targetFile, FileAttributes.Normal);
							}
						}
						catch (Exception ex)
						{
							Logger.LogToFile(string.Format("COULD NOT SET ATTRIBUTE FOR {0}. COPY MIGHT FAIL. PLEASE CONTACT SUPPORT.", targetFile));
							Logger.LogError(ex);
						}
					}
					this.lblApplyTP.Text = string.Format("Copying file {0}", Path.GetFileName(targetFile));
					Application.DoEvents();
					while (true)
					{
						try
						{
							File.Copy(sourceFile, targetFile, true);
							break;
						}
						catch (Exception ex2)
						{
							Logger.LogToFile(string.Format("COULD NOT COPY FILE {0}. PLEASE CONTACT SUPPORT.", sourceFile));
							Logger.LogError(ex2);
							if (Program.ShowMessage(string.Format("An error occured while copying file.\n\n.Source: {0}\nTarget: {1}\n\nError:\n{2}", sourceFile, targetFile, ex2.Message), MessageBoxIcon.Question, MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
							{
								copyAborted = true;
								break;
							}
						}
					}
					if (copyAborted)
					{
						throw new Exception("File copying was aborted.");
					}
					this.pgrApplyTP.Value++;
					Application.DoEvents();
				}
			}
			finally
			{
				Logger.IndentLevel--;
				this.SetTPApplyProgressBar(this.pgrApplyTP.Maximum, "File copy complete");
			}
		}

		private void ResetDownloadProgressBar(int maximum, string text)
		{
			this.pgrDownloadSW.Maximum = maximum;
			this.pgrDownloadSW.Value = 0;
			this.lblDownloadSW.Text = text;
			Application.DoEvents();
		}
		private void SetDownloadProgressBar(int value, string text, ProgressEventArgs e = null)
		{
			if (e != null)
			{
				// Integer division by 1000 happens before the value becomes decimal, so the
				// fraction is dropped. For example, 1,536,999 bytes shows as 1536 KB.
				decimal kilobytesToDownload = e.BytesToDownload / 1000L;
				decimal kilobytesDownloaded = e.BytesDownloaded / 1000L;
				this.lblSW_xOfy_Text.Text = kilobytesDownloaded.ToString() + " KB of " + kilobytesToDownload.ToString() + " KB";
			}
			else
			{
				// Without progress data, the size label shows only the unit.
				this.lblSW_xOfy_Text.Text = "KB";
			}
			this.pgrDownloadSW.Value = value;
			// An empty text keeps the previous label, so callers can move only the bar.
			if (!string.IsNullOrEmpty(text))
			{
				this.lblDownloadSW.Text = text;
			}
			Application.DoEvents();
		}

		private void ResetApplyProgressBar(int maximum, string text)
		{
			this.pgrApplySW.Maximum = maximum;
			this.pgrApplySW.Value = 0;
			this.lblApplySW.Text = text;
			Application.DoEvents();
		}
		private void SetApplyProgressBar(int value, string text)
		{
			this.pgrApplySW.Value = value;
			if (!string.IsNullOrEmpty(text))
			{
				this.lblApplySW.Text = text;
			}
			Application.DoEvents();
		}
		private void ResetTPDownloadProgressBar(int maximum, string text)
		{
			this.pgrDownloadTP.Maximum = maximum;
			this.pgrDownloadTP.Value = 0;
			this.lblDownloadTP.Text = text;
			Application.DoEvents();
		}
		private void SetTPDownloadProgressBar(int value, string text, ProgressEventArgs e = null)
		{
			if (e != null)
			{
				decimal kilobytesToDownload = e.BytesToDownload / 1000L;
				decimal kilobytesDownloaded = e.BytesDownloaded / 1000L;
				this.lblTP_xOfy_Text.Text = kilobytesDownloaded.ToString() + " KB of " + kilobytesToDownload.ToString() + " KB";
			}
			else
			{
				this.lblTP_xOfy_Text.Text = "KB";
			}
			this.pgrDownloadTP.Value = value;
			if (!string.IsNullOrEmpty(text))
			{
				this.lblDownloadTP.Text = text;
			}
			Application.DoEvents();
		}

		private void ResetTPApplyProgressBar(int maximum, string text)
		{
			this.pgrApplyTP.Maximum = maximum;
			this.pgrApplyTP.Value = 0;
			this.lblApplyTP.Text = text;
			Application.DoEvents();
		}
		private void SetTPApplyProgressBar(int value, string text)
		{
			this.pgrApplyTP.Value = value;
			if (!string.IsNullOrEmpty(text))
			{
				this.lblApplyTP.Text = text;
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Reads only the first row of the version details. The result also drives the mismatch
		/// display and _sw_db_Mismatch.
		/// </summary>
		private void RefreshVersions(bool writeLog)
		{
			try
			{
				Logger.IndentLevel++;
				Logger.LogToFile("Refreshing versions...");
				DataSet versionDetails = this._versionManager.GetVersionDetails();
				this._parentCP = Convert.ToString(versionDetails.Tables[0].Rows[0]["CP"]);
				this._dataVersion = Convert.ToString(versionDetails.Tables[0].Rows[0]["DB_Version"]);
				this._localCP = Convert.ToString(versionDetails.Tables[0].Rows[0]["CP"]);
				this._webCP = Convert.ToString(versionDetails.Tables[0].Rows[0]["WebCP"]);
				this._swVersion = this._versionManager.GetSoftwareVersion();
				this._swSerial = Convert.ToString(versionDetails.Tables[0].Rows[0]["SW_SERIAL"]);

				this.lblCurrentDBVersion.Text = this._dataVersion;
				// The software version is shown unpadded so it can be compared as text with the
				// database version below.
				this.lblCurrentSWVersion.Text = this.GetUnpaddedVersion(this._swVersion);
				this.lblSwSerial.Text = this._swSerial;

				if (writeLog)
				{
					Logger.LogToFile("Database Version: " + this.lblCurrentDBVersion.Text);
					Logger.LogToFile("Software Version: " + this.lblCurrentSWVersion.Text);
				}
				// An exact text comparison, so DB_Version must be stored in the same dotted form.
				// DB "12.8.0" against software "012008000", shown as "12.8.0", matches. DB "12.8"
				// would be flagged as a mismatch.
				if (string.Compare(this.lblCurrentDBVersion.Text, this.lblCurrentSWVersion.Text) == 0)
				{
					this.lblCurrentDBVersion.Font = new System.Drawing.Font(this.lblCurrentDBVersion.Font, FontStyle.Regular);
					this.lblCurrentSWVersion.Font = new System.Drawing.Font(this.lblCurrentSWVersion.Font, FontStyle.Regular);
					this.lblCurrentDBVersion.ForeColor = System.Drawing.SystemColors.ControlText;
					this.lblCurrentSWVersion.ForeColor = System.Drawing.SystemColors.ControlText;
					this.pictInfo.Visible = true;
					this.pictExclamation.Visible = false;
					this.lblUpdateSWNotification.Text = "Your Database and Software versions are matching.\nThere is no need to update the Software.";
					this.lblUpdateSWNote.Visible = true;
					this._sw_db_Mismatch = false;
				}
				else
				{
					this.lblCurrentDBVersion.Font = new System.Drawing.Font(this.lblCurrentDBVersion.Font, FontStyle.Bold);
					this.lblCurrentSWVersion.Font = new System.Drawing.Font(this.lblCurrentSWVersion.Font, FontStyle.Bold);
					this.lblCurrentDBVersion.ForeColor = System.Drawing.Color.Red;
					this.lblCurrentSWVersion.ForeColor = System.Drawing.Color.Red;
					this.pictInfo.Visible = false;
					this.pictExclamation.Visible = true;
					this.lblUpdateSWNotification.Text = "Your Database and Software versions are not matching.\nYou need to download the Software.";
					this.lblUpdateSWNote.Visible = false;
					this._sw_db_Mismatch = true;
				}
				Application.DoEvents();
				Logger.LogToFile("Versions refreshed.");
			}
			finally
			{
				Logger.IndentLevel--;
			}
		}

		/// <summary>
		/// Maps tab indexes 0 to 5 to one panel each, hides the others and docks the chosen one to
		/// fill pnlRight. Any other index changes nothing.
		/// </summary>
		private void ShowDescriptionPanel()
		{
			if (this.tabControl1.SelectedIndex == 0)
			{
				this.pnlSWUpdateDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlToolsDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlCustomPatches.Visible = false;
				this.pnlServices.Visible = false;
				this.pnlDBUpdateDescription.Visible = true;
				this.pnlDBUpdateDescription.Parent = pnlRight;
				this.pnlDBUpdateDescription.Dock = DockStyle.Fill;
				return;
			}
			else if (this.tabControl1.SelectedIndex == 1)
			{
				this.pnlDBUpdateDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlToolsDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlCustomPatches.Visible = false;
				this.pnlServices.Visible = false;
				this.pnlSWUpdateDescription.Visible = true;
				this.pnlSWUpdateDescription.Parent = pnlRight;
				this.pnlSWUpdateDescription.Dock = DockStyle.Fill;
				return;
			}
			else if (this.tabControl1.SelectedIndex == 2)
			{
				this.pnlDBUpdateDescription.Visible = false;
				this.pnlSWUpdateDescription.Visible = false;
				this.pnlToolsDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlCustomPatches.Visible = false;
				this.pnlServices.Visible = false;
				this.pnlApplyPatch.Visible = true;
				this.pnlApplyPatch.Parent = pnlRight;
				this.pnlApplyPatch.Dock = DockStyle.Fill;
				return;
			}
			else if (this.tabControl1.SelectedIndex == 3)
			{
				this.pnlDBUpdateDescription.Visible = false;
				this.pnlSWUpdateDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlToolsDescription.Visible = false;
				this.pnlServices.Visible = false;
				this.pnlCustomPatches.Visible = true;
				this.pnlCustomPatches.Parent = pnlRight;
				this.pnlCustomPatches.Dock = DockStyle.Fill;
				return;
			}
			else if (this.tabControl1.SelectedIndex == 4)
			{
				// The services tab reloads its lists each time it is shown, before its panel
				// appears.
				this.RefreshServicesAndProcesses();
				this.pnlDBUpdateDescription.Visible = false;
				this.pnlSWUpdateDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlCustomPatches.Visible = false;
				this.pnlToolsDescription.Visible = false;
				this.pnlServices.Visible = true;
				this.pnlServices.Parent = pnlRight;
				this.pnlServices.Dock = DockStyle.Fill;
				return;
			}
			if (this.tabControl1.SelectedIndex == 5)
			{
				this.pnlDBUpdateDescription.Visible = false;
				this.pnlSWUpdateDescription.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlApplyPatch.Visible = false;
				this.pnlCustomPatches.Visible = false;
				this.pnlServices.Visible = false;
				this.pnlToolsDescription.Visible = true;
				this.pnlToolsDescription.Parent = pnlRight;
				this.pnlToolsDescription.Dock = DockStyle.Fill;
			}
		}

		private void ShowStatus(string text)
		{
			this.lblSystemBusy.Text = text;
			// Refresh repaints the label at once, before DoEvents processes any other queued
			// messages.
			this.lblSystemBusy.Refresh();
			Application.DoEvents();

		}
		private void UpdateDatabaseVersion(string version, string versionDisplay, string cp, string webCP)
		{
			Logger.LogToFile(string.Format("Updating database version to {0}...", versionDisplay));
			// Writes the version first; the label is only changed once the write has returned
			// without throwing.
			this._versionManager.WriteDBVersion(version, cp, webCP);
			// Only the label changes here. The mismatch colours stay as they were until
			// RefreshVersions runs again.
			lblCurrentDBVersion.Text = versionDisplay;
			Logger.LogToFile("Database version updated.");

			Application.DoEvents();
		}

		private void ShowTab(int selectedIndex)
		{
			// ShowDescriptionPanel is called explicitly after the index change to switch the
			// right-hand panel.
			this.tabControl1.SelectedIndex = selectedIndex;
			this.ShowDescriptionPanel();
			Application.DoEvents();
		}
		private void ChangeTabPagesEnabledState(string callerTabPageName, bool abStatus)
		{
			// Disables every tab page whose name differs, ignoring case, from callerTabPageName.
			// The named page keeps its current state, and EnableAllTabPages re-enables them all.
			foreach (TabPage tabPage in tabControl1.TabPages)
			{
				if (tabPage.Name.ToUpper() != callerTabPageName.ToUpper())
				{

					tabPage.Enabled = false;
				}
			}
		}


		private void EnableAllTabPages()
		{
			foreach (TabPage tabPage in this.tabControl1.TabPages)
			{
				tabPage.Enabled = true;
			}
		}
	}
}
