namespace HOAutoUpdate2_PG
{
    partial class VersionEnforcementAckForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMsg = new System.Windows.Forms.Label();
            this.lblEnforcedVersionCaption = new System.Windows.Forms.Label();
            this.lblEnforcedVersion = new System.Windows.Forms.Label();
            this.lblLastEnforcedCaption = new System.Windows.Forms.Label();
            this.lblLastEnforced = new System.Windows.Forms.Label();
            this.lblBufferDays = new System.Windows.Forms.Label();
            this.nudBufferDays = new System.Windows.Forms.NumericUpDown();
            this.lblRemarks = new System.Windows.Forms.Label();
            this.txtRemarks = new System.Windows.Forms.TextBox();
            this.chkAcknowledge = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudBufferDays)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new System.Drawing.Point(12, 9);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(460, 36);
            this.lblMsg.Text = "This update changes the HO version. The POS version below will be enforced on all active live sync POS systems.";
            // 
            // lblEnforcedVersionCaption
            // 
            this.lblEnforcedVersionCaption.Location = new System.Drawing.Point(12, 52);
            this.lblEnforcedVersionCaption.Name = "lblEnforcedVersionCaption";
            this.lblEnforcedVersionCaption.Size = new System.Drawing.Size(160, 20);
            this.lblEnforcedVersionCaption.Text = "POS version to enforce:";
            // 
            // lblEnforcedVersion
            // 
            this.lblEnforcedVersion.Location = new System.Drawing.Point(180, 52);
            this.lblEnforcedVersion.Name = "lblEnforcedVersion";
            this.lblEnforcedVersion.Size = new System.Drawing.Size(292, 20);
            // 
            // lblLastEnforcedCaption
            // 
            this.lblLastEnforcedCaption.Location = new System.Drawing.Point(12, 78);
            this.lblLastEnforcedCaption.Name = "lblLastEnforcedCaption";
            this.lblLastEnforcedCaption.Size = new System.Drawing.Size(160, 20);
            this.lblLastEnforcedCaption.Text = "Last enforced version:";
            // 
            // lblLastEnforced
            // 
            this.lblLastEnforced.Location = new System.Drawing.Point(180, 78);
            this.lblLastEnforced.Name = "lblLastEnforced";
            this.lblLastEnforced.Size = new System.Drawing.Size(292, 20);
            this.lblLastEnforced.Text = "None";
            // 
            // lblBufferDays
            // 
            this.lblBufferDays.Location = new System.Drawing.Point(12, 106);
            this.lblBufferDays.Name = "lblBufferDays";
            this.lblBufferDays.Size = new System.Drawing.Size(160, 20);
            this.lblBufferDays.Text = "Buffer duration (days):";
            // 
            // nudBufferDays
            // 
            this.nudBufferDays.Location = new System.Drawing.Point(180, 104);
            this.nudBufferDays.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            this.nudBufferDays.Name = "nudBufferDays";
            this.nudBufferDays.Size = new System.Drawing.Size(80, 22);
            // 
            // lblRemarks
            // 
            this.lblRemarks.Location = new System.Drawing.Point(12, 134);
            this.lblRemarks.Name = "lblRemarks";
            this.lblRemarks.Size = new System.Drawing.Size(160, 20);
            this.lblRemarks.Text = "Remarks:";
            // 
            // txtRemarks
            // 
            this.txtRemarks.Location = new System.Drawing.Point(180, 132);
            this.txtRemarks.Multiline = true;
            this.txtRemarks.Name = "txtRemarks";
            this.txtRemarks.Size = new System.Drawing.Size(292, 60);
            // 
            // chkAcknowledge
            // 
            this.chkAcknowledge.Location = new System.Drawing.Point(12, 200);
            this.chkAcknowledge.Name = "chkAcknowledge";
            this.chkAcknowledge.Size = new System.Drawing.Size(460, 24);
            this.chkAcknowledge.Text = "I acknowledge that this version will be enforced and cannot be reverted.";
            this.chkAcknowledge.CheckedChanged += new System.EventHandler(this.chkAcknowledge_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(294, 232);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(86, 30);
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(386, 232);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 30);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // VersionEnforcementAckForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 274);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.lblEnforcedVersionCaption);
            this.Controls.Add(this.lblEnforcedVersion);
            this.Controls.Add(this.lblLastEnforcedCaption);
            this.Controls.Add(this.lblLastEnforced);
            this.Controls.Add(this.lblBufferDays);
            this.Controls.Add(this.nudBufferDays);
            this.Controls.Add(this.lblRemarks);
            this.Controls.Add(this.txtRemarks);
            this.Controls.Add(this.chkAcknowledge);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionEnforcementAckForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "POS Version Enforcement";
            ((System.ComponentModel.ISupportInitialize)(this.nudBufferDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Label lblEnforcedVersionCaption;
        private System.Windows.Forms.Label lblEnforcedVersion;
        private System.Windows.Forms.Label lblLastEnforcedCaption;
        private System.Windows.Forms.Label lblLastEnforced;
        private System.Windows.Forms.Label lblBufferDays;
        private System.Windows.Forms.NumericUpDown nudBufferDays;
        private System.Windows.Forms.Label lblRemarks;
        private System.Windows.Forms.TextBox txtRemarks;
        private System.Windows.Forms.CheckBox chkAcknowledge;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
