/*
 * Shows progress while a background worker downloads a list of update items, then closes itself.
 * The constructor wraps the items in a Download object and starts bwWorker, and DoWork hands the
 * worker to Download.Start. Download.Start reports through ProgressChanged, which reads the
 * progress percentage as a Download.DownloadProgress code and UserState as that code's payload.
 * FileSize, FileSizeString and FileCount carry state between events, so each file's FileSize
 * report must come before its TransferSize and FileDone reports. Load places the form over
 * OwningForm, and the end of the worker closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace WUDownload
{
	public partial class DownloadForm : Form
	{
		public DownloadForm(Form parent, UpdateList ul, List<UpdateItem> nodes)
		{
			InitializeComponent();
			this.Text += "(" + ul.ToString() + ")";
			Download download = new Download(nodes);
			lblFileName.Text = string.Empty;
			lblFileSize.Text = string.Empty;
			lblTotal.Text = string.Empty;
			// This maximum also serves as the total item count shown in lblTotal.
			pbFileCount.Maximum = nodes.Count;
			FileCount = 0;
			OwningForm = parent;
			// The worker starts before the form is shown; Load only sets the position.
			bwWorker.RunWorkerAsync(download);

		}


		private long FileSize
		{
			get;
			set;
		}

		private string FileSizeString
		{	
			get;
			set;
		}

		private int FileCount
		{
			get;
			set;
		}

		private Form OwningForm
		{
			get;
			set;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (bwWorker.IsBusy)
			{
				try
				{
					// CancelAsync only requests a stop; the form closes later from
					// RunWorkerCompleted. If the request throws, the form closes at once.
					bwWorker.CancelAsync();
				}
				catch
				{
					this.Close();
				}
			}
			else
				this.Close();
		}

		private void bwWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			Download download = (Download)e.Argument;
			System.ComponentModel.BackgroundWorker bw = (System.ComponentModel.BackgroundWorker)sender;
			download.Start(bw, e);
		}

		private void bwWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// The percentage is not a percentage here but an event code, and UserState's type
			// depends on that code.
			switch ((Download.DownloadProgress)e.ProgressPercentage)
			{
				case Download.DownloadProgress.FileName:
					lblFileName.Text = e.UserState as string;
					lblTotal.Text = "Downloading item " + (FileCount + 1).ToString() + " of " + pbFileCount.Maximum.ToString();
					break;
				
				case Download.DownloadProgress.FileSize:
					FileSize = (long)e.UserState;
					if (FileSize >= 0)
					{
						FileSizeString = ConvertToSizeString(FileSize);
						// ProgressBar.Maximum is an int, so larger sizes are capped at
						// int.MaxValue.
						pbFileSize.Maximum = (int)Math.Min(FileSize, int.MaxValue);
					}
					else
					{
						// A negative size is shown as unknown, and a zero maximum keeps the bar
						// empty for the whole file.
						FileSizeString = " ?";
						pbFileSize.Maximum = 0;
					}
					break;

				case Download.DownloadProgress.TransferSize:
					Int64 size = (e.UserState as Download).TransferredSize;
					lblFileSize.Text = ConvertToSizeString(size) + " of " + FileSizeString;
					// Setting Value above Maximum throws ArgumentOutOfRangeException, so bytes
					// beyond the known size are not drawn.
					if (size <= pbFileSize.Maximum)
						pbFileSize.Value = (int)size;
					break;

				case Download.DownloadProgress.FileDone:
					pbFileCount.Increment(1);
					this.FileCount++;
					// On completion the label shows the full size as transferred, whatever the
					// last transfer report said.
					lblFileSize.Text = FileSizeString + " of " + FileSizeString;
					break;
			}
		}


		private void bwWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Runs after success, cancellation or an error alike, so every ending closes the form.
			this.Close();
		}

		private void DownloadForm_Load(object sender, EventArgs e)
		{
			Rectangle workingArea = Screen.GetWorkingArea(OwningForm);
			Point loc = new Point(0,0);
			Point offset = OwningForm.Location;
			// Centres vertically over the owner: for an owner at Y 100 with height 600 and this
			// form 260 high, Y is 100 + 300 - 130 = 270. Only the top and left edges are clamped
			// to the working area.
			loc.Y = offset.Y + OwningForm.Height/2 - this.Height/2;
			if (loc.Y < workingArea.Y)
				loc.Y = workingArea.Y;
			loc.X = OwningForm.Location.X + OwningForm.Width / 2 - this.Width / 2;
			if (loc.X < workingArea.X)
				loc.X = workingArea.X;
			Location = loc;

		}

		#region Helper functions

		/// <summary>
		/// Converts a size in bytes to a formatted string with the size in kilobytes or megabytes depending on the value of the size.
		/// </summary>
		/// <param name="len">A size in bytes</param>
		/// <returns>Formatted string containing size with two decimal digits after the point and Kb or Mb mnemonics.</returns>
		public string ConvertToSizeString(Int64 len)
		{
			// The switch to megabytes happens at 1000 Kb, not 1024. 512000 bytes gives "500.00
			// Kb", while 1024000 bytes gives 1000 Kb and so prints "0.98 Mb".
			decimal s = Convert.ToDecimal(len) / 1024;
			if ( s < 1000 )
				return s.ToString("F2")+" Kb";
			else
			{
                s /= 1024;
				return s.ToString("F2")+" Mb";
			}

		}
		#endregion
	}
}
