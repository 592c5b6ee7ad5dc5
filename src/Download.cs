using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace WUDownload
{
    /// <summary>
    /// Downloads the checked update items into DownloadParameters.Current.RootFolder, reporting
    /// its progress through the worker that runs it.
    /// </summary>
    public class Download
    {
        /// <summary>
        /// The progress kinds passed as the percentage of ReportProgress. The user state is the
        /// file name for FileName, the host length (-1 when unknown) for FileSize, and this
        /// Download for TransferSize and FileDone.
        /// </summary>
        public enum DownloadProgress
        {
            FileName,
            FileSize,
            TransferSize,
            FileDone
        }

        public Download(List<UpdateItem> items)
        {
            Items = items;
        }

        private List<UpdateItem> Items { get; set; }

        /// <summary>
        /// Bytes of the current file transferred so far.
        /// </summary>
        public Int64 TransferredSize { get; private set; }

        public void Start(BackgroundWorker worker, DoWorkEventArgs e)
        {
            foreach (UpdateItem item in Items)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                worker.ReportProgress((int)DownloadProgress.FileName, item.FileName);
                if (DownloadItem(item, worker) == false)
                {
                    e.Cancel = true;
                    return;
                }
                worker.ReportProgress((int)DownloadProgress.FileDone, this);
            }
        }

        /// <summary>
        /// Returns false only when the download was cancelled. Web and IO errors skip the item.
        /// </summary>
        private bool DownloadItem(UpdateItem item, BackgroundWorker worker)
        {
            DownloadParameters parameters = DownloadParameters.Current;
            string folder = parameters.RootFolder;
            if (parameters.UseCategoryFolder)
            {
                folder = Path.Combine(folder, parameters.Categories[item.Category]);
                if (String.IsNullOrEmpty(item.SubFolder) == false)
                    folder = Path.Combine(folder, item.SubFolder);
            }

            TransferredSize = 0;
            var request = WebRequest.Create(item.DownloadAddress) as HttpWebRequest;
            request.Proxy = parameters.Proxy;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    long length = response.ContentLength;
                    worker.ReportProgress((int)DownloadProgress.FileSize, length);

                    string path = Path.Combine(folder, item.FileName);
                    // A file of the host's length is taken as already downloaded.
                    if (parameters.ForceDownload == false && File.Exists(path) && new FileInfo(path).Length == length)
                        return true;

                    Directory.CreateDirectory(folder);
                    using (Stream responseStream = response.GetResponseStream())
                    using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[8192];
                        int bytesRead = responseStream.Read(buffer, 0, buffer.Length);
                        while (bytesRead > 0)
                        {
                            if (worker.CancellationPending)
                                return false;
                            file.Write(buffer, 0, bytesRead);
                            TransferredSize += bytesRead;
                            worker.ReportProgress((int)DownloadProgress.TransferSize, this);
                            bytesRead = responseStream.Read(buffer, 0, buffer.Length);
                        }
                    }

                    if (parameters.UseServerTime)
                        File.SetLastWriteTime(path, response.LastModified);
                }
            }
            catch (WebException) // Typically (404) Not Found
            {
            }
            catch (IOException)
            {
                // If we cannot create the file
            }
            return true;
        }
    }
}
