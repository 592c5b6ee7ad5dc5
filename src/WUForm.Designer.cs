namespace WUDownload
{
    partial class WUForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WUForm));
            this.label1 = new System.Windows.Forms.Label();
            this.cboUpdateList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnFolder = new System.Windows.Forms.Button();
            this.tvUpdates = new System.Windows.Forms.TreeView();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.llCheck = new System.Windows.Forms.LinkLabel();
            this.llUncheck = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.cbuseAuthentication = new System.Windows.Forms.CheckBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.txtURI = new System.Windows.Forms.TextBox();
            this.cbUseProxy = new System.Windows.Forms.CheckBox();
            this.cbServerTimes = new System.Windows.Forms.CheckBox();
            this.cbDownloadUpdates = new System.Windows.Forms.CheckBox();
            this.cbForce = new System.Windows.Forms.CheckBox();
            this.cbUnlisted = new System.Windows.Forms.CheckBox();
            this.cbTooltips = new System.Windows.Forms.CheckBox();
            this.cbDates = new System.Windows.Forms.CheckBox();
            this.cbCategory = new System.Windows.Forms.CheckBox();
            this.cbProduct = new System.Windows.Forms.CheckBox();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.btnManage = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Update List";
            // 
            // cboUpdateList
            // 
            this.cboUpdateList.BackColor = System.Drawing.SystemColors.Window;
            this.cboUpdateList.FormattingEnabled = true;
            this.cboUpdateList.Location = new System.Drawing.Point(16, 28);
            this.cboUpdateList.Name = "cboUpdateList";
            this.cboUpdateList.Size = new System.Drawing.Size(327, 21);
            this.cboUpdateList.TabIndex = 1;
            this.cboUpdateList.SelectedValueChanged += new System.EventHandler(this.cboUpdateList_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Download Folder";
            // 
            // btnFolder
            // 
            this.btnFolder.Location = new System.Drawing.Point(610, 77);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(75, 23);
            this.btnFolder.TabIndex = 4;
            this.btnFolder.Text = "Change";
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // tvUpdates
            // 
            this.tvUpdates.Location = new System.Drawing.Point(16, 109);
            this.tvUpdates.Name = "tvUpdates";
            this.tvUpdates.Size = new System.Drawing.Size(669, 265);
            this.tvUpdates.TabIndex = 5;
            this.tvUpdates.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvUpdates_AfterCheck);
            this.tvUpdates.DoubleClick += new System.EventHandler(this.tvUpdates_DoubleClick);
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(597, 384);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(87, 23);
            this.btnDownload.TabIndex = 6;
            this.btnDownload.Text = "Download";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnOptions
            // 
            this.btnOptions.Location = new System.Drawing.Point(16, 384);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(94, 23);
            this.btnOptions.TabIndex = 7;
            this.btnOptions.Text = "Show Options";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // llCheck
            // 
            this.llCheck.AutoSize = true;
            this.llCheck.Location = new System.Drawing.Point(259, 390);
            this.llCheck.Name = "llCheck";
            this.llCheck.Size = new System.Drawing.Size(52, 13);
            this.llCheck.TabIndex = 8;
            this.llCheck.TabStop = true;
            this.llCheck.Text = "Check All";
            this.llCheck.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCheck_LinkClicked);
            // 
            // llUncheck
            // 
            this.llUncheck.AutoSize = true;
            this.llUncheck.Location = new System.Drawing.Point(327, 390);
            this.llUncheck.Name = "llUncheck";
            this.llUncheck.Size = new System.Drawing.Size(65, 13);
            this.llUncheck.TabIndex = 9;
            this.llUncheck.TabStop = true;
            this.llUncheck.Text = "Uncheck All";
            this.llUncheck.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llUncheck_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(311, 390);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(12, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "/";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbServerTimes);
            this.groupBox1.Controls.Add(this.cbDownloadUpdates);
            this.groupBox1.Controls.Add(this.cbForce);
            this.groupBox1.Controls.Add(this.cbUnlisted);
            this.groupBox1.Controls.Add(this.cbTooltips);
            this.groupBox1.Controls.Add(this.cbDates);
            this.groupBox1.Controls.Add(this.cbCategory);
            this.groupBox1.Controls.Add(this.cbProduct);
            this.groupBox1.Location = new System.Drawing.Point(16, 423);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(669, 78);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtPassword);
            this.groupBox2.Controls.Add(this.txtUserName);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.cbuseAuthentication);
            this.groupBox2.Controls.Add(this.txtPort);
            this.groupBox2.Controls.Add(this.txtURI);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.cbUseProxy);
            this.groupBox2.Location = new System.Drawing.Point(16, 513);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(668, 96);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Proxy Settings";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(529, 68);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(133, 20);
            this.txtPassword.TabIndex = 8;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(527, 50);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Password";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(388, 50);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Username";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Address";
            // 
            // txtUserName
            // 
            this.txtUserName.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::WUDownload.Properties.Settings.Default, "UserName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtUserName.Location = new System.Drawing.Point(389, 68);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(133, 20);
            this.txtUserName.TabIndex = 7;
            this.txtUserName.Text = global::WUDownload.Properties.Settings.Default.UserName;
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // cbuseAuthentication
            // 
            this.cbuseAuthentication.AutoSize = true;
            this.cbuseAuthentication.Checked = global::WUDownload.Properties.Settings.Default.UseAuthentication;
            this.cbuseAuthentication.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "UseAuthentication", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbuseAuthentication.Location = new System.Drawing.Point(392, 23);
            this.cbuseAuthentication.Name = "cbuseAuthentication";
            this.cbuseAuthentication.Size = new System.Drawing.Size(115, 17);
            this.cbuseAuthentication.TabIndex = 4;
            this.cbuseAuthentication.Text = "Use authentication";
            this.cbuseAuthentication.UseVisualStyleBackColor = true;
            this.cbuseAuthentication.CheckedChanged += new System.EventHandler(this.cbuseAuthentication_CheckedChanged);
            // 
            // txtPort
            // 
            this.txtPort.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::WUDownload.Properties.Settings.Default, "ProxyPort", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtPort.Location = new System.Drawing.Point(335, 68);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(46, 20);
            this.txtPort.TabIndex = 3;
            this.txtPort.Text = global::WUDownload.Properties.Settings.Default.ProxyPort;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // txtURI
            // 
            this.txtURI.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::WUDownload.Properties.Settings.Default, "ProxyAddress", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtURI.Location = new System.Drawing.Point(8, 68);
            this.txtURI.Name = "txtURI";
            this.txtURI.Size = new System.Drawing.Size(319, 20);
            this.txtURI.TabIndex = 2;
            this.txtURI.Text = global::WUDownload.Properties.Settings.Default.ProxyAddress;
            this.txtURI.TextChanged += new System.EventHandler(this.txtURI_TextChanged);
            // 
            // cbUseProxy
            // 
            this.cbUseProxy.AutoSize = true;
            this.cbUseProxy.Checked = global::WUDownload.Properties.Settings.Default.UseProxy;
            this.cbUseProxy.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "UseProxy", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbUseProxy.Location = new System.Drawing.Point(8, 23);
            this.cbUseProxy.Name = "cbUseProxy";
            this.cbUseProxy.Size = new System.Drawing.Size(74, 17);
            this.cbUseProxy.TabIndex = 0;
            this.cbUseProxy.Text = "Use Proxy";
            this.cbUseProxy.UseVisualStyleBackColor = true;
            this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
            // 
            // cbServerTimes
            // 
            this.cbServerTimes.AutoSize = true;
            this.cbServerTimes.Checked = global::WUDownload.Properties.Settings.Default.ServerTime;
            this.cbServerTimes.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "ServerTime", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbServerTimes.Location = new System.Drawing.Point(452, 52);
            this.cbServerTimes.Name = "cbServerTimes";
            this.cbServerTimes.Size = new System.Drawing.Size(102, 17);
            this.cbServerTimes.TabIndex = 7;
            this.cbServerTimes.Text = "Set Server Time";
            this.cbServerTimes.UseVisualStyleBackColor = true;
            this.cbServerTimes.CheckedChanged += new System.EventHandler(this.cbServerTimes_CheckedChanged);
            // 
            // cbDownloadUpdates
            // 
            this.cbDownloadUpdates.AutoSize = true;
            this.cbDownloadUpdates.Checked = global::WUDownload.Properties.Settings.Default.DownloadUpdates;
            this.cbDownloadUpdates.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "DownloadUpdates", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbDownloadUpdates.Location = new System.Drawing.Point(298, 52);
            this.cbDownloadUpdates.Name = "cbDownloadUpdates";
            this.cbDownloadUpdates.Size = new System.Drawing.Size(117, 17);
            this.cbDownloadUpdates.TabIndex = 6;
            this.cbDownloadUpdates.Text = "Download Updates";
            this.cbDownloadUpdates.UseVisualStyleBackColor = true;
            this.cbDownloadUpdates.CheckedChanged += new System.EventHandler(this.cbDownloadUpdates_CheckedChanged);
            // 
            // cbForce
            // 
            this.cbForce.AutoSize = true;
            this.cbForce.Checked = global::WUDownload.Properties.Settings.Default.DownloadExists;
            this.cbForce.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "DownloadExists", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbForce.Location = new System.Drawing.Point(140, 52);
            this.cbForce.Name = "cbForce";
            this.cbForce.Size = new System.Drawing.Size(111, 17);
            this.cbForce.TabIndex = 5;
            this.cbForce.Text = "Download if exists";
            this.cbForce.UseVisualStyleBackColor = true;
            this.cbForce.CheckedChanged += new System.EventHandler(this.cbForce_CheckedChanged);
            // 
            // cbUnlisted
            // 
            this.cbUnlisted.AutoSize = true;
            this.cbUnlisted.Checked = global::WUDownload.Properties.Settings.Default.RemoveUnlisted;
            this.cbUnlisted.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "RemoveUnlisted", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbUnlisted.Enabled = false;
            this.cbUnlisted.Location = new System.Drawing.Point(6, 52);
            this.cbUnlisted.Name = "cbUnlisted";
            this.cbUnlisted.Size = new System.Drawing.Size(126, 17);
            this.cbUnlisted.TabIndex = 4;
            this.cbUnlisted.Text = "Remove unlisted files";
            this.cbUnlisted.UseVisualStyleBackColor = true;
            // 
            // cbTooltips
            // 
            this.cbTooltips.AutoSize = true;
            this.cbTooltips.Checked = global::WUDownload.Properties.Settings.Default.ShowTooltips;
            this.cbTooltips.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "ShowTooltips", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbTooltips.Location = new System.Drawing.Point(452, 24);
            this.cbTooltips.Name = "cbTooltips";
            this.cbTooltips.Size = new System.Drawing.Size(143, 17);
            this.cbTooltips.TabIndex = 3;
            this.cbTooltips.Text = "Show description tooltips";
            this.cbTooltips.UseVisualStyleBackColor = true;
            this.cbTooltips.CheckedChanged += new System.EventHandler(this.cbTooltips_CheckedChanged);
            // 
            // cbDates
            // 
            this.cbDates.AutoSize = true;
            this.cbDates.Checked = global::WUDownload.Properties.Settings.Default.ShowDates;
            this.cbDates.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "ShowDates", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbDates.Location = new System.Drawing.Point(298, 24);
            this.cbDates.Name = "cbDates";
            this.cbDates.Size = new System.Drawing.Size(118, 17);
            this.cbDates.TabIndex = 2;
            this.cbDates.Text = "Show publish dates";
            this.cbDates.UseVisualStyleBackColor = true;
            this.cbDates.CheckedChanged += new System.EventHandler(this.cbDates_CheckedChanged);
            // 
            // cbCategory
            // 
            this.cbCategory.AutoSize = true;
            this.cbCategory.Checked = global::WUDownload.Properties.Settings.Default.CategoryFolder;
            this.cbCategory.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "CategoryFolder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbCategory.Location = new System.Drawing.Point(140, 24);
            this.cbCategory.Name = "cbCategory";
            this.cbCategory.Size = new System.Drawing.Size(128, 17);
            this.cbCategory.TabIndex = 1;
            this.cbCategory.Text = "Category as subfolder";
            this.cbCategory.UseVisualStyleBackColor = true;
            this.cbCategory.CheckedChanged += new System.EventHandler(this.cbCategory_CheckedChanged);
            // 
            // cbProduct
            // 
            this.cbProduct.AutoSize = true;
            this.cbProduct.Checked = global::WUDownload.Properties.Settings.Default.ProductFolder;
            this.cbProduct.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::WUDownload.Properties.Settings.Default, "ProductFolder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbProduct.Location = new System.Drawing.Point(6, 24);
            this.cbProduct.Name = "cbProduct";
            this.cbProduct.Size = new System.Drawing.Size(126, 17);
            this.cbProduct.TabIndex = 0;
            this.cbProduct.Text = "Product As Subfolder";
            this.cbProduct.UseVisualStyleBackColor = true;
            // 
            // txtFolder
            // 
            this.txtFolder.BackColor = System.Drawing.SystemColors.Info;
            this.txtFolder.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::WUDownload.Properties.Settings.Default, "SelectedFolder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtFolder.Location = new System.Drawing.Point(16, 78);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new System.Drawing.Size(582, 20);
            this.txtFolder.TabIndex = 3;
            this.txtFolder.Text = global::WUDownload.Properties.Settings.Default.SelectedFolder;
            this.txtFolder.TextChanged += new System.EventHandler(this.txtFolder_TextChanged);
            // 
            // btnManage
            // 
            this.btnManage.Image = global::WUDownload.Properties.Resources.manage;
            this.btnManage.Location = new System.Drawing.Point(349, 27);
            this.btnManage.Name = "btnManage";
            this.btnManage.Size = new System.Drawing.Size(23, 23);
            this.btnManage.TabIndex = 13;
            this.btnManage.UseVisualStyleBackColor = true;
            this.btnManage.Click += new System.EventHandler(this.btnManage_Click);
            // 
            // WUForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(701, 627);
            this.Controls.Add(this.btnManage);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.llUncheck);
            this.Controls.Add(this.llCheck);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.tvUpdates);
            this.Controls.Add(this.btnFolder);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboUpdateList);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WUForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Windows Updates Downloader 2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WUForm_FormClosing);
            this.Load += new System.EventHandler(this.WUForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboUpdateList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.TreeView tvUpdates;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.LinkLabel llCheck;
        private System.Windows.Forms.LinkLabel llUncheck;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbUnlisted;
        private System.Windows.Forms.CheckBox cbTooltips;
        private System.Windows.Forms.CheckBox cbDates;
        private System.Windows.Forms.CheckBox cbCategory;
        private System.Windows.Forms.CheckBox cbProduct;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbuseAuthentication;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.TextBox txtURI;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbUseProxy;
        private System.Windows.Forms.CheckBox cbForce;
        private System.Windows.Forms.CheckBox cbDownloadUpdates;
        private System.Windows.Forms.CheckBox cbServerTimes;
        private System.Windows.Forms.Button btnManage;
    }
}
