namespace WUDownload
{
	partial class DownloadForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblTotal = new System.Windows.Forms.Label();
			this.pbFileCount = new System.Windows.Forms.ProgressBar();
			this.lblFileSize = new System.Windows.Forms.Label();
			this.pbFileSize = new wyDay.Controls.Windows7ProgressBar();
			this.lblFileName = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.bwWorker = new System.ComponentModel.BackgroundWorker();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lblTotal);
			this.groupBox1.Controls.Add(this.pbFileCount);
			this.groupBox1.Controls.Add(this.lblFileSize);
			this.groupBox1.Controls.Add(this.pbFileSize);
			this.groupBox1.Controls.Add(this.lblFileName);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(12, 15);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(684, 174);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Download";
			// 
			// lblTotal
			// 
			this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTotal.Location = new System.Drawing.Point(6, 143);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(672, 20);
			this.lblTotal.TabIndex = 4;
			this.lblTotal.Text = "label1";
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbFileCount
			// 
			this.pbFileCount.Location = new System.Drawing.Point(9, 111);
			this.pbFileCount.Name = "pbFileCount";
			this.pbFileCount.Size = new System.Drawing.Size(669, 23);
			this.pbFileCount.TabIndex = 3;
			// 
			// lblFileSize
			// 
			this.lblFileSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFileSize.Location = new System.Drawing.Point(6, 85);
			this.lblFileSize.Name = "lblFileSize";
			this.lblFileSize.Size = new System.Drawing.Size(672, 20);
			this.lblFileSize.TabIndex = 2;
			this.lblFileSize.Text = "label1";
			this.lblFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbFileSize
			// 
			this.pbFileSize.ContainerControl = this;
			this.pbFileSize.Location = new System.Drawing.Point(9, 55);
			this.pbFileSize.Name = "pbFileSize";
			this.pbFileSize.ShowInTaskbar = true;
			this.pbFileSize.Size = new System.Drawing.Size(669, 23);
			this.pbFileSize.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.pbFileSize.TabIndex = 1;
			// 
			// lblFileName
			// 
			this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFileName.Location = new System.Drawing.Point(6, 26);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(672, 20);
			this.lblFileName.TabIndex = 0;
			this.lblFileName.Text = "label1";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(621, 198);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// bwWorker
			// 
			this.bwWorker.WorkerReportsProgress = true;
			this.bwWorker.WorkerSupportsCancellation = true;
			this.bwWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwWorker_DoWork);
			this.bwWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwWorker_ProgressChanged);
			this.bwWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwWorker_RunWorkerCompleted);
			// 
			// DownloadForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(710, 230);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DownloadForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Windows Updates Downloader 2";
			this.Load += new System.EventHandler(this.DownloadForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.ProgressBar pbFileCount;
		private System.Windows.Forms.Label lblFileSize;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.BackgroundWorker bwWorker;
		private wyDay.Controls.Windows7ProgressBar pbFileSize;
	}
}
