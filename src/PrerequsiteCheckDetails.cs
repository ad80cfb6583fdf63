/*
 * Shows the result of a prerequisite check in a read-only grid with a details pane, and lets the
 * user install a missing item from its row. The DataTable given to the constructor is bound to the
 * grid, so each handler reads the current row's hidden cells by position. The install handler
 * first runs PerformInstall, then passes the row's padded version and code to PrerequisiteChecker,
 * and writes the new status into the row's cells. PerformInstall picks a branch by requirement
 * code. A branch either downloads and runs an installer, or creates IIS pools and web apps after a
 * chain of environment checks. Close turns the table's Status column into the dialog result:
 * Cancel if any row is marked failed, otherwise OK.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Diagnostics;
using Ionic.Zip;
using HOAutoUpdate2_PG.Helper;

namespace HOAutoUpdate2_PG
{
    public partial class PrerequsiteCheckDetails : Form
    {
        /// <summary>
        /// The table shown in the grid. btnClose_Click reads its Status column directly to choose
        /// the dialog result. It stays null when the parameterless constructor is used.
        /// </summary>
        private DataTable _preReqDet = null;

        /// <summary>
        /// Builds the controls only. No table is bound, so the grid stays empty and _preReqDet
        /// stays null.
        /// </summary>
        public PrerequsiteCheckDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the check results and shapes the grid. The named columns Version, Requirement and
        /// StatusDisplay must exist: the string indexer returns null for an unknown name, so the
        /// property set would throw. Positions 3 to 7 must hold what the handlers read: details, an
        /// installable flag, an article link, the requirement code and the status.
        /// </summary>
        public PrerequsiteCheckDetails(DataTable prereqDet)
        {
            InitializeComponent();
            // Kept so btnClose_Click can scan the table itself rather than the grid rows.
            _preReqDet = prereqDet;
            // Mono's grid generates its columns again when its window is created, which drops the
            // settings below; creating the window before binding keeps them.
            IntPtr gridHandle = this.gridPrereqDeatails.Handle;
            // Assigning DataSource generates one column per table column in table order, which is
            // what makes the index-based access below and in the handlers line up.
            this.gridPrereqDeatails.DataSource = _preReqDet;
            // Widths are in pixels. 70 + 234 + 100 = 404 of the grid's 541-pixel width, which
            // leaves room for the remaining visible column once the others are hidden.
            this.gridPrereqDeatails.Columns["Version"].Width = 70;
            this.gridPrereqDeatails.Columns["Requirement"].Width = 234;
            this.gridPrereqDeatails.Columns["StatusDisplay"].HeaderText = "Status";
            this.gridPrereqDeatails.Columns["StatusDisplay"].Width = 100;
            // Columns 3 to 7 are only hidden, not removed, so their cells still carry the values
            // the handlers read from the current row.
            this.gridPrereqDeatails.Columns[3].Visible = false;
            this.gridPrereqDeatails.Columns[4].Visible = false;
            this.gridPrereqDeatails.Columns[5].Visible = false;
            this.gridPrereqDeatails.Columns[6].Visible = false;
            this.gridPrereqDeatails.Columns[7].Visible = false;
        }

        /// <summary>
        /// Keeps the details pane and the Install button in step with whichever row is current.
        /// </summary>
        private void gridPrereqDeatails_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewRow row = this.gridPrereqDeatails.CurrentRow;
            // CurrentRow is null when the grid has no rows or no current cell. In that case the
            // pane and the button keep their previous state.
            if (row == null)
            {
                return;
            }
            // Convert.ToString turns a null or DBNull cell into an empty string, so a row without
            // details clears the pane instead of throwing.
            string details = Convert.ToString(row.Cells[3].Value);
            txtDetails.Text = details;
            // Install shows only when the row is marked installable (cell 4) and its status (cell
            // 7) converts to false. For a numeric status, Convert.ToBoolean treats any non-zero
            // value as true. For example, installable true with status 0 shows the button, while
            // status 1 hides it.
            btnInstall.Visible = Convert.ToBoolean(row.Cells[4].Value) && !Convert.ToBoolean(row.Cells[7].Value);
        }

        /// <summary>
        /// Opens the current row's article link, taken from cell 5, by passing the string to
        /// Process.Start.
        /// </summary>
        private void btnViewArticle_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = this.gridPrereqDeatails.CurrentRow;
            if (row == null)
            {
                return;
            }
            string articleUrl = Convert.ToString(row.Cells[5].Value);
            // A row with no link does nothing, rather than starting a process with an empty name.
            if (!string.IsNullOrEmpty(articleUrl))
            {
                System.Diagnostics.Process.Start(articleUrl);
            }
        }

        /// <summary>
        /// Installs the selected requirement in two stages. PerformInstall does the local work for
        /// the row's code. Only if it reports success does
        /// PrerequisiteChecker.PerformRequirementInstall run with the padded version and the code.
        /// The combined outcome is then written into the row.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            PrerequisiteChecker prereq = new PrerequisiteChecker();

            DataGridViewRow row = this.gridPrereqDeatails.CurrentRow;
            // With no current row there is nothing to install. The PrerequisiteChecker created
            // above is simply dropped.
            if (row == null)
            {
                return;
            }
            // Cell 6 holds the requirement code. Convert.ToString never yields null, so
            // PerformInstall can call ToUpper on it; an empty cell simply matches no branch.
            string requirementCode = Convert.ToString(row.Cells[6].Value);
            // Cell 0 is the Version column. It is padded by PrerequisiteChecker before being
            // handed on.
            string paddedVersion = prereq.GetPaddedVersion(Convert.ToString(row.Cells[0].Value));

            // For a code that matches no branch, PerformInstall returns false. The second stage is
            // then skipped and the row is marked failed.
            bool result = PerformInstall(requirementCode);
            if (result)
                result = prereq.PerformRequirementInstall(paddedVersion, requirementCode);

            // Cell 2 is the visible StatusDisplay text and cell 7 the hidden status. Both are set
            // together so the grid text and the Install button logic agree.
            row.Cells[2].Value = result ? "Success" : "Failed";
            row.Cells[7].Value = result ? PrerequisiteChecker.Status.Success : PrerequisiteChecker.Status.Failed;

            // After the install, the button stays visible only if the new status converts to
            // false. Whether a failed row can be retried therefore depends on the numeric value of
            // Status.Failed. The installable flag in cell 4 is not consulted here.
            btnInstall.Visible = !Convert.ToBoolean(row.Cells[7].Value);
        }

        /// <summary>
        /// Extracts every entry of the archive into extractLocation, with fileAction deciding what
        /// happens to files that already exist. The using block disposes the ZipFile, so the
        /// archive is released before the caller uses its contents.
        /// </summary>
        private void Unzip(string zipFileToRead, string extractLocation, ExtractExistingFileAction fileAction)
        {
            using (ZipFile zip = ZipFile.Read(zipFileToRead))
            {
                zip.ExtractAll(extractLocation, fileAction);
            }
        }
        /// <summary>
        /// Sets the dialog result from the whole table, not from the grid's selection. Any row
        /// whose Status equals PrerequisiteChecker.Status.Failed gives Cancel. Everything else,
        /// including an empty table or rows in any other state, gives OK.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            int requirementSatisfied = 1;
            foreach (DataRow preReqRow in this._preReqDet.Rows)
            {
                // Convert.ToInt32 needs a numeric Status. The first failed row ends the scan,
                // because one is enough to decide the result.
                if (Convert.ToInt32(preReqRow["Status"]) == PrerequisiteChecker.Status.Failed)
                {
                    requirementSatisfied = 0;
                    break;
                }
            }

            // When the form is shown with ShowDialog, this is the value ShowDialog returns to the
            // caller.
            this.DialogResult = (requirementSatisfied == 0) ? DialogResult.Cancel : DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Does the local install work for one requirement code and returns whether it succeeded.
        /// The code is upper-cased and compared against a fixed set of names. Each branch either
        /// downloads an installer and runs it, creates an IIS pool or web app after environment
        /// checks, or changes pool settings. result starts false, so an unknown code or any branch
        /// that stops early returns false.
        /// </summary>
        private bool PerformInstall(string requirementCode)
        {
            bool result = false;
            if (requirementCode.ToUpper() == "REDIS")
            {
                // The zip is saved under the temp path and then extracted into the application
                // path, where the msiexec call below looks for the RedisSetup folder.
                string redisSrc = "RedisSetup_1.0.zip";
                string redisDest = System.IO.Path.Combine(AppContext.ApplicationTempPath, "RedisSetup_1.0.zip");
                // Each download branch builds its own downloader with the same base address and
                // the same timeouts, 120 and 1800.
                DownloaderHTTP downloader = new DownloaderHTTP(@"https://support.tordarix.in/downloads/current/", "", "");
                downloader.ResponseTimeout = 120;
                downloader.ActionTimeout = 1800; //30 minutes
                try
                {
                    //Download the file
                    Logger.LogToFile("Downloading Redis installation file...");
                    this.lblStatus.Text = "Downloading...";
                    downloader.Download(redisSrc, redisDest, false);
                    Logger.LogToFile("Redis installation file downloaded...");


                    //extract the zip file
                    Logger.LogToFile("Extracting Redis installation file...");
                    this.lblStatus.Text = "Extracting...";
                    // OverwriteSilently replaces files left by an earlier attempt instead of
                    // failing, so the branch can be run again.
                    Unzip(redisDest, AppContext.ApplicationPath, ExtractExistingFileAction.OverwriteSilently);
                    Logger.LogToFile("Redis installation file extracted...");


                    //start redis server msi
                    Logger.LogToFile("Installing Redis...");
                    this.lblStatus.Text = "Installing...";
                    ProcessStartInfo startInfoExe = new ProcessStartInfo();
                    startInfoExe.FileName = "msiexec";
                    // The MSI path is relative, so msiexec resolves it against the directory it
                    // starts in. No working directory is set, so the package is found only when
                    // the current directory is the application path. 6379 is Redis's usual default
                    // port.
                    startInfoExe.Arguments = string.Format(" /quiet /i RedisSetup\\Redis-x64-3.2.100.msi PORT=6379 ADD_FIREWALL_RULE=1");

                    Process exeProcess = new Process();
                    exeProcess.StartInfo = startInfoExe;
                    // The runas verb asks Windows for elevation. It takes effect only when the
                    // process is started through the shell, which is the ProcessStartInfo default
                    // on .NET Framework.
                    exeProcess.StartInfo.Verb = "runas";

                    exeProcess.Start();
                    Logger.LogToFile("Redis installation started...");

                    // Blocks until the installer exits. Its exit code is not read, so success here
                    // means only that the process started and ended without an exception.
                    exeProcess.WaitForExit();
                    Logger.LogToFile("Redis installation exited.");

                    DirectoryInfo parentInfo = new DirectoryInfo(AppContext.ApplicationPath);
                    // Web.config is looked for in a WebAPI folder one directory above the
                    // application path. Parent is null at a drive root, which would throw and end
                    // up in the catch below.
                    string parentDir = parentInfo.Parent.FullName;

                    string filePath = System.IO.Path.Combine(parentDir, "WebAPI\\Web.config");
                    XDocument webConfigXDoc = XDocument.Load(filePath);

                    //edit connectionstring with redis
                    XElement redisConnectionElement = webConfigXDoc
                                                          .Descendants("connectionStrings")
                                                          .Descendants("add")
                                                          .Where(o => o.Attribute("name").Value == "Tordarix.Redis.Cache")
                                                          .FirstOrDefault();
                    // The cache entry is matched by its name attribute. If found, only its
                    // connectionString changes; otherwise a new add element is appended. Either
                    // way the file is saved, so running this twice leaves a single entry pointing
                    // at the local Redis port.
                    string connectionValue = @"localhost:6379";

                    if (redisConnectionElement == null)
                    {
                        redisConnectionElement = new XElement("add",
                        new XAttribute("name", @"Tordarix.Redis.Cache"),
                        new XAttribute("connectionString", connectionValue));
                        // FirstOrDefault is null when the file has no connectionStrings section.
                        // The resulting exception is handled by the same catch as a download
                        // error.
                        webConfigXDoc.Descendants("connectionStrings").FirstOrDefault().Add(redisConnectionElement);
                        webConfigXDoc.Save(filePath);
                    }
                    else
                    {
                        redisConnectionElement.Attribute("connectionString").Value = connectionValue;
                        webConfigXDoc.Save(filePath);
                    }
                    result = true;

                    this.lblStatus.Text = "";
                }
                catch (Exception)
                {
                    // Every step of this branch shares this handler, so an extraction, install or
                    // config error also shows the download-failure message and returns false. The
                    // exception itself is not logged here.
                    this.lblStatus.Text = "Installation failed.";
                    Logger.LogToFile("Installation failed.");
                    Program.ShowMessage(string.Format("Could not download Redis installation files.\n\n" +
                    "Please download the file manually from following locations, " +
                    "unzip to application location (\\Shared folder) and then restart AutoUpdate." +
                    "\n\n" +
                    "https://support.tordarix.in/downloads/current/RedisSetup_1.0.zip" +
                    "\n\n" +
                    "Click CTRL+C to copy this message and paste into Notepad to copy the locations."), MessageBoxIcon.Exclamation);
                    result = false;
                }
            }
            else if (requirementCode.ToUpper() == "VC++")
            {
                this.lblStatus.Text = "";
                // Runs the downloaded redistributable straight from the temp path with quiet
                // install switches. Unlike the Redis branch, nothing is extracted and no config is
                // edited.
                string vcSrc = "vcredist_x64.exe";
                string vcDest = System.IO.Path.Combine(AppContext.ApplicationTempPath, "vcredist_x64.exe");
                DownloaderHTTP downloader = new DownloaderHTTP(@"https://support.tordarix.in/downloads/current/", "", "");
                downloader.ResponseTimeout = 120;
                downloader.ActionTimeout = 1800; //30 minutes
                try
                {
                    //Download the file
                    Logger.LogToFile("Downloading VC++ installation file...");
                    this.lblStatus.Text = "Downloading...";
                    downloader.Download(vcSrc, vcDest, false);
                    Logger.LogToFile("VC++ installation file downloaded...");



                    Logger.LogToFile("Installing VC++...");
                    this.lblStatus.Text = "Installing...";
                    ProcessStartInfo startInfoExe = new ProcessStartInfo();
                    startInfoExe.FileName = vcDest;
                    startInfoExe.Arguments = " /install /quiet";

                    Process exeProcess = new Process();
                    exeProcess.StartInfo = startInfoExe;

                    exeProcess.Start();
                    Logger.LogToFile("VC++ installation started...");

                    exeProcess.WaitForExit();
                    Logger.LogToFile("VC++ installation exited.");

                    result = true;
                    this.lblStatus.Text = "";
                }
                catch (Exception)
                {
                    this.lblStatus.Text = "Installation failed.";
                    Logger.LogToFile("Installation failed.");
                    result = false;
                    Program.ShowMessage(string.Format("Could not download VC++ runtime installation files.\n\n" +
                    "Please download the file manually from following locations, " +
                    "unzip to application location (\\Shared folder) and then restart AutoUpdate." +
                    "\n\n" +
                    "https://support.tordarix.in/downloads/current/vcredist_x64.exe" +
                    "\n\n" +
                    "Click CTRL+C to copy this message and paste into Notepad to copy the locations."), MessageBoxIcon.Exclamation);
                }
            }
            else if (requirementCode.ToUpper() == "VC++2015")
            {
                this.lblStatus.Text = "";
                string vcSrc = "vc2015redist_x64.exe";
                string vcDest = System.IO.Path.Combine(AppContext.ApplicationTempPath, "vc2015redist_x64.exe");
                DownloaderHTTP downloader = new DownloaderHTTP(@"https://support.tordarix.in/downloads/current/", "", "");
                downloader.ResponseTimeout = 120;
                downloader.ActionTimeout = 1800; //30 minutes
                try
                {
                    //Download the file
                    Logger.LogToFile("Downloading VC++ 2015 installation file...");
                    this.lblStatus.Text = "Downloading...";
                    downloader.Download(vcSrc, vcDest, false);
                    Logger.LogToFile("VC++ 2015 installation file downloaded...");

                    Logger.LogToFile("Installing VC++ 2015...");
                    this.lblStatus.Text = "Installing...";
                    ProcessStartInfo startInfoExe = new ProcessStartInfo();
                    startInfoExe.FileName = vcDest;
                    startInfoExe.Arguments = " /install /quiet";

                    Process exeProcess = new Process();
                    exeProcess.StartInfo = startInfoExe;

                    exeProcess.Start();
                    Logger.LogToFile("VC++ 2015 installation started...");

                    exeProcess.WaitForExit();
                    Logger.LogToFile("VC++ 2015 installation exited.");

                    result = true;
                    // Unlike the VC++ branch, success leaves a completion message in the label,
                    // and failure logs the exception text.
                    this.lblStatus.Text = "VC++ 2015 Installation Done";
                }
                catch (Exception ex)
                {
                    this.lblStatus.Text = "Installation failed.";
                    Logger.LogToFile("VC++ 2015 Installation failed. Err : " + ex.ToString());
                    result = false;
                    Program.ShowMessage(string.Format("Could not download VC++ 2015 runtime installation files.\n\n" +
                    "Please download the file manually from following locations, " +
                    "unzip to application location (\\Shared folder) and then restart AutoUpdate." +
                    "\n\n" +
                    "https://support.tordarix.in/downloads/current/vc2015redist_x64.exe" +
                    "\n\n" +
                    "Click CTRL+C to copy this message and paste into Notepad to copy the locations."), MessageBoxIcon.Exclamation);
                }
            }
            else if (requirementCode.ToUpper() == "COREAPPPOOL")
            {
                // Each IIS branch builds its own DotNetCoreInfraHandler and chains its checks with
                // &&. Evaluation stops at the first check that fails, and the pool is created only
                // when all five pass.
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNetCore3Version() &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()
                    )
                {
                    Logger.LogToFile("Start creating app pool");
                    //Create Application Pool
                    this.lblStatus.Text = "Creating Application Pool...";
                    // The pool runs as ApplicationPoolIdentity. result carries CreateAppPool's
                    // answer straight back to the caller.
                    result = dotNetCoreHandler.CreateAppPool("TordarixPOS", Microsoft.Web.Administration.ProcessModelIdentityType.ApplicationPoolIdentity);

                    Logger.LogToFile(string.Format("App pool creation status = {0}", result));

                    if (result)
                    {
                        this.lblStatus.Text = "Application Pool creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Application Pool creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    // The checks are called again just to build this log line, so the logged
                    // values come from a second evaluation. result stays false, so the row is
                    // marked failed and the second install stage is skipped.
                    Logger.LogToFile($"Failed to Create Web App setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "POSWEBAPP")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";
                // Creating the POS web app also needs its pool to exist. The COREAPPPOOL row must
                // therefore succeed first; otherwise the last check fails and nothing is created.
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNetCore3Version() &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation() &&
                    dotNetCoreHandler.CheckAppPoolExistence("TordarixPOS"))
                {
                    Logger.LogToFile("Start creating web application...");
                    //Create Web Application
                    this.lblStatus.Text = "Creating Web Application...";
                    // CreateWebApp takes the application name first and the pool name second.
                    result = dotNetCoreHandler.CreateWebApp("POS", "TordarixPOS");

                    Logger.LogToFile(string.Format("Web Application creation status = {0}", result));

                    if (result)
                    {
                        this.lblStatus.Text = "Web Application creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Web Application creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create Web App setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()} App Pool Existence {dotNetCoreHandler.CheckAppPoolExistence("TordarixPOS")}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "COREAPPPOOL_FINANCE")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";

                // Same checks and flow as COREAPPPOOL, but for the finance pool. FINANCEAPI below
                // depends on this pool existing.
                if (dotNetCoreHandler.ValidateOSVersion() &&
                   dotNetCoreHandler.ValidateIISVersion() &&
                   dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                   dotNetCoreHandler.ValidateDotNetCore3Version() &&
                   dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()
                   )
                {
                    Logger.LogToFile("Start creating TordarixDotNetCoreFinance app pool");
                    //Create Application Pool
                    this.lblStatus.Text = "Creating Application Pool...";
                    result = dotNetCoreHandler.CreateAppPool("TordarixFinance", Microsoft.Web.Administration.ProcessModelIdentityType.ApplicationPoolIdentity);

                    Logger.LogToFile($"App pool TordarixDotNetCoreFinance creation status = {result}");

                    if (result)
                    {
                        this.lblStatus.Text = "Application Pool creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Application Pool creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create TordarixDotNetCoreFinance app pool setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "FINANCEAPI")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";
                // Needs the finance pool, so COREAPPPOOL_FINANCE has to succeed before this row
                // can.
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNetCore3Version() &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation() &&
                    dotNetCoreHandler.CheckAppPoolExistence("TordarixFinance"))
                {
                    Logger.LogToFile("Start creating web application...");
                    //Create Web Application
                    this.lblStatus.Text = "Creating Web Application...";
                    result = dotNetCoreHandler.CreateWebApp("Finance", "TordarixFinance");

                    Logger.LogToFile(string.Format("Finance Web Application creation status = {0}", result));

                    if (result)
                    {
                        this.lblStatus.Text = "Web Application creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Web Application creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create Finance Web App setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()} App Pool Existence {dotNetCoreHandler.CheckAppPoolExistence("TordarixFinance")}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "COREAPPPOOL_TORDARIXAPI")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";

                string netFxPath;
                // This pool's checks use the .NET 5 and .NET Framework 4.7.2 validations in place
                // of the .NET Core 3 one.
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNet5Version() &&
                    dotNetCoreHandler.ValidateDotNet4_7_2_Version(out netFxPath) &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()
                    )
                {
                    Logger.LogToFile("Start creating TordarixAPICore app pool");
                    //Create Application Pool
                    this.lblStatus.Text = "Creating Application Pool...";
                    // Unlike the POS and finance pools, this one runs as LocalSystem.
                    result = dotNetCoreHandler.CreateAppPool("TordarixAPICore", Microsoft.Web.Administration.ProcessModelIdentityType.LocalSystem);

                    Logger.LogToFile($"App pool TordarixDotNetCoreFinance creation status = {result}");

                    if (result)
                    {
                        this.lblStatus.Text = "Application Pool creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Application Pool creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create TordarixAPICore app pool setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "TORDARIXAPI")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";

                string netFxPath;
                // Requires the LocalSystem API pool created by the branch above, so that row has
                // to be installed first.
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNet5Version() &&
                    dotNetCoreHandler.ValidateDotNet4_7_2_Version(out netFxPath) &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation() &&
                    dotNetCoreHandler.CheckAppPoolExistence("TordarixAPICore"))
                {
                    Logger.LogToFile("Start creating web application...");
                    //Create Web Application
                    this.lblStatus.Text = "Creating Web Application...";
                    result = dotNetCoreHandler.CreateWebApp("TordarixAPI", "TordarixAPICore");

                    Logger.LogToFile(string.Format("Finance Web Application creation status = {0}", result));

                    if (result)
                    {
                        this.lblStatus.Text = "Web Application creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Web Application creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create TordarixAPI Web App setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()} App Pool Existence {dotNetCoreHandler.CheckAppPoolExistence("TordarixDotNetCore")}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "TORDARIXPUBLICAPI")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";

                // This branch checks for .NET 8. Unlike the other web app branches, it does not
                // require the pool up front: it creates the pool named by Utility.webappPoolName
                // when it is missing.
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNet8Version() &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation())
                {
                    bool appPoolExists = dotNetCoreHandler.CheckAppPoolExistence(Utility.webappPoolName);
                    if (!appPoolExists)
                    {
                        Logger.LogToFile("Creating TordarixAPICore App pool.");
                        appPoolExists = dotNetCoreHandler.CreateAppPool(Utility.webappPoolName, Microsoft.Web.Administration.ProcessModelIdentityType.ApplicationPoolIdentity);
                        Logger.LogToFile($"Created TordarixAPICore App pool with status = {appPoolExists}.");
                    }

                    Logger.LogToFile("Start creating web application...");
                    //Create Web Application
                    this.lblStatus.Text = "Creating Web Application...";
                    // The web app is created whether or not pool creation succeeded. result
                    // reflects only this call, which also sets up the virtual directory named in
                    // Utility.
                    result = dotNetCoreHandler.CreateWebAppWithVirtualDirectory(Utility.webappName, Utility.webappPoolName, Utility.virtualDirectoryName);

                    Logger.LogToFile(string.Format("Core 8 Web Application creation status = {0}", result));

                    if (result)
                    {
                        this.lblStatus.Text = "Web Application creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Web Application creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create TordarixAPI Web App setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNet8Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()} App Pool Existence {dotNetCoreHandler.CheckAppPoolExistence(Utility.webappPoolName)}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "COREAPPPOOL_DATASYNCAPI")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";
                string netFxPath;
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNet5Version() &&
                    dotNetCoreHandler.ValidateDotNet4_7_2_Version(out netFxPath) &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()
                    )
                {
                    Logger.LogToFile("Start creating LiveSyncAPICore pool");
                    //Create Application Pool
                    this.lblStatus.Text = "Creating Application Pool...";
                    // The data sync pool also runs as LocalSystem. The DATASYNC branch requires it
                    // to exist.
                    result = dotNetCoreHandler.CreateAppPool("LiveSyncAPICore", Microsoft.Web.Administration.ProcessModelIdentityType.LocalSystem);

                    Logger.LogToFile($"App pool LiveSyncAPICore creation status = {result}");

                    if (result)
                    {
                        this.lblStatus.Text = "Application Pool creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Application Pool creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create LiveSyncAPICore app pool setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "DATASYNC")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";
                string netFxPath;
                // Requires the pool from COREAPPPOOL_DATASYNCAPI, so that row must be installed
                // before this one.
                if (dotNetCoreHandler.ValidateOSVersion() &&
                    dotNetCoreHandler.ValidateIISVersion() &&
                    dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                    dotNetCoreHandler.ValidateDotNet5Version() &&
                    dotNetCoreHandler.ValidateDotNet4_7_2_Version(out netFxPath) &&
                    dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation() &&
                    dotNetCoreHandler.CheckAppPoolExistence("LiveSyncAPICore"))
                {
                    Logger.LogToFile("Start creating web application...");
                    //Create Web Application
                    this.lblStatus.Text = "Creating Web Application...";
                    result = dotNetCoreHandler.CreateWebApp("LiveSync", "LiveSyncAPICore");

                    Logger.LogToFile(string.Format("LiveSync Web Application creation status = {0}", result));

                    if (result)
                    {
                        this.lblStatus.Text = "Web Application creation done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Web Application creation failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create LiveSync Web App setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()} App Pool Existence {dotNetCoreHandler.CheckAppPoolExistence("LiveSyncAPICore")}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }
            }
            else if (requirementCode.ToUpper() == "COREAPPRESTRUCTURE")
            {
                // Re-structure POS and Finance AppPool and tagging
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";

                if (dotNetCoreHandler.ValidateOSVersion() &&
                   dotNetCoreHandler.ValidateIISVersion() &&
                   dotNetCoreHandler.ValidateVCPlusPlus2015Installation() &&
                   dotNetCoreHandler.ValidateDotNetCore3Version() &&
                   dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()
                   )
                {
                    Logger.LogToFile("Start app restructuring.");
                    this.lblStatus.Text = "Restructuring IIS Core Application(s)...";

                    // Finance Handling
                    bool isFinanceAppPoolCreated = dotNetCoreHandler.CheckAppPoolExistence("TordarixFinance");
                    // An existing finance pool counts as done, and its site is left as it is. Only
                    // a newly created pool triggers moving the Finance site onto it, and a failed
                    // move turns the flag false.
                    if (!isFinanceAppPoolCreated)
                    {
                        Logger.LogToFile("Creating TordarixFinance App pool.");
                        isFinanceAppPoolCreated = dotNetCoreHandler.CreateAppPool("TordarixFinance", Microsoft.Web.Administration.ProcessModelIdentityType.ApplicationPoolIdentity);
                        Logger.LogToFile($"Created TordarixFinance App pool with status = {isFinanceAppPoolCreated}.");

                        if (isFinanceAppPoolCreated)
                        {
                            isFinanceAppPoolCreated = dotNetCoreHandler.UpdateSiteAppPoolName("Finance", "TordarixFinance");
                            Logger.LogToFile($"Tagged 'Finance' to new app pool 'TordarixFinance' with status = {isFinanceAppPoolCreated}.");
                        }
                    }

                    // POS Handling
                    bool isPosAppPoolCreated = dotNetCoreHandler.CheckAppPoolExistence("TordarixPOS");
                    // POS follows the same rule as finance: an existing pool counts as done, and a
                    // new pool is followed by moving the POS site onto it.
                    if (!isPosAppPoolCreated)
                    {
                        Logger.LogToFile("Creating TordarixPOS App pool.");
                        isPosAppPoolCreated = dotNetCoreHandler.CreateAppPool("TordarixPOS", Microsoft.Web.Administration.ProcessModelIdentityType.ApplicationPoolIdentity);
                        Logger.LogToFile($"Created TordarixPOS App pool with status = {isPosAppPoolCreated}.");

                        if (isPosAppPoolCreated)
                        {
                            isPosAppPoolCreated = dotNetCoreHandler.UpdateSiteAppPoolName("POS", "TordarixPOS");
                            Logger.LogToFile($"Tagged 'POS' to new app pool 'TordarixPOS' with status = {isPosAppPoolCreated}.");
                        }
                    }

                    // Both must end true. For example, finance pool already present (true) and POS
                    // pool created but the POS site move failing (false) gives false. The label
                    // then reports a failed restructuring even though the new pool exists.
                    result = isFinanceAppPoolCreated && isPosAppPoolCreated;

                    if (result)
                    {
                        this.lblStatus.Text = "Application(s) restructuring done.";
                    }
                    else
                    {
                        this.lblStatus.Text = "Application(s) restructuring failed. Please contact Support for further assistance.";
                    }
                }
                else
                {
                    Logger.LogToFile($"Failed to Create TordarixDotNetCoreFinance app pool setup. OS {dotNetCoreHandler.ValidateOSVersion()} IIS {dotNetCoreHandler.ValidateIISVersion()} .NET{dotNetCoreHandler.ValidateDotNetCore3Version()} Hosting Bundle{dotNetCoreHandler.ValidateIISDotNetCoreHostingBundleInstallation()}");

                    this.lblStatus.Text = "Some dependencies for installing this pre-requisite were not found in your system. Installation failed. \n\nPlease visit KB link or contact Support.";
                }

            }
            else if (requirementCode.ToUpper() == "ALLNETAPIAPPPOOLIDENTITY")
            {
                DotNetCoreInfraHandler dotNetCoreHandler = new DotNetCoreInfraHandler();
                this.lblStatus.Text = "";


                Logger.LogToFile("Change App pool identity.");
                this.lblStatus.Text = "Change App pool identity...";


                // WebAPI Handling
                Logger.LogToFile("START: Set 'LocalSystem' identity for WebAPI site's app pool.");
                // No environment checks run here; the outcome is whatever
                // UpdateAllNetFWAppPoolIdentityToLocalSystem returns.
                result = dotNetCoreHandler.UpdateAllNetFWAppPoolIdentityToLocalSystem();
                Logger.LogToFile("END: Set 'LocalSystem' identity for WebAPI site's app pool.");

                if (result)
                {
                    this.lblStatus.Text = "WebAPI's Application pool indentity has been change to 'LocalSystem'.";
                }
                else
                {
                    Logger.LogToFile("Failed to set WebAPI's Application pool indentity model to 'LocalSystem'.");
                    this.lblStatus.Text = "Failed to update WebAPI's Application pool indentity. \n\nPlease visit KB link or contact Support.";
                }

            }
            else if (requirementCode.ToUpper() == "DOTNETCORE8022")
            {
                this.lblStatus.Text = "";
                // Downloads the hosting bundle installer and runs it with quiet install switches,
                // in the same way as the VC++ 2015 branch.
                string hostingBundleSource = "dotnet-hosting-8.0.22-win.exe";
                string hostingBundleDestination = System.IO.Path.Combine(AppContext.ApplicationTempPath, "dotnet-hosting-8.0.22-win.exe");
                DownloaderHTTP downloader = new DownloaderHTTP(@"https://support.tordarix.in/downloads/current/", "", "");
                downloader.ResponseTimeout = 120;
                downloader.ActionTimeout = 1800; //30 minutes
                try
                {
                    //Download the file
                    Logger.LogToFile("Downloading .Net8 Runtime installation file...");
                    this.lblStatus.Text = "Downloading...";
                    downloader.Download(hostingBundleSource, hostingBundleDestination, false);
                    Logger.LogToFile(".Net8 Runtime installation file downloaded...");


                    Logger.LogToFile("Installing .Net8 Runtime...");
                    this.lblStatus.Text = "Installing...";
                    ProcessStartInfo startInfoExe = new ProcessStartInfo();
                    startInfoExe.FileName = hostingBundleDestination;
                    startInfoExe.Arguments = " /install /quiet";

                    Process exeProcess = new Process();
                    exeProcess.StartInfo = startInfoExe;

                    exeProcess.Start();
                    Logger.LogToFile(".Net8 Runtime installation started...");

                    exeProcess.WaitForExit();
                    Logger.LogToFile(".Net8 Runtime installation exited.");

                    // As in the other installer branches, success means only that the process ran
                    // to exit without an exception.
                    result = true;
                    this.lblStatus.Text = ".Net8 Runtime Installation Done";
                }
                catch (Exception ex)
                {
                    this.lblStatus.Text = "Installation failed.";
                    Logger.LogToFile(".Net8 Runtime Installation failed. Err : " + ex.ToString());
                    result = false;
                    Program.ShowMessage(string.Format("Could not download .Net8 Runtime runtime installation files.\n\n" +
                    "Please download the file manually from following locations, " +
                    "unzip to application location (\\Shared folder) and then restart AutoUpdate." +
                    "\n\n" +
                    "https://support.tordarix.in/downloads/current/dotnet-hosting-8.0.22-win.exe" +
                    "\n\n" +
                    "Click CTRL+C to copy this message and paste into Notepad to copy the locations."), MessageBoxIcon.Exclamation);
                }
            }
            // Each branch sets result to true only on its own success path, so every other path
            // returns the initial false.
            return result;
        }
    }
}
