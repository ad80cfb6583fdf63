namespace HOAutoUpdate2_PG
{
	partial class TordarixUpdater
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.pnlRight = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.lblCurrentDBVersionCaption = new System.Windows.Forms.Label();
			this.lblCurrentDBVersion = new System.Windows.Forms.Label();
			this.lblCurrentSWVersionCaption = new System.Windows.Forms.Label();
			this.lblCurrentSWVersion = new System.Windows.Forms.Label();
			this.lblSwSerialCaption = new System.Windows.Forms.Label();
			this.lblSwSerial = new System.Windows.Forms.Label();
			this.lblCurrentFTPHostInUseCaption = new System.Windows.Forms.Label();
			this.lblCurrentFTPHostInUse = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.pnlSystemBusy = new System.Windows.Forms.Panel();
			this.lblSystemBusy = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tpUpdateDatabase = new System.Windows.Forms.TabPage();
			this.tpUpdateSoftware = new System.Windows.Forms.TabPage();
			this.tpDownloadDependency = new System.Windows.Forms.TabPage();
			this.tpCustomPatches = new System.Windows.Forms.TabPage();
			this.tpServices = new System.Windows.Forms.TabPage();
			this.tpTools = new System.Windows.Forms.TabPage();
			this.pnlDBUpdateDescription = new System.Windows.Forms.Panel();
			this.pnlSWUpdateDescription = new System.Windows.Forms.Panel();
			this.pnlApplyPatch = new System.Windows.Forms.Panel();
			this.pnlCustomPatches = new System.Windows.Forms.Panel();
			this.pnlServices = new System.Windows.Forms.Panel();
			this.pnlToolsDescription = new System.Windows.Forms.Panel();
			this.dgvUpdates = new System.Windows.Forms.DataGridView();
			this.lblDBUpdateDescription = new System.Windows.Forms.Label();
			this.btnCheckForDBUpdates = new System.Windows.Forms.Button();
			this.btnDownloadAndApplyDBUpdates = new System.Windows.Forms.Button();
			this.lblApplicableUpdateCountCaption = new System.Windows.Forms.Label();
			this.lblApplicableUpdateCount = new System.Windows.Forms.Label();
			this.lblAppliedUpdateCountCaption = new System.Windows.Forms.Label();
			this.lblAppliedUpdateCount = new System.Windows.Forms.Label();
			this.lblDownloadSW = new System.Windows.Forms.Label();
			this.lblSW_xOfy_Text = new System.Windows.Forms.Label();
			this.pgrDownloadSW = new System.Windows.Forms.ProgressBar();
			this.lblApplySW = new System.Windows.Forms.Label();
			this.pgrApplySW = new System.Windows.Forms.ProgressBar();
			this.pictInfo = new System.Windows.Forms.PictureBox();
			this.pictExclamation = new System.Windows.Forms.PictureBox();
			this.lblUpdateSWNotification = new System.Windows.Forms.Label();
			this.lblUpdateSWNote = new System.Windows.Forms.Label();
			this.btnDownloadSW = new System.Windows.Forms.Button();
			this.dgvTP = new System.Windows.Forms.DataGridView();
			this.lblDownloadTP = new System.Windows.Forms.Label();
			this.lblTP_xOfy_Text = new System.Windows.Forms.Label();
			this.pgrDownloadTP = new System.Windows.Forms.ProgressBar();
			this.lblApplyTP = new System.Windows.Forms.Label();
			this.pgrApplyTP = new System.Windows.Forms.ProgressBar();
			this.lblApplyPatchDescription = new System.Windows.Forms.Label();
			this.chkTPFiles = new System.Windows.Forms.CheckBox();
			this.btnCheckTPUpdates = new System.Windows.Forms.Button();
			this.btnDownloadTP = new System.Windows.Forms.Button();
			this.lblApplicableTPUpdateCountCaption = new System.Windows.Forms.Label();
			this.lblApplicableTPUpdateCount = new System.Windows.Forms.Label();
			this.lblCustomPatch = new System.Windows.Forms.Label();
			this.txtCustomPatch = new System.Windows.Forms.TextBox();
			this.btnCustomPatchBrowse = new System.Windows.Forms.Button();
			this.btnApplyCustomPatch = new System.Windows.Forms.Button();
			this.lblCustomPatchesDescription = new System.Windows.Forms.Label();
			this.chkSelectAll = new System.Windows.Forms.CheckBox();
			this.dgvServices = new System.Windows.Forms.DataGridView();
			this.lblProcesses = new System.Windows.Forms.Label();
			this.dgvProcesses = new System.Windows.Forms.DataGridView();
			this.btnStartService = new System.Windows.Forms.Button();
			this.btnStopService = new System.Windows.Forms.Button();
			this.btnKillProcesses = new System.Windows.Forms.Button();
			this.btnRefreshAll = new System.Windows.Forms.Button();
			this.lblSharedModeActive = new System.Windows.Forms.Label();
			this.lblSharedModeNonActive = new System.Windows.Forms.Label();
			this.lblSharePath = new System.Windows.Forms.Label();
			this.lnkRemoveFolderShare = new System.Windows.Forms.LinkLabel();
			this.lnkCreateFolderShare = new System.Windows.Forms.LinkLabel();
			this.grpMirror = new System.Windows.Forms.GroupBox();
			this.rbtnFTPMirror1 = new System.Windows.Forms.RadioButton();
			this.rbtnFTPMirror2 = new System.Windows.Forms.RadioButton();
			this.rbtnFTPMirror3 = new System.Windows.Forms.RadioButton();
			this.rbtnFTPIniFile = new System.Windows.Forms.RadioButton();
			this.lblTimeout = new System.Windows.Forms.Label();
			this.nudTimeout = new System.Windows.Forms.NumericUpDown();
			this.lblDBUpdatePath = new System.Windows.Forms.Label();
			this.txtDBUpdatePath = new System.Windows.Forms.TextBox();
			this.btnDBUpdatePath = new System.Windows.Forms.Button();
			this.lblSWUpdatePath = new System.Windows.Forms.Label();
			this.txtSWUpdatePath = new System.Windows.Forms.TextBox();
			this.btnSWUpdatePath = new System.Windows.Forms.Button();
			this.lblTPUpdatePath = new System.Windows.Forms.Label();
			this.txtTPUpdatePath = new System.Windows.Forms.TextBox();
			this.btnTPUpdatePath = new System.Windows.Forms.Button();
			this.lblScriptRunOutputPath = new System.Windows.Forms.Label();
			this.txtScriptRunOutputPath = new System.Windows.Forms.TextBox();
			this.btnScriptRunOutputPath = new System.Windows.Forms.Button();
			this.lblToolsDescription = new System.Windows.Forms.Label();
			this.lnkCheckNewAutoUpdate = new System.Windows.Forms.LinkLabel();
			this.colSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCP = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDBPatch = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFilePatch = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colReleaseDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTPName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTPSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTPModified = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTPStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colServiceSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colServiceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colServiceDisplayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colServiceStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colProcessId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colProcessName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colProcessFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bsUpdates = new System.Windows.Forms.BindingSource(this.components);
			this.bsThirdPartyFileList = new System.Windows.Forms.BindingSource(this.components);
			this.bsServices = new System.Windows.Forms.BindingSource(this.components);
			this.bsRunningProcesses = new System.Windows.Forms.BindingSource(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dgvUpdates)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictExclamation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvTP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvServices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bsUpdates)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bsThirdPartyFileList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bsServices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bsRunningProcesses)).BeginInit();
			this.pnlBottom.SuspendLayout();
			this.pnlRight.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.pnlSystemBusy.SuspendLayout();
			this.tpUpdateDatabase.SuspendLayout();
			this.tpUpdateSoftware.SuspendLayout();
			this.tpDownloadDependency.SuspendLayout();
			this.tpCustomPatches.SuspendLayout();
			this.tpServices.SuspendLayout();
			this.tpTools.SuspendLayout();
			this.pnlDBUpdateDescription.SuspendLayout();
			this.pnlSWUpdateDescription.SuspendLayout();
			this.pnlApplyPatch.SuspendLayout();
			this.pnlCustomPatches.SuspendLayout();
			this.pnlServices.SuspendLayout();
			this.pnlToolsDescription.SuspendLayout();
			this.grpMirror.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnClose);
			this.pnlBottom.Controls.Add(this.lblCurrentFTPHostInUse);
			this.pnlBottom.Controls.Add(this.lblCurrentFTPHostInUseCaption);
			this.pnlBottom.Controls.Add(this.lblSwSerial);
			this.pnlBottom.Controls.Add(this.lblSwSerialCaption);
			this.pnlBottom.Controls.Add(this.lblCurrentSWVersion);
			this.pnlBottom.Controls.Add(this.lblCurrentSWVersionCaption);
			this.pnlBottom.Controls.Add(this.lblCurrentDBVersion);
			this.pnlBottom.Controls.Add(this.lblCurrentDBVersionCaption);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(884, 36);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.TabIndex = 0;
			this.pnlBottom.Resize += new System.EventHandler(this.pnlBottom_Resize);
			// 
			// pnlRight
			// 
			this.pnlRight.Controls.Add(this.pnlToolsDescription);
			this.pnlRight.Controls.Add(this.pnlServices);
			this.pnlRight.Controls.Add(this.pnlCustomPatches);
			this.pnlRight.Controls.Add(this.pnlApplyPatch);
			this.pnlRight.Controls.Add(this.pnlSWUpdateDescription);
			this.pnlRight.Controls.Add(this.pnlDBUpdateDescription);
			this.pnlRight.Controls.Add(this.pnlSystemBusy);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(225, 525);
			this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlRight.TabIndex = 1;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpUpdateDatabase);
			this.tabControl1.Controls.Add(this.tpUpdateSoftware);
			this.tabControl1.Controls.Add(this.tpDownloadDependency);
			this.tabControl1.Controls.Add(this.tpCustomPatches);
			this.tabControl1.Controls.Add(this.tpServices);
			this.tabControl1.Controls.Add(this.tpTools);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.Size = new System.Drawing.Size(659, 525);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.TabIndex = 2;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// lblCurrentDBVersionCaption
			// 
			this.lblCurrentDBVersionCaption.Location = new System.Drawing.Point(8, 10);
			this.lblCurrentDBVersionCaption.Name = "lblCurrentDBVersionCaption";
			this.lblCurrentDBVersionCaption.Size = new System.Drawing.Size(80, 16);
			this.lblCurrentDBVersionCaption.Text = "DB version:";
			this.lblCurrentDBVersionCaption.TabIndex = 3;
			// 
			// lblCurrentDBVersion
			// 
			this.lblCurrentDBVersion.Location = new System.Drawing.Point(90, 10);
			this.lblCurrentDBVersion.Name = "lblCurrentDBVersion";
			this.lblCurrentDBVersion.Size = new System.Drawing.Size(62, 16);
			this.lblCurrentDBVersion.Text = "";
			this.lblCurrentDBVersion.TabIndex = 4;
			// 
			// lblCurrentSWVersionCaption
			// 
			this.lblCurrentSWVersionCaption.Location = new System.Drawing.Point(156, 10);
			this.lblCurrentSWVersionCaption.Name = "lblCurrentSWVersionCaption";
			this.lblCurrentSWVersionCaption.Size = new System.Drawing.Size(80, 16);
			this.lblCurrentSWVersionCaption.Text = "SW version:";
			this.lblCurrentSWVersionCaption.TabIndex = 5;
			// 
			// lblCurrentSWVersion
			// 
			this.lblCurrentSWVersion.Location = new System.Drawing.Point(238, 10);
			this.lblCurrentSWVersion.Name = "lblCurrentSWVersion";
			this.lblCurrentSWVersion.Size = new System.Drawing.Size(62, 16);
			this.lblCurrentSWVersion.Text = "";
			this.lblCurrentSWVersion.TabIndex = 6;
			// 
			// lblSwSerialCaption
			// 
			this.lblSwSerialCaption.Location = new System.Drawing.Point(304, 10);
			this.lblSwSerialCaption.Name = "lblSwSerialCaption";
			this.lblSwSerialCaption.Size = new System.Drawing.Size(45, 16);
			this.lblSwSerialCaption.Text = "Serial:";
			this.lblSwSerialCaption.TabIndex = 7;
			// 
			// lblSwSerial
			// 
			this.lblSwSerial.Location = new System.Drawing.Point(350, 10);
			this.lblSwSerial.Name = "lblSwSerial";
			this.lblSwSerial.Size = new System.Drawing.Size(90, 16);
			this.lblSwSerial.Text = "";
			this.lblSwSerial.TabIndex = 8;
			// 
			// lblCurrentFTPHostInUseCaption
			// 
			this.lblCurrentFTPHostInUseCaption.Location = new System.Drawing.Point(446, 10);
			this.lblCurrentFTPHostInUseCaption.Name = "lblCurrentFTPHostInUseCaption";
			this.lblCurrentFTPHostInUseCaption.Size = new System.Drawing.Size(48, 16);
			this.lblCurrentFTPHostInUseCaption.Text = "Mirror:";
			this.lblCurrentFTPHostInUseCaption.TabIndex = 9;
			// 
			// lblCurrentFTPHostInUse
			// 
			this.lblCurrentFTPHostInUse.Location = new System.Drawing.Point(496, 10);
			this.lblCurrentFTPHostInUse.Name = "lblCurrentFTPHostInUse";
			this.lblCurrentFTPHostInUse.Size = new System.Drawing.Size(290, 16);
			this.lblCurrentFTPHostInUse.Text = "";
			this.lblCurrentFTPHostInUse.TabIndex = 10;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(796, 5);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 26);
			this.btnClose.Text = "&Close";
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.TabIndex = 11;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// pnlSystemBusy
			// 
			this.pnlSystemBusy.Controls.Add(this.btnCancel);
			this.pnlSystemBusy.Controls.Add(this.lblSystemBusy);
			this.pnlSystemBusy.Location = new System.Drawing.Point(0, 425);
			this.pnlSystemBusy.Name = "pnlSystemBusy";
			this.pnlSystemBusy.Size = new System.Drawing.Size(225, 100);
			this.pnlSystemBusy.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlSystemBusy.Visible = false;
			this.pnlSystemBusy.TabIndex = 12;
			// 
			// lblSystemBusy
			// 
			this.lblSystemBusy.Location = new System.Drawing.Point(6, 6);
			this.lblSystemBusy.Name = "lblSystemBusy";
			this.lblSystemBusy.Size = new System.Drawing.Size(213, 56);
			this.lblSystemBusy.Text = "Please wait...";
			this.lblSystemBusy.TabIndex = 13;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(139, 66);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 26);
			this.btnCancel.Text = "C&ancel";
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tpUpdateDatabase
			// 
			this.tpUpdateDatabase.Controls.Add(this.dgvUpdates);
			this.tpUpdateDatabase.Location = new System.Drawing.Point(4, 25);
			this.tpUpdateDatabase.Name = "tpUpdateDatabase";
			this.tpUpdateDatabase.Size = new System.Drawing.Size(651, 496);
			this.tpUpdateDatabase.Text = "Database";
			this.tpUpdateDatabase.Padding = new System.Windows.Forms.Padding(3);
			this.tpUpdateDatabase.UseVisualStyleBackColor = true;
			this.tpUpdateDatabase.TabIndex = 15;
			// 
			// tpUpdateSoftware
			// 
			this.tpUpdateSoftware.Controls.Add(this.pgrApplySW);
			this.tpUpdateSoftware.Controls.Add(this.lblApplySW);
			this.tpUpdateSoftware.Controls.Add(this.pgrDownloadSW);
			this.tpUpdateSoftware.Controls.Add(this.lblSW_xOfy_Text);
			this.tpUpdateSoftware.Controls.Add(this.lblDownloadSW);
			this.tpUpdateSoftware.Location = new System.Drawing.Point(4, 25);
			this.tpUpdateSoftware.Name = "tpUpdateSoftware";
			this.tpUpdateSoftware.Size = new System.Drawing.Size(651, 496);
			this.tpUpdateSoftware.Text = "Software";
			this.tpUpdateSoftware.Padding = new System.Windows.Forms.Padding(3);
			this.tpUpdateSoftware.UseVisualStyleBackColor = true;
			this.tpUpdateSoftware.TabIndex = 16;
			// 
			// tpDownloadDependency
			// 
			this.tpDownloadDependency.Controls.Add(this.pgrApplyTP);
			this.tpDownloadDependency.Controls.Add(this.lblApplyTP);
			this.tpDownloadDependency.Controls.Add(this.pgrDownloadTP);
			this.tpDownloadDependency.Controls.Add(this.lblTP_xOfy_Text);
			this.tpDownloadDependency.Controls.Add(this.lblDownloadTP);
			this.tpDownloadDependency.Controls.Add(this.dgvTP);
			this.tpDownloadDependency.Location = new System.Drawing.Point(4, 25);
			this.tpDownloadDependency.Name = "tpDownloadDependency";
			this.tpDownloadDependency.Size = new System.Drawing.Size(651, 496);
			this.tpDownloadDependency.Text = "Dependencies";
			this.tpDownloadDependency.Padding = new System.Windows.Forms.Padding(3);
			this.tpDownloadDependency.UseVisualStyleBackColor = true;
			this.tpDownloadDependency.TabIndex = 17;
			// 
			// tpCustomPatches
			// 
			this.tpCustomPatches.Controls.Add(this.btnApplyCustomPatch);
			this.tpCustomPatches.Controls.Add(this.btnCustomPatchBrowse);
			this.tpCustomPatches.Controls.Add(this.txtCustomPatch);
			this.tpCustomPatches.Controls.Add(this.lblCustomPatch);
			this.tpCustomPatches.Location = new System.Drawing.Point(4, 25);
			this.tpCustomPatches.Name = "tpCustomPatches";
			this.tpCustomPatches.Size = new System.Drawing.Size(651, 496);
			this.tpCustomPatches.Text = "Custom Patches";
			this.tpCustomPatches.Padding = new System.Windows.Forms.Padding(3);
			this.tpCustomPatches.UseVisualStyleBackColor = true;
			this.tpCustomPatches.TabIndex = 18;
			// 
			// tpServices
			// 
			this.tpServices.Controls.Add(this.dgvProcesses);
			this.tpServices.Controls.Add(this.lblProcesses);
			this.tpServices.Controls.Add(this.dgvServices);
			this.tpServices.Controls.Add(this.chkSelectAll);
			this.tpServices.Location = new System.Drawing.Point(4, 25);
			this.tpServices.Name = "tpServices";
			this.tpServices.Size = new System.Drawing.Size(651, 496);
			this.tpServices.Text = "Services and Processes";
			this.tpServices.Padding = new System.Windows.Forms.Padding(3);
			this.tpServices.UseVisualStyleBackColor = true;
			this.tpServices.TabIndex = 19;
			// 
			// tpTools
			// 
			this.tpTools.Controls.Add(this.btnScriptRunOutputPath);
			this.tpTools.Controls.Add(this.txtScriptRunOutputPath);
			this.tpTools.Controls.Add(this.lblScriptRunOutputPath);
			this.tpTools.Controls.Add(this.btnTPUpdatePath);
			this.tpTools.Controls.Add(this.txtTPUpdatePath);
			this.tpTools.Controls.Add(this.lblTPUpdatePath);
			this.tpTools.Controls.Add(this.btnSWUpdatePath);
			this.tpTools.Controls.Add(this.txtSWUpdatePath);
			this.tpTools.Controls.Add(this.lblSWUpdatePath);
			this.tpTools.Controls.Add(this.btnDBUpdatePath);
			this.tpTools.Controls.Add(this.txtDBUpdatePath);
			this.tpTools.Controls.Add(this.lblDBUpdatePath);
			this.tpTools.Controls.Add(this.nudTimeout);
			this.tpTools.Controls.Add(this.lblTimeout);
			this.tpTools.Controls.Add(this.grpMirror);
			this.tpTools.Location = new System.Drawing.Point(4, 25);
			this.tpTools.Name = "tpTools";
			this.tpTools.Size = new System.Drawing.Size(651, 496);
			this.tpTools.Text = "Tools";
			this.tpTools.Padding = new System.Windows.Forms.Padding(3);
			this.tpTools.UseVisualStyleBackColor = true;
			this.tpTools.TabIndex = 20;
			// 
			// pnlDBUpdateDescription
			// 
			this.pnlDBUpdateDescription.Controls.Add(this.lblAppliedUpdateCount);
			this.pnlDBUpdateDescription.Controls.Add(this.lblAppliedUpdateCountCaption);
			this.pnlDBUpdateDescription.Controls.Add(this.lblApplicableUpdateCount);
			this.pnlDBUpdateDescription.Controls.Add(this.lblApplicableUpdateCountCaption);
			this.pnlDBUpdateDescription.Controls.Add(this.btnDownloadAndApplyDBUpdates);
			this.pnlDBUpdateDescription.Controls.Add(this.btnCheckForDBUpdates);
			this.pnlDBUpdateDescription.Controls.Add(this.lblDBUpdateDescription);
			this.pnlDBUpdateDescription.Location = new System.Drawing.Point(0, 0);
			this.pnlDBUpdateDescription.Name = "pnlDBUpdateDescription";
			this.pnlDBUpdateDescription.Size = new System.Drawing.Size(225, 425);
			this.pnlDBUpdateDescription.Visible = false;
			this.pnlDBUpdateDescription.TabIndex = 21;
			// 
			// pnlSWUpdateDescription
			// 
			this.pnlSWUpdateDescription.Controls.Add(this.btnDownloadSW);
			this.pnlSWUpdateDescription.Controls.Add(this.lblUpdateSWNote);
			this.pnlSWUpdateDescription.Controls.Add(this.lblUpdateSWNotification);
			this.pnlSWUpdateDescription.Controls.Add(this.pictExclamation);
			this.pnlSWUpdateDescription.Controls.Add(this.pictInfo);
			this.pnlSWUpdateDescription.Location = new System.Drawing.Point(0, 0);
			this.pnlSWUpdateDescription.Name = "pnlSWUpdateDescription";
			this.pnlSWUpdateDescription.Size = new System.Drawing.Size(225, 425);
			this.pnlSWUpdateDescription.Visible = false;
			this.pnlSWUpdateDescription.TabIndex = 22;
			// 
			// pnlApplyPatch
			// 
			this.pnlApplyPatch.Controls.Add(this.lblApplicableTPUpdateCount);
			this.pnlApplyPatch.Controls.Add(this.lblApplicableTPUpdateCountCaption);
			this.pnlApplyPatch.Controls.Add(this.btnDownloadTP);
			this.pnlApplyPatch.Controls.Add(this.btnCheckTPUpdates);
			this.pnlApplyPatch.Controls.Add(this.chkTPFiles);
			this.pnlApplyPatch.Controls.Add(this.lblApplyPatchDescription);
			this.pnlApplyPatch.Location = new System.Drawing.Point(0, 0);
			this.pnlApplyPatch.Name = "pnlApplyPatch";
			this.pnlApplyPatch.Size = new System.Drawing.Size(225, 425);
			this.pnlApplyPatch.Visible = false;
			this.pnlApplyPatch.TabIndex = 23;
			// 
			// pnlCustomPatches
			// 
			this.pnlCustomPatches.Controls.Add(this.lblCustomPatchesDescription);
			this.pnlCustomPatches.Location = new System.Drawing.Point(0, 0);
			this.pnlCustomPatches.Name = "pnlCustomPatches";
			this.pnlCustomPatches.Size = new System.Drawing.Size(225, 425);
			this.pnlCustomPatches.Visible = false;
			this.pnlCustomPatches.TabIndex = 24;
			// 
			// pnlServices
			// 
			this.pnlServices.Controls.Add(this.lnkCreateFolderShare);
			this.pnlServices.Controls.Add(this.lnkRemoveFolderShare);
			this.pnlServices.Controls.Add(this.lblSharePath);
			this.pnlServices.Controls.Add(this.lblSharedModeNonActive);
			this.pnlServices.Controls.Add(this.lblSharedModeActive);
			this.pnlServices.Controls.Add(this.btnRefreshAll);
			this.pnlServices.Controls.Add(this.btnKillProcesses);
			this.pnlServices.Controls.Add(this.btnStopService);
			this.pnlServices.Controls.Add(this.btnStartService);
			this.pnlServices.Location = new System.Drawing.Point(0, 0);
			this.pnlServices.Name = "pnlServices";
			this.pnlServices.Size = new System.Drawing.Size(225, 425);
			this.pnlServices.Visible = false;
			this.pnlServices.TabIndex = 25;
			// 
			// pnlToolsDescription
			// 
			this.pnlToolsDescription.Controls.Add(this.lnkCheckNewAutoUpdate);
			this.pnlToolsDescription.Controls.Add(this.lblToolsDescription);
			this.pnlToolsDescription.Location = new System.Drawing.Point(0, 0);
			this.pnlToolsDescription.Name = "pnlToolsDescription";
			this.pnlToolsDescription.Size = new System.Drawing.Size(225, 425);
			this.pnlToolsDescription.Visible = false;
			this.pnlToolsDescription.TabIndex = 26;
			// 
			// dgvUpdates
			// 
			this.dgvUpdates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colSelected, this.colVersion, this.colCP, this.colDBPatch, this.colFilePatch, this.colReleaseDate, this.colDescription, this.colStatus });
			this.dgvUpdates.Location = new System.Drawing.Point(3, 3);
			this.dgvUpdates.Name = "dgvUpdates";
			this.dgvUpdates.Size = new System.Drawing.Size(645, 490);
			this.dgvUpdates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvUpdates.AutoGenerateColumns = false;
			this.dgvUpdates.AllowUserToAddRows = false;
			this.dgvUpdates.AllowUserToDeleteRows = false;
			this.dgvUpdates.RowHeadersVisible = false;
			this.dgvUpdates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvUpdates.DataSource = this.bsUpdates;
			this.dgvUpdates.TabIndex = 27;
			this.dgvUpdates.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvUpdates_CellContentClick);
			// 
			// lblDBUpdateDescription
			// 
			this.lblDBUpdateDescription.Location = new System.Drawing.Point(6, 8);
			this.lblDBUpdateDescription.Name = "lblDBUpdateDescription";
			this.lblDBUpdateDescription.Size = new System.Drawing.Size(213, 90);
			this.lblDBUpdateDescription.Text = "Check for the database updates available for this installation. Ticking an update selects every update up to it. Download and apply installs the selected updates in order.";
			this.lblDBUpdateDescription.TabIndex = 28;
			// 
			// btnCheckForDBUpdates
			// 
			this.btnCheckForDBUpdates.Location = new System.Drawing.Point(6, 104);
			this.btnCheckForDBUpdates.Name = "btnCheckForDBUpdates";
			this.btnCheckForDBUpdates.Size = new System.Drawing.Size(213, 30);
			this.btnCheckForDBUpdates.Text = "Check for &Updates";
			this.btnCheckForDBUpdates.TabIndex = 29;
			this.btnCheckForDBUpdates.Click += new System.EventHandler(this.btnCheckForDBUpdates_Click);
			// 
			// btnDownloadAndApplyDBUpdates
			// 
			this.btnDownloadAndApplyDBUpdates.Location = new System.Drawing.Point(6, 140);
			this.btnDownloadAndApplyDBUpdates.Name = "btnDownloadAndApplyDBUpdates";
			this.btnDownloadAndApplyDBUpdates.Size = new System.Drawing.Size(213, 30);
			this.btnDownloadAndApplyDBUpdates.Text = "&Download and Apply";
			this.btnDownloadAndApplyDBUpdates.TabIndex = 30;
			this.btnDownloadAndApplyDBUpdates.Click += new System.EventHandler(this.btnDownloadAndApplyDBUpdates_Click);
			// 
			// lblApplicableUpdateCountCaption
			// 
			this.lblApplicableUpdateCountCaption.Location = new System.Drawing.Point(6, 182);
			this.lblApplicableUpdateCountCaption.Name = "lblApplicableUpdateCountCaption";
			this.lblApplicableUpdateCountCaption.Size = new System.Drawing.Size(150, 16);
			this.lblApplicableUpdateCountCaption.Text = "Applicable updates:";
			this.lblApplicableUpdateCountCaption.TabIndex = 31;
			// 
			// lblApplicableUpdateCount
			// 
			this.lblApplicableUpdateCount.Location = new System.Drawing.Point(160, 182);
			this.lblApplicableUpdateCount.Name = "lblApplicableUpdateCount";
			this.lblApplicableUpdateCount.Size = new System.Drawing.Size(59, 16);
			this.lblApplicableUpdateCount.Text = "0";
			this.lblApplicableUpdateCount.TabIndex = 32;
			// 
			// lblAppliedUpdateCountCaption
			// 
			this.lblAppliedUpdateCountCaption.Location = new System.Drawing.Point(6, 202);
			this.lblAppliedUpdateCountCaption.Name = "lblAppliedUpdateCountCaption";
			this.lblAppliedUpdateCountCaption.Size = new System.Drawing.Size(150, 16);
			this.lblAppliedUpdateCountCaption.Text = "Applied updates:";
			this.lblAppliedUpdateCountCaption.TabIndex = 33;
			// 
			// lblAppliedUpdateCount
			// 
			this.lblAppliedUpdateCount.Location = new System.Drawing.Point(160, 202);
			this.lblAppliedUpdateCount.Name = "lblAppliedUpdateCount";
			this.lblAppliedUpdateCount.Size = new System.Drawing.Size(59, 16);
			this.lblAppliedUpdateCount.Text = "0";
			this.lblAppliedUpdateCount.TabIndex = 34;
			// 
			// lblDownloadSW
			// 
			this.lblDownloadSW.Location = new System.Drawing.Point(12, 16);
			this.lblDownloadSW.Name = "lblDownloadSW";
			this.lblDownloadSW.Size = new System.Drawing.Size(500, 16);
			this.lblDownloadSW.Text = "Download progress...";
			this.lblDownloadSW.TabIndex = 35;
			// 
			// lblSW_xOfy_Text
			// 
			this.lblSW_xOfy_Text.Location = new System.Drawing.Point(518, 16);
			this.lblSW_xOfy_Text.Name = "lblSW_xOfy_Text";
			this.lblSW_xOfy_Text.Size = new System.Drawing.Size(120, 16);
			this.lblSW_xOfy_Text.Text = "KB";
			this.lblSW_xOfy_Text.TabIndex = 36;
			// 
			// pgrDownloadSW
			// 
			this.pgrDownloadSW.Location = new System.Drawing.Point(12, 36);
			this.pgrDownloadSW.Name = "pgrDownloadSW";
			this.pgrDownloadSW.Size = new System.Drawing.Size(626, 22);
			this.pgrDownloadSW.TabIndex = 37;
			// 
			// lblApplySW
			// 
			this.lblApplySW.Location = new System.Drawing.Point(12, 72);
			this.lblApplySW.Name = "lblApplySW";
			this.lblApplySW.Size = new System.Drawing.Size(626, 16);
			this.lblApplySW.Text = "Apply progress...";
			this.lblApplySW.TabIndex = 38;
			// 
			// pgrApplySW
			// 
			this.pgrApplySW.Location = new System.Drawing.Point(12, 92);
			this.pgrApplySW.Name = "pgrApplySW";
			this.pgrApplySW.Size = new System.Drawing.Size(626, 22);
			this.pgrApplySW.TabIndex = 39;
			// 
			// pictInfo
			// 
			this.pictInfo.Location = new System.Drawing.Point(6, 8);
			this.pictInfo.Name = "pictInfo";
			this.pictInfo.Size = new System.Drawing.Size(32, 32);
			this.pictInfo.Image = new System.Drawing.Bitmap(32, 32);
			this.pictInfo.Visible = false;
			this.pictInfo.TabIndex = 40;
			// 
			// pictExclamation
			// 
			this.pictExclamation.Location = new System.Drawing.Point(6, 8);
			this.pictExclamation.Name = "pictExclamation";
			this.pictExclamation.Size = new System.Drawing.Size(32, 32);
			this.pictExclamation.Image = new System.Drawing.Bitmap(32, 32);
			this.pictExclamation.Visible = false;
			this.pictExclamation.TabIndex = 41;
			// 
			// lblUpdateSWNotification
			// 
			this.lblUpdateSWNotification.Location = new System.Drawing.Point(44, 8);
			this.lblUpdateSWNotification.Name = "lblUpdateSWNotification";
			this.lblUpdateSWNotification.Size = new System.Drawing.Size(175, 80);
			this.lblUpdateSWNotification.Text = "";
			this.lblUpdateSWNotification.TabIndex = 42;
			// 
			// lblUpdateSWNote
			// 
			this.lblUpdateSWNote.Location = new System.Drawing.Point(6, 92);
			this.lblUpdateSWNote.Name = "lblUpdateSWNote";
			this.lblUpdateSWNote.Size = new System.Drawing.Size(213, 48);
			this.lblUpdateSWNote.Text = "You can still download the software again if the installed files need to be restored.";
			this.lblUpdateSWNote.TabIndex = 43;
			// 
			// btnDownloadSW
			// 
			this.btnDownloadSW.Location = new System.Drawing.Point(6, 146);
			this.btnDownloadSW.Name = "btnDownloadSW";
			this.btnDownloadSW.Size = new System.Drawing.Size(213, 30);
			this.btnDownloadSW.Text = "Download and &Apply Software";
			this.btnDownloadSW.TabIndex = 44;
			this.btnDownloadSW.Click += new System.EventHandler(this.btnDownloadAndApplySW_Click);
			// 
			// dgvTP
			// 
			this.dgvTP.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colTPName, this.colTPSize, this.colTPModified, this.colTPStatus });
			this.dgvTP.Location = new System.Drawing.Point(3, 3);
			this.dgvTP.Name = "dgvTP";
			this.dgvTP.Size = new System.Drawing.Size(645, 370);
			this.dgvTP.AutoGenerateColumns = false;
			this.dgvTP.AllowUserToAddRows = false;
			this.dgvTP.AllowUserToDeleteRows = false;
			this.dgvTP.ReadOnly = true;
			this.dgvTP.RowHeadersVisible = false;
			this.dgvTP.DataSource = this.bsThirdPartyFileList;
			this.dgvTP.TabIndex = 45;
			// 
			// lblDownloadTP
			// 
			this.lblDownloadTP.Location = new System.Drawing.Point(12, 380);
			this.lblDownloadTP.Name = "lblDownloadTP";
			this.lblDownloadTP.Size = new System.Drawing.Size(500, 16);
			this.lblDownloadTP.Text = "Download progress...";
			this.lblDownloadTP.TabIndex = 46;
			// 
			// lblTP_xOfy_Text
			// 
			this.lblTP_xOfy_Text.Location = new System.Drawing.Point(518, 380);
			this.lblTP_xOfy_Text.Name = "lblTP_xOfy_Text";
			this.lblTP_xOfy_Text.Size = new System.Drawing.Size(120, 16);
			this.lblTP_xOfy_Text.Text = "KB";
			this.lblTP_xOfy_Text.TabIndex = 47;
			// 
			// pgrDownloadTP
			// 
			this.pgrDownloadTP.Location = new System.Drawing.Point(12, 400);
			this.pgrDownloadTP.Name = "pgrDownloadTP";
			this.pgrDownloadTP.Size = new System.Drawing.Size(626, 20);
			this.pgrDownloadTP.TabIndex = 48;
			// 
			// lblApplyTP
			// 
			this.lblApplyTP.Location = new System.Drawing.Point(12, 428);
			this.lblApplyTP.Name = "lblApplyTP";
			this.lblApplyTP.Size = new System.Drawing.Size(626, 16);
			this.lblApplyTP.Text = "Apply progress...";
			this.lblApplyTP.TabIndex = 49;
			// 
			// pgrApplyTP
			// 
			this.pgrApplyTP.Location = new System.Drawing.Point(12, 448);
			this.pgrApplyTP.Name = "pgrApplyTP";
			this.pgrApplyTP.Size = new System.Drawing.Size(626, 20);
			this.pgrApplyTP.TabIndex = 50;
			// 
			// lblApplyPatchDescription
			// 
			this.lblApplyPatchDescription.Location = new System.Drawing.Point(6, 8);
			this.lblApplyPatchDescription.Name = "lblApplyPatchDescription";
			this.lblApplyPatchDescription.Size = new System.Drawing.Size(213, 70);
			this.lblApplyPatchDescription.Text = "Check the dependency files on the update server against the installed ones, then download and copy them into the installation.";
			this.lblApplyPatchDescription.TabIndex = 51;
			// 
			// chkTPFiles
			// 
			this.chkTPFiles.Location = new System.Drawing.Point(6, 82);
			this.chkTPFiles.Name = "chkTPFiles";
			this.chkTPFiles.Size = new System.Drawing.Size(213, 20);
			this.chkTPFiles.Text = "Get all files";
			this.chkTPFiles.TabIndex = 52;
			// 
			// btnCheckTPUpdates
			// 
			this.btnCheckTPUpdates.Location = new System.Drawing.Point(6, 108);
			this.btnCheckTPUpdates.Name = "btnCheckTPUpdates";
			this.btnCheckTPUpdates.Size = new System.Drawing.Size(213, 30);
			this.btnCheckTPUpdates.Text = "Check &Dependencies";
			this.btnCheckTPUpdates.TabIndex = 53;
			this.btnCheckTPUpdates.Click += new System.EventHandler(this.btnCheckTPUpdates_Click);
			// 
			// btnDownloadTP
			// 
			this.btnDownloadTP.Location = new System.Drawing.Point(6, 144);
			this.btnDownloadTP.Name = "btnDownloadTP";
			this.btnDownloadTP.Size = new System.Drawing.Size(213, 30);
			this.btnDownloadTP.Text = "Download and A&pply";
			this.btnDownloadTP.TabIndex = 54;
			this.btnDownloadTP.Click += new System.EventHandler(this.btnDownloadAndApplyThirdParty_Click);
			// 
			// lblApplicableTPUpdateCountCaption
			// 
			this.lblApplicableTPUpdateCountCaption.Location = new System.Drawing.Point(6, 186);
			this.lblApplicableTPUpdateCountCaption.Name = "lblApplicableTPUpdateCountCaption";
			this.lblApplicableTPUpdateCountCaption.Size = new System.Drawing.Size(150, 16);
			this.lblApplicableTPUpdateCountCaption.Text = "Files to update:";
			this.lblApplicableTPUpdateCountCaption.TabIndex = 55;
			// 
			// lblApplicableTPUpdateCount
			// 
			this.lblApplicableTPUpdateCount.Location = new System.Drawing.Point(160, 186);
			this.lblApplicableTPUpdateCount.Name = "lblApplicableTPUpdateCount";
			this.lblApplicableTPUpdateCount.Size = new System.Drawing.Size(59, 16);
			this.lblApplicableTPUpdateCount.Text = "0";
			this.lblApplicableTPUpdateCount.TabIndex = 56;
			// 
			// lblCustomPatch
			// 
			this.lblCustomPatch.Location = new System.Drawing.Point(12, 16);
			this.lblCustomPatch.Name = "lblCustomPatch";
			this.lblCustomPatch.Size = new System.Drawing.Size(200, 16);
			this.lblCustomPatch.Text = "Custom patch (.sql):";
			this.lblCustomPatch.TabIndex = 57;
			// 
			// txtCustomPatch
			// 
			this.txtCustomPatch.Location = new System.Drawing.Point(12, 36);
			this.txtCustomPatch.Name = "txtCustomPatch";
			this.txtCustomPatch.Size = new System.Drawing.Size(520, 22);
			this.txtCustomPatch.TabIndex = 58;
			// 
			// btnCustomPatchBrowse
			// 
			this.btnCustomPatchBrowse.Location = new System.Drawing.Point(538, 34);
			this.btnCustomPatchBrowse.Name = "btnCustomPatchBrowse";
			this.btnCustomPatchBrowse.Size = new System.Drawing.Size(100, 26);
			this.btnCustomPatchBrowse.Text = "&Browse...";
			this.btnCustomPatchBrowse.TabIndex = 59;
			this.btnCustomPatchBrowse.Click += new System.EventHandler(this.btnCustomPatchBrowse_Click);
			// 
			// btnApplyCustomPatch
			// 
			this.btnApplyCustomPatch.Location = new System.Drawing.Point(12, 70);
			this.btnApplyCustomPatch.Name = "btnApplyCustomPatch";
			this.btnApplyCustomPatch.Size = new System.Drawing.Size(150, 30);
			this.btnApplyCustomPatch.Text = "Apply &Patch";
			this.btnApplyCustomPatch.TabIndex = 60;
			this.btnApplyCustomPatch.Click += new System.EventHandler(this.btnApplyCustomPatch_Click);
			// 
			// lblCustomPatchesDescription
			// 
			this.lblCustomPatchesDescription.Location = new System.Drawing.Point(6, 8);
			this.lblCustomPatchesDescription.Name = "lblCustomPatchesDescription";
			this.lblCustomPatchesDescription.Size = new System.Drawing.Size(213, 110);
			this.lblCustomPatchesDescription.Text = "Run a patch script given by support against the database. The script must set DBUpdateStatus to 1 when it succeeds. Its output is written to the script output folder.";
			this.lblCustomPatchesDescription.TabIndex = 61;
			// 
			// chkSelectAll
			// 
			this.chkSelectAll.Location = new System.Drawing.Point(12, 8);
			this.chkSelectAll.Name = "chkSelectAll";
			this.chkSelectAll.Size = new System.Drawing.Size(200, 20);
			this.chkSelectAll.Text = "Select all services";
			this.chkSelectAll.TabIndex = 62;
			this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
			// 
			// dgvServices
			// 
			this.dgvServices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colServiceSelected, this.colServiceName, this.colServiceDisplayName, this.colServiceStatus });
			this.dgvServices.Location = new System.Drawing.Point(12, 32);
			this.dgvServices.Name = "dgvServices";
			this.dgvServices.Size = new System.Drawing.Size(626, 200);
			this.dgvServices.AutoGenerateColumns = false;
			this.dgvServices.AllowUserToAddRows = false;
			this.dgvServices.AllowUserToDeleteRows = false;
			this.dgvServices.RowHeadersVisible = false;
			this.dgvServices.DataSource = this.bsServices;
			this.dgvServices.TabIndex = 63;
			// 
			// lblProcesses
			// 
			this.lblProcesses.Location = new System.Drawing.Point(12, 242);
			this.lblProcesses.Name = "lblProcesses";
			this.lblProcesses.Size = new System.Drawing.Size(300, 16);
			this.lblProcesses.Text = "Running processes of this installation:";
			this.lblProcesses.TabIndex = 64;
			// 
			// dgvProcesses
			// 
			this.dgvProcesses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colProcessId, this.colProcessName, this.colProcessFile });
			this.dgvProcesses.Location = new System.Drawing.Point(12, 262);
			this.dgvProcesses.Name = "dgvProcesses";
			this.dgvProcesses.Size = new System.Drawing.Size(626, 220);
			this.dgvProcesses.AutoGenerateColumns = false;
			this.dgvProcesses.AllowUserToAddRows = false;
			this.dgvProcesses.AllowUserToDeleteRows = false;
			this.dgvProcesses.ReadOnly = true;
			this.dgvProcesses.RowHeadersVisible = false;
			this.dgvProcesses.DataSource = this.bsRunningProcesses;
			this.dgvProcesses.TabIndex = 65;
			// 
			// btnStartService
			// 
			this.btnStartService.Location = new System.Drawing.Point(6, 8);
			this.btnStartService.Name = "btnStartService";
			this.btnStartService.Size = new System.Drawing.Size(213, 30);
			this.btnStartService.Text = "&Start Service";
			this.btnStartService.TabIndex = 66;
			this.btnStartService.Click += new System.EventHandler(this.btnStartService_Click);
			// 
			// btnStopService
			// 
			this.btnStopService.Location = new System.Drawing.Point(6, 44);
			this.btnStopService.Name = "btnStopService";
			this.btnStopService.Size = new System.Drawing.Size(213, 30);
			this.btnStopService.Text = "S&top Service";
			this.btnStopService.TabIndex = 67;
			this.btnStopService.Click += new System.EventHandler(this.btnStopService_Click);
			// 
			// btnKillProcesses
			// 
			this.btnKillProcesses.Location = new System.Drawing.Point(6, 80);
			this.btnKillProcesses.Name = "btnKillProcesses";
			this.btnKillProcesses.Size = new System.Drawing.Size(213, 30);
			this.btnKillProcesses.Text = "&Kill Processes";
			this.btnKillProcesses.TabIndex = 68;
			this.btnKillProcesses.Click += new System.EventHandler(this.btnKillProcesses_Click);
			// 
			// btnRefreshAll
			// 
			this.btnRefreshAll.Location = new System.Drawing.Point(6, 116);
			this.btnRefreshAll.Name = "btnRefreshAll";
			this.btnRefreshAll.Size = new System.Drawing.Size(213, 30);
			this.btnRefreshAll.Text = "&Refresh";
			this.btnRefreshAll.TabIndex = 69;
			this.btnRefreshAll.Click += new System.EventHandler(this.btnRefreshAll_Click);
			// 
			// lblSharedModeActive
			// 
			this.lblSharedModeActive.Location = new System.Drawing.Point(6, 156);
			this.lblSharedModeActive.Name = "lblSharedModeActive";
			this.lblSharedModeActive.Size = new System.Drawing.Size(213, 150);
			this.lblSharedModeActive.Text = "";
			this.lblSharedModeActive.TabIndex = 70;
			// 
			// lblSharedModeNonActive
			// 
			this.lblSharedModeNonActive.Location = new System.Drawing.Point(6, 156);
			this.lblSharedModeNonActive.Name = "lblSharedModeNonActive";
			this.lblSharedModeNonActive.Size = new System.Drawing.Size(213, 40);
			this.lblSharedModeNonActive.Text = "Folder sharing is not active.";
			this.lblSharedModeNonActive.TabIndex = 71;
			// 
			// lblSharePath
			// 
			this.lblSharePath.Location = new System.Drawing.Point(6, 310);
			this.lblSharePath.Name = "lblSharePath";
			this.lblSharePath.Size = new System.Drawing.Size(213, 36);
			this.lblSharePath.Text = "";
			this.lblSharePath.TabIndex = 72;
			// 
			// lnkRemoveFolderShare
			// 
			this.lnkRemoveFolderShare.Location = new System.Drawing.Point(6, 350);
			this.lnkRemoveFolderShare.Name = "lnkRemoveFolderShare";
			this.lnkRemoveFolderShare.Size = new System.Drawing.Size(213, 18);
			this.lnkRemoveFolderShare.Text = "Stop Folder Sharing";
			this.lnkRemoveFolderShare.TabIndex = 73;
			this.lnkRemoveFolderShare.Click += new System.EventHandler(this.btnRemoveShare_Click);
			// 
			// lnkCreateFolderShare
			// 
			this.lnkCreateFolderShare.Location = new System.Drawing.Point(6, 372);
			this.lnkCreateFolderShare.Name = "lnkCreateFolderShare";
			this.lnkCreateFolderShare.Size = new System.Drawing.Size(213, 18);
			this.lnkCreateFolderShare.Text = "Start Folder Sharing";
			this.lnkCreateFolderShare.Enabled = false;
			this.lnkCreateFolderShare.TabIndex = 74;
			this.lnkCreateFolderShare.Click += new System.EventHandler(this.btnCreateShare_Click);
			// 
			// grpMirror
			// 
			this.grpMirror.Controls.Add(this.rbtnFTPIniFile);
			this.grpMirror.Controls.Add(this.rbtnFTPMirror3);
			this.grpMirror.Controls.Add(this.rbtnFTPMirror2);
			this.grpMirror.Controls.Add(this.rbtnFTPMirror1);
			this.grpMirror.Location = new System.Drawing.Point(12, 8);
			this.grpMirror.Name = "grpMirror";
			this.grpMirror.Size = new System.Drawing.Size(300, 130);
			this.grpMirror.Text = "Update mirror";
			this.grpMirror.TabIndex = 75;
			// 
			// rbtnFTPMirror1
			// 
			this.rbtnFTPMirror1.Location = new System.Drawing.Point(12, 22);
			this.rbtnFTPMirror1.Name = "rbtnFTPMirror1";
			this.rbtnFTPMirror1.Size = new System.Drawing.Size(270, 20);
			this.rbtnFTPMirror1.Text = "Mirror 1";
			this.rbtnFTPMirror1.TabIndex = 76;
			this.rbtnFTPMirror1.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// rbtnFTPMirror2
			// 
			this.rbtnFTPMirror2.Location = new System.Drawing.Point(12, 47);
			this.rbtnFTPMirror2.Name = "rbtnFTPMirror2";
			this.rbtnFTPMirror2.Size = new System.Drawing.Size(270, 20);
			this.rbtnFTPMirror2.Text = "Mirror 2";
			this.rbtnFTPMirror2.TabIndex = 77;
			this.rbtnFTPMirror2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// rbtnFTPMirror3
			// 
			this.rbtnFTPMirror3.Location = new System.Drawing.Point(12, 72);
			this.rbtnFTPMirror3.Name = "rbtnFTPMirror3";
			this.rbtnFTPMirror3.Size = new System.Drawing.Size(270, 20);
			this.rbtnFTPMirror3.Text = "Mirror 3";
			this.rbtnFTPMirror3.TabIndex = 78;
			this.rbtnFTPMirror3.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// rbtnFTPIniFile
			// 
			this.rbtnFTPIniFile.Location = new System.Drawing.Point(12, 97);
			this.rbtnFTPIniFile.Name = "rbtnFTPIniFile";
			this.rbtnFTPIniFile.Size = new System.Drawing.Size(270, 20);
			this.rbtnFTPIniFile.Text = "Mirror from HOFTP.ini";
			this.rbtnFTPIniFile.TabIndex = 79;
			this.rbtnFTPIniFile.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// lblTimeout
			// 
			this.lblTimeout.Location = new System.Drawing.Point(330, 16);
			this.lblTimeout.Name = "lblTimeout";
			this.lblTimeout.Size = new System.Drawing.Size(150, 16);
			this.lblTimeout.Text = "Timeout (seconds):";
			this.lblTimeout.TabIndex = 80;
			// 
			// nudTimeout
			// 
			this.nudTimeout.Location = new System.Drawing.Point(484, 14);
			this.nudTimeout.Name = "nudTimeout";
			this.nudTimeout.Size = new System.Drawing.Size(80, 22);
			this.nudTimeout.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.nudTimeout.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
			this.nudTimeout.Value = new decimal(new int[] { 60, 0, 0, 0 });
			this.nudTimeout.TabIndex = 81;
			this.nudTimeout.Validated += new System.EventHandler(this.nudTimeout_Validated);
			// 
			// lblDBUpdatePath
			// 
			this.lblDBUpdatePath.Location = new System.Drawing.Point(12, 150);
			this.lblDBUpdatePath.Name = "lblDBUpdatePath";
			this.lblDBUpdatePath.Size = new System.Drawing.Size(300, 16);
			this.lblDBUpdatePath.Text = "Database updates folder:";
			this.lblDBUpdatePath.TabIndex = 82;
			// 
			// txtDBUpdatePath
			// 
			this.txtDBUpdatePath.Location = new System.Drawing.Point(12, 168);
			this.txtDBUpdatePath.Name = "txtDBUpdatePath";
			this.txtDBUpdatePath.Size = new System.Drawing.Size(520, 22);
			this.txtDBUpdatePath.ReadOnly = true;
			this.txtDBUpdatePath.TabIndex = 83;
			// 
			// btnDBUpdatePath
			// 
			this.btnDBUpdatePath.Location = new System.Drawing.Point(538, 166);
			this.btnDBUpdatePath.Name = "btnDBUpdatePath";
			this.btnDBUpdatePath.Size = new System.Drawing.Size(100, 26);
			this.btnDBUpdatePath.Text = "Open";
			this.btnDBUpdatePath.TabIndex = 84;
			this.btnDBUpdatePath.Click += new System.EventHandler(this.btnDBUpdatePath_Click);
			// 
			// lblSWUpdatePath
			// 
			this.lblSWUpdatePath.Location = new System.Drawing.Point(12, 202);
			this.lblSWUpdatePath.Name = "lblSWUpdatePath";
			this.lblSWUpdatePath.Size = new System.Drawing.Size(300, 16);
			this.lblSWUpdatePath.Text = "Software updates folder:";
			this.lblSWUpdatePath.TabIndex = 85;
			// 
			// txtSWUpdatePath
			// 
			this.txtSWUpdatePath.Location = new System.Drawing.Point(12, 220);
			this.txtSWUpdatePath.Name = "txtSWUpdatePath";
			this.txtSWUpdatePath.Size = new System.Drawing.Size(520, 22);
			this.txtSWUpdatePath.ReadOnly = true;
			this.txtSWUpdatePath.TabIndex = 86;
			// 
			// btnSWUpdatePath
			// 
			this.btnSWUpdatePath.Location = new System.Drawing.Point(538, 218);
			this.btnSWUpdatePath.Name = "btnSWUpdatePath";
			this.btnSWUpdatePath.Size = new System.Drawing.Size(100, 26);
			this.btnSWUpdatePath.Text = "Open";
			this.btnSWUpdatePath.TabIndex = 87;
			this.btnSWUpdatePath.Click += new System.EventHandler(this.btnSWUpdatePath_Click);
			// 
			// lblTPUpdatePath
			// 
			this.lblTPUpdatePath.Location = new System.Drawing.Point(12, 254);
			this.lblTPUpdatePath.Name = "lblTPUpdatePath";
			this.lblTPUpdatePath.Size = new System.Drawing.Size(300, 16);
			this.lblTPUpdatePath.Text = "Dependency files folder:";
			this.lblTPUpdatePath.TabIndex = 88;
			// 
			// txtTPUpdatePath
			// 
			this.txtTPUpdatePath.Location = new System.Drawing.Point(12, 272);
			this.txtTPUpdatePath.Name = "txtTPUpdatePath";
			this.txtTPUpdatePath.Size = new System.Drawing.Size(520, 22);
			this.txtTPUpdatePath.ReadOnly = true;
			this.txtTPUpdatePath.TabIndex = 89;
			// 
			// btnTPUpdatePath
			// 
			this.btnTPUpdatePath.Location = new System.Drawing.Point(538, 270);
			this.btnTPUpdatePath.Name = "btnTPUpdatePath";
			this.btnTPUpdatePath.Size = new System.Drawing.Size(100, 26);
			this.btnTPUpdatePath.Text = "Open";
			this.btnTPUpdatePath.TabIndex = 90;
			this.btnTPUpdatePath.Click += new System.EventHandler(this.btnTPUpdatePath_Click);
			// 
			// lblScriptRunOutputPath
			// 
			this.lblScriptRunOutputPath.Location = new System.Drawing.Point(12, 306);
			this.lblScriptRunOutputPath.Name = "lblScriptRunOutputPath";
			this.lblScriptRunOutputPath.Size = new System.Drawing.Size(300, 16);
			this.lblScriptRunOutputPath.Text = "Script output folder:";
			this.lblScriptRunOutputPath.TabIndex = 91;
			// 
			// txtScriptRunOutputPath
			// 
			this.txtScriptRunOutputPath.Location = new System.Drawing.Point(12, 324);
			this.txtScriptRunOutputPath.Name = "txtScriptRunOutputPath";
			this.txtScriptRunOutputPath.Size = new System.Drawing.Size(520, 22);
			this.txtScriptRunOutputPath.ReadOnly = true;
			this.txtScriptRunOutputPath.TabIndex = 92;
			// 
			// btnScriptRunOutputPath
			// 
			this.btnScriptRunOutputPath.Location = new System.Drawing.Point(538, 322);
			this.btnScriptRunOutputPath.Name = "btnScriptRunOutputPath";
			this.btnScriptRunOutputPath.Size = new System.Drawing.Size(100, 26);
			this.btnScriptRunOutputPath.Text = "Open";
			this.btnScriptRunOutputPath.TabIndex = 93;
			this.btnScriptRunOutputPath.Click += new System.EventHandler(this.btnScriptRunOutputPath_Click);
			// 
			// lblToolsDescription
			// 
			this.lblToolsDescription.Location = new System.Drawing.Point(6, 8);
			this.lblToolsDescription.Name = "lblToolsDescription";
			this.lblToolsDescription.Size = new System.Drawing.Size(213, 70);
			this.lblToolsDescription.Text = "Choose the update mirror and the download timeout, open the working folders, or check for a new version of this utility.";
			this.lblToolsDescription.TabIndex = 94;
			// 
			// lnkCheckNewAutoUpdate
			// 
			this.lnkCheckNewAutoUpdate.Location = new System.Drawing.Point(6, 84);
			this.lnkCheckNewAutoUpdate.Name = "lnkCheckNewAutoUpdate";
			this.lnkCheckNewAutoUpdate.Size = new System.Drawing.Size(213, 18);
			this.lnkCheckNewAutoUpdate.Text = "Check for new AutoUpdate";
			this.lnkCheckNewAutoUpdate.TabIndex = 95;
			this.lnkCheckNewAutoUpdate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCheckNewAutoUpdate_LinkClicked);
			// 
			// colSelected
			// 
			this.colSelected.DataPropertyName = "Selected";
			this.colSelected.HeaderText = "";
			this.colSelected.Name = "colSelected";
			this.colSelected.Width = 24;
			this.colSelected.TrueValue = 1;
			this.colSelected.FalseValue = 0;
			this.colSelected.CellTemplate = new SelectedCheckBoxCell();
			// 
			// colVersion
			// 
			this.colVersion.DataPropertyName = "VersionDisplay";
			this.colVersion.HeaderText = "Version";
			this.colVersion.Name = "colVersion";
			this.colVersion.Width = 70;
			this.colVersion.ReadOnly = true;
			// 
			// colCP
			// 
			this.colCP.DataPropertyName = "CP";
			this.colCP.HeaderText = "CP";
			this.colCP.Name = "colCP";
			this.colCP.Width = 70;
			this.colCP.ReadOnly = true;
			// 
			// colDBPatch
			// 
			this.colDBPatch.DataPropertyName = "DatabasePatchPresentDisplay";
			this.colDBPatch.HeaderText = "DB Patch";
			this.colDBPatch.Name = "colDBPatch";
			this.colDBPatch.Width = 60;
			this.colDBPatch.ReadOnly = true;
			// 
			// colFilePatch
			// 
			this.colFilePatch.DataPropertyName = "FilePatchPresentDisplay";
			this.colFilePatch.HeaderText = "File Patch";
			this.colFilePatch.Name = "colFilePatch";
			this.colFilePatch.Width = 60;
			this.colFilePatch.ReadOnly = true;
			// 
			// colReleaseDate
			// 
			this.colReleaseDate.DataPropertyName = "ReleaseDate";
			this.colReleaseDate.HeaderText = "Release Date";
			this.colReleaseDate.Name = "colReleaseDate";
			this.colReleaseDate.Width = 80;
			this.colReleaseDate.ReadOnly = true;
			// 
			// colDescription
			// 
			this.colDescription.DataPropertyName = "Description";
			this.colDescription.HeaderText = "Description";
			this.colDescription.Name = "colDescription";
			this.colDescription.Width = 170;
			this.colDescription.ReadOnly = true;
			// 
			// colStatus
			// 
			this.colStatus.DataPropertyName = "Status";
			this.colStatus.HeaderText = "Status";
			this.colStatus.Name = "colStatus";
			this.colStatus.Width = 80;
			this.colStatus.ReadOnly = true;
			// 
			// colTPName
			// 
			this.colTPName.DataPropertyName = "Name";
			this.colTPName.HeaderText = "File";
			this.colTPName.Name = "colTPName";
			this.colTPName.Width = 300;
			// 
			// colTPSize
			// 
			this.colTPSize.DataPropertyName = "SizeDisplay";
			this.colTPSize.HeaderText = "Size";
			this.colTPSize.Name = "colTPSize";
			this.colTPSize.Width = 80;
			// 
			// colTPModified
			// 
			this.colTPModified.DataPropertyName = "LastModifiedOn";
			this.colTPModified.HeaderText = "Modified";
			this.colTPModified.Name = "colTPModified";
			this.colTPModified.Width = 130;
			// 
			// colTPStatus
			// 
			this.colTPStatus.DataPropertyName = "Status";
			this.colTPStatus.HeaderText = "Status";
			this.colTPStatus.Name = "colTPStatus";
			this.colTPStatus.Width = 100;
			// 
			// colServiceSelected
			// 
			this.colServiceSelected.DataPropertyName = "Selected";
			this.colServiceSelected.HeaderText = "";
			this.colServiceSelected.Name = "colServiceSelected";
			this.colServiceSelected.Width = 24;
			this.colServiceSelected.TrueValue = 1;
			this.colServiceSelected.FalseValue = 0;
			// 
			// colServiceName
			// 
			this.colServiceName.DataPropertyName = "ServiceName";
			this.colServiceName.HeaderText = "Service";
			this.colServiceName.Name = "colServiceName";
			this.colServiceName.Width = 180;
			this.colServiceName.ReadOnly = true;
			// 
			// colServiceDisplayName
			// 
			this.colServiceDisplayName.DataPropertyName = "DisplayName";
			this.colServiceDisplayName.HeaderText = "Display Name";
			this.colServiceDisplayName.Name = "colServiceDisplayName";
			this.colServiceDisplayName.Width = 220;
			this.colServiceDisplayName.ReadOnly = true;
			// 
			// colServiceStatus
			// 
			this.colServiceStatus.DataPropertyName = "Status";
			this.colServiceStatus.HeaderText = "Status";
			this.colServiceStatus.Name = "colServiceStatus";
			this.colServiceStatus.Width = 80;
			this.colServiceStatus.ReadOnly = true;
			// 
			// colProcessId
			// 
			this.colProcessId.DataPropertyName = "ProcessId";
			this.colProcessId.HeaderText = "Id";
			this.colProcessId.Name = "colProcessId";
			this.colProcessId.Width = 60;
			// 
			// colProcessName
			// 
			this.colProcessName.DataPropertyName = "ProcessName";
			this.colProcessName.HeaderText = "Process";
			this.colProcessName.Name = "colProcessName";
			this.colProcessName.Width = 140;
			// 
			// colProcessFile
			// 
			this.colProcessFile.DataPropertyName = "FileName";
			this.colProcessFile.HeaderText = "File";
			this.colProcessFile.Name = "colProcessFile";
			this.colProcessFile.Width = 400;
			// 
			// bsUpdates
			// 
			this.bsUpdates.DataSource = this._availableDBUpdates;
			// 
			// bsThirdPartyFileList
			// 
			this.bsThirdPartyFileList.DataSource = this._availableThirdPartyUpdates;
			// 
			// bsServices
			// 
			this.bsServices.DataSource = this._services;
			// 
			// bsRunningProcesses
			// 
			this.bsRunningProcesses.DataSource = this._runningProcesses;
			// 
			// TordarixUpdater
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(884, 561);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.pnlRight);
			this.Controls.Add(this.pnlBottom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "TordarixUpdater";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Tordarix Automatic Updates";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TordarixUpdater_FormClosing);
			this.Load += new System.EventHandler(this.TordarixUpdater_Load);
			this.Resize += new System.EventHandler(this.TordarixUpdater_Resize);
			((System.ComponentModel.ISupportInitialize)(this.dgvUpdates)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictExclamation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvTP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvServices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvProcesses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bsUpdates)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bsThirdPartyFileList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bsServices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bsRunningProcesses)).EndInit();
			this.pnlBottom.ResumeLayout(false);
			this.pnlRight.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.pnlSystemBusy.ResumeLayout(false);
			this.tpUpdateDatabase.ResumeLayout(false);
			this.tpUpdateSoftware.ResumeLayout(false);
			this.tpDownloadDependency.ResumeLayout(false);
			this.tpCustomPatches.ResumeLayout(false);
			this.tpServices.ResumeLayout(false);
			this.tpTools.ResumeLayout(false);
			this.pnlDBUpdateDescription.ResumeLayout(false);
			this.pnlSWUpdateDescription.ResumeLayout(false);
			this.pnlApplyPatch.ResumeLayout(false);
			this.pnlCustomPatches.ResumeLayout(false);
			this.pnlServices.ResumeLayout(false);
			this.pnlToolsDescription.ResumeLayout(false);
			this.grpMirror.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlRight;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Label lblCurrentDBVersionCaption;
		private System.Windows.Forms.Label lblCurrentDBVersion;
		private System.Windows.Forms.Label lblCurrentSWVersionCaption;
		private System.Windows.Forms.Label lblCurrentSWVersion;
		private System.Windows.Forms.Label lblSwSerialCaption;
		private System.Windows.Forms.Label lblSwSerial;
		private System.Windows.Forms.Label lblCurrentFTPHostInUseCaption;
		private System.Windows.Forms.Label lblCurrentFTPHostInUse;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Panel pnlSystemBusy;
		private System.Windows.Forms.Label lblSystemBusy;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabPage tpUpdateDatabase;
		private System.Windows.Forms.TabPage tpUpdateSoftware;
		private System.Windows.Forms.TabPage tpDownloadDependency;
		private System.Windows.Forms.TabPage tpCustomPatches;
		private System.Windows.Forms.TabPage tpServices;
		private System.Windows.Forms.TabPage tpTools;
		private System.Windows.Forms.Panel pnlDBUpdateDescription;
		private System.Windows.Forms.Panel pnlSWUpdateDescription;
		private System.Windows.Forms.Panel pnlApplyPatch;
		private System.Windows.Forms.Panel pnlCustomPatches;
		private System.Windows.Forms.Panel pnlServices;
		private System.Windows.Forms.Panel pnlToolsDescription;
		private System.Windows.Forms.DataGridView dgvUpdates;
		private System.Windows.Forms.Label lblDBUpdateDescription;
		private System.Windows.Forms.Button btnCheckForDBUpdates;
		private System.Windows.Forms.Button btnDownloadAndApplyDBUpdates;
		private System.Windows.Forms.Label lblApplicableUpdateCountCaption;
		private System.Windows.Forms.Label lblApplicableUpdateCount;
		private System.Windows.Forms.Label lblAppliedUpdateCountCaption;
		private System.Windows.Forms.Label lblAppliedUpdateCount;
		private System.Windows.Forms.Label lblDownloadSW;
		private System.Windows.Forms.Label lblSW_xOfy_Text;
		private System.Windows.Forms.ProgressBar pgrDownloadSW;
		private System.Windows.Forms.Label lblApplySW;
		private System.Windows.Forms.ProgressBar pgrApplySW;
		private System.Windows.Forms.PictureBox pictInfo;
		private System.Windows.Forms.PictureBox pictExclamation;
		private System.Windows.Forms.Label lblUpdateSWNotification;
		private System.Windows.Forms.Label lblUpdateSWNote;
		private System.Windows.Forms.Button btnDownloadSW;
		private System.Windows.Forms.DataGridView dgvTP;
		private System.Windows.Forms.Label lblDownloadTP;
		private System.Windows.Forms.Label lblTP_xOfy_Text;
		private System.Windows.Forms.ProgressBar pgrDownloadTP;
		private System.Windows.Forms.Label lblApplyTP;
		private System.Windows.Forms.ProgressBar pgrApplyTP;
		private System.Windows.Forms.Label lblApplyPatchDescription;
		private System.Windows.Forms.CheckBox chkTPFiles;
		private System.Windows.Forms.Button btnCheckTPUpdates;
		private System.Windows.Forms.Button btnDownloadTP;
		private System.Windows.Forms.Label lblApplicableTPUpdateCountCaption;
		private System.Windows.Forms.Label lblApplicableTPUpdateCount;
		private System.Windows.Forms.Label lblCustomPatch;
		private System.Windows.Forms.TextBox txtCustomPatch;
		private System.Windows.Forms.Button btnCustomPatchBrowse;
		private System.Windows.Forms.Button btnApplyCustomPatch;
		private System.Windows.Forms.Label lblCustomPatchesDescription;
		private System.Windows.Forms.CheckBox chkSelectAll;
		private System.Windows.Forms.DataGridView dgvServices;
		private System.Windows.Forms.Label lblProcesses;
		private System.Windows.Forms.DataGridView dgvProcesses;
		private System.Windows.Forms.Button btnStartService;
		private System.Windows.Forms.Button btnStopService;
		private System.Windows.Forms.Button btnKillProcesses;
		private System.Windows.Forms.Button btnRefreshAll;
		private System.Windows.Forms.Label lblSharedModeActive;
		private System.Windows.Forms.Label lblSharedModeNonActive;
		private System.Windows.Forms.Label lblSharePath;
		private System.Windows.Forms.LinkLabel lnkRemoveFolderShare;
		private System.Windows.Forms.LinkLabel lnkCreateFolderShare;
		private System.Windows.Forms.GroupBox grpMirror;
		private System.Windows.Forms.RadioButton rbtnFTPMirror1;
		private System.Windows.Forms.RadioButton rbtnFTPMirror2;
		private System.Windows.Forms.RadioButton rbtnFTPMirror3;
		private System.Windows.Forms.RadioButton rbtnFTPIniFile;
		private System.Windows.Forms.Label lblTimeout;
		private System.Windows.Forms.NumericUpDown nudTimeout;
		private System.Windows.Forms.Label lblDBUpdatePath;
		private System.Windows.Forms.TextBox txtDBUpdatePath;
		private System.Windows.Forms.Button btnDBUpdatePath;
		private System.Windows.Forms.Label lblSWUpdatePath;
		private System.Windows.Forms.TextBox txtSWUpdatePath;
		private System.Windows.Forms.Button btnSWUpdatePath;
		private System.Windows.Forms.Label lblTPUpdatePath;
		private System.Windows.Forms.TextBox txtTPUpdatePath;
		private System.Windows.Forms.Button btnTPUpdatePath;
		private System.Windows.Forms.Label lblScriptRunOutputPath;
		private System.Windows.Forms.TextBox txtScriptRunOutputPath;
		private System.Windows.Forms.Button btnScriptRunOutputPath;
		private System.Windows.Forms.Label lblToolsDescription;
		private System.Windows.Forms.LinkLabel lnkCheckNewAutoUpdate;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colSelected;
		private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCP;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDBPatch;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFilePatch;
		private System.Windows.Forms.DataGridViewTextBoxColumn colReleaseDate;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTPName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTPSize;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTPModified;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTPStatus;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colServiceSelected;
		private System.Windows.Forms.DataGridViewTextBoxColumn colServiceName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colServiceDisplayName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colServiceStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colProcessId;
		private System.Windows.Forms.DataGridViewTextBoxColumn colProcessName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colProcessFile;
		private System.Windows.Forms.BindingSource bsUpdates;
		private System.Windows.Forms.BindingSource bsThirdPartyFileList;
		private System.Windows.Forms.BindingSource bsServices;
		private System.Windows.Forms.BindingSource bsRunningProcesses;

		/// <summary>
		/// The tick box of the Selected column, which holds 1 or 0. Mono paints a check box cell from
		/// its value and ticks only a bool, so the cell hands the number on as one.
		/// </summary>
		private class SelectedCheckBoxCell : System.Windows.Forms.DataGridViewCheckBoxCell
		{
			protected override object GetValue(int rowIndex)
			{
				object value = base.GetValue(rowIndex);
				return value is int ? (object)((int)value != 0) : value;
			}
		}
	}
}
