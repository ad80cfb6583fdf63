namespace HOAutoUpdate2_PG
{
    partial class DisplayConnectedUser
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
            this.gridConnectedUsers = new System.Windows.Forms.DataGridView();
            this.btnRetry = new System.Windows.Forms.Button();
            this.btnAbort = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridConnectedUsers)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new System.Drawing.Point(12, 9);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(660, 36);
            this.lblMsg.TabIndex = 0;
            this.lblMsg.Text = "The following users and applications are connected to the TORDARIX database. Ask them to close their sessions and click Retry, or click Abort to stop the update.";
            // 
            // gridConnectedUsers
            // 
            this.gridConnectedUsers.AllowUserToAddRows = false;
            this.gridConnectedUsers.AllowUserToDeleteRows = false;
            this.gridConnectedUsers.BackgroundColor = System.Drawing.Color.White;
            this.gridConnectedUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridConnectedUsers.Location = new System.Drawing.Point(12, 48);
            this.gridConnectedUsers.Name = "gridConnectedUsers";
            this.gridConnectedUsers.ReadOnly = true;
            this.gridConnectedUsers.RowHeadersVisible = false;
            this.gridConnectedUsers.Size = new System.Drawing.Size(660, 250);
            this.gridConnectedUsers.TabIndex = 1;
            // 
            // btnRetry
            // 
            this.btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.btnRetry.Location = new System.Drawing.Point(472, 308);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new System.Drawing.Size(97, 30);
            this.btnRetry.TabIndex = 2;
            this.btnRetry.Text = "&Retry";
            this.btnRetry.UseVisualStyleBackColor = true;
            // 
            // btnAbort
            // 
            this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btnAbort.Location = new System.Drawing.Point(575, 308);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(97, 30);
            this.btnAbort.TabIndex = 3;
            this.btnAbort.Text = "&Abort";
            this.btnAbort.UseVisualStyleBackColor = true;
            // 
            // DisplayConnectedUser
            // 
            this.AcceptButton = this.btnRetry;
            this.CancelButton = this.btnAbort;
            this.ClientSize = new System.Drawing.Size(684, 350);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.btnRetry);
            this.Controls.Add(this.gridConnectedUsers);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisplayConnectedUser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connected Users";
            ((System.ComponentModel.ISupportInitialize)(this.gridConnectedUsers)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.DataGridView gridConnectedUsers;
        private System.Windows.Forms.Button btnRetry;
        private System.Windows.Forms.Button btnAbort;
    }
}
