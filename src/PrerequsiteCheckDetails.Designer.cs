namespace HOAutoUpdate2_PG
{
    partial class PrerequsiteCheckDetails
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrerequsiteCheckDetails));
            this.gridPrereqDeatails = new System.Windows.Forms.DataGridView();
            this.lblMsg = new System.Windows.Forms.Label();
            this.txtDetails = new System.Windows.Forms.RichTextBox();
            this.btnViewArticle = new System.Windows.Forms.Button();
            this.btnInstall = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridPrereqDeatails)).BeginInit();
            this.SuspendLayout();
            // 
            // gridPrereqDeatails
            // 
            this.gridPrereqDeatails.AllowUserToAddRows = false;
            this.gridPrereqDeatails.AllowUserToDeleteRows = false;
            this.gridPrereqDeatails.BackgroundColor = System.Drawing.Color.White;
            this.gridPrereqDeatails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridPrereqDeatails.Location = new System.Drawing.Point(16, 53);
            this.gridPrereqDeatails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gridPrereqDeatails.Name = "gridPrereqDeatails";
            this.gridPrereqDeatails.ReadOnly = true;
            this.gridPrereqDeatails.RowHeadersVisible = false;
            this.gridPrereqDeatails.RowHeadersWidth = 51;
            this.gridPrereqDeatails.Size = new System.Drawing.Size(541, 302);
            this.gridPrereqDeatails.TabIndex = 0;
            this.gridPrereqDeatails.SelectionChanged += new System.EventHandler(this.gridPrereqDeatails_SelectionChanged);
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new System.Drawing.Point(12, 11);
            this.lblMsg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(939, 38);
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = resources.GetString("lblMsg.Text");
            // 
            // txtDetails
            // 
            this.txtDetails.Location = new System.Drawing.Point(565, 53);
            this.txtDetails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            this.txtDetails.Size = new System.Drawing.Size(388, 259);
            this.txtDetails.TabIndex = 2;
            this.txtDetails.Text = "";
            // 
            // btnViewArticle
            // 
            this.btnViewArticle.Location = new System.Drawing.Point(692, 320);
            this.btnViewArticle.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnViewArticle.Name = "btnViewArticle";
            this.btnViewArticle.Size = new System.Drawing.Size(119, 33);
            this.btnViewArticle.TabIndex = 3;
            this.btnViewArticle.Text = "&View Article";
            this.btnViewArticle.UseVisualStyleBackColor = true;
            this.btnViewArticle.Click += new System.EventHandler(this.btnViewArticle_Click);
            // 
            // btnInstall
            // 
            this.btnInstall.Location = new System.Drawing.Point(565, 320);
            this.btnInstall.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(119, 33);
            this.btnInstall.TabIndex = 4;
            this.btnInstall.Text = "&Install";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(836, 320);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(119, 33);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(16, 370);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(80, 17);
            this.lblStatus.TabIndex = 8;
            this.lblStatus.Text = "status label";
            // 
            // PrerequsiteCheckDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(967, 404);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnViewArticle);
            this.Controls.Add(this.txtDetails);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.gridPrereqDeatails);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrerequsiteCheckDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pre-requisite Check Result";
            ((System.ComponentModel.ISupportInitialize)(this.gridPrereqDeatails)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView gridPrereqDeatails;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.RichTextBox txtDetails;
        private System.Windows.Forms.Button btnViewArticle;
        private System.Windows.Forms.Button btnInstall;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblStatus;
    }
}
