/*
 * Downloads 7z archives from a fixed table of file-name and URL pairs, unpacks each into a
 * per-user folder under local application data, and exposes the result as an update list.
 * DownloadAll fetches every table entry, DownloadExisting fetches only those whose file already
 * exists locally, and the GetUpdateURL and Download overrides work on the one entry whose name
 * matches the file name given to the constructor. Every path goes through the private
 * Download(string, Uri). That method buffers the whole response in memory before extracting, so a
 * failed request or read writes no files.
 */
using SevenZip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace WUDownload
{
    public class DownloadWHDUpdateList : DownloadListBase
    {
        protected const string UpdateList = "https://dl.dropboxusercontent.com/s/7mbvgj72ytdz76q/UpdateList.txt";

        /// <summary>
        /// Each pair maps the file name expected after extraction to the archive it comes from. The
        /// name is matched case-insensitively against UpdateListFileName, and it is also the local
        /// file that DownloadExisting checks for.
        /// </summary>
        protected List<Tuple<string, Uri>> AllDownloads = new List<Tuple<string, Uri>> {
                new Tuple<string, Uri>("Windows7-x64.xml", new Uri("https://dl.dropboxusercontent.com/s/jbf8ip2n33necv5/Windows7-x64.7z")),
                new Tuple<string, Uri>("Windows7-x86.xml", new Uri("https://dl.dropboxusercontent.com/s/qmx2nl09qstbvo2/Windows7-x86.7z")),
                new Tuple<string, Uri>("Windows8.1-x64.xml", new Uri("https://dl.dropboxusercontent.com/s/yjgnes9cd2ciz8y/Windows8.1-x64.7z")),
                new Tuple<string, Uri>("Windows8.1-x86.xml", new Uri("https://dl.dropboxusercontent.com/s/mjy09v19hi8aqxd/Windows8.1-x86.7z")),
                new Tuple<string, Uri>("Office2013-x64.xml", new Uri("https://dl.dropboxusercontent.com/s/ohwk9arhbbnzbnn/Office2013-x64.7z")),
                new Tuple<string, Uri>("Office2013-x86.xml", new Uri("https://dl.dropboxusercontent.com/s/ly7146p28amfehk/Office2013-x86.7z"))
            };

        public DownloadWHDUpdateList()
        {
        }

        /// <summary>
        /// Stores the name used to select one table entry. The parameterless constructor leaves it
        /// null, so GetUpdateURL then finds no entry.
        /// </summary>
        public DownloadWHDUpdateList(string filename)
        {
            UpdateListFileName = filename;
        }

        /// <summary>
        /// Refreshes only lists that are already present: an entry is downloaded when its file name
        /// exists in the local folder, so a fresh install fetches nothing here. The result of each
        /// download is ignored.
        /// </summary>
        public void DownloadExisting()
        {
            string folderpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Obsatra Corporation\\Windows Updates Downloader");

            foreach (var i in AllDownloads)
            {
                string path = Path.Combine(folderpath, i.Item1);

                if (File.Exists(path))
                    Download(i.Item1, i.Item2);
            }
        }

        /// <summary>
        /// Fetches every entry regardless of local state, and a failure on one entry is not
        /// reported.
        /// </summary>
        public void DownloadAll()
        {
            foreach (var i in AllDownloads)
                Download(i.Item1, i.Item2);
        }

        /// <summary>
        /// Returns true when at least one archive entry was written. Redirects are not followed,
        /// and web or IO exceptions are swallowed and yield false.
        /// </summary>
        private bool Download(string filename, Uri url)
        {
            var request = WebRequest.Create(url) as HttpWebRequest;
            request.AllowAutoRedirect = false;
            request.KeepAlive = true;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    // We will read data via the response stream
                    var inStream = response.GetResponseStream();
                    var archive = new MemoryStream();
                    var buffer = new byte[1024];
                    // Copies the response in 1 KB chunks until Read returns 0, so the full archive
                    // sits in memory before extraction starts.
                    var bytesRead = inStream.Read(buffer, 0, buffer.Length);

                    while (bytesRead > 0)
                    {
                        archive.Write(buffer, 0, bytesRead);
                        bytesRead = inStream.Read(buffer, 0, buffer.Length);
                    }

                    long length = archive.Length;

                    response.Close();
                    inStream.Close();

                    // Extract the archive


                    archive.Seek(0, SeekOrigin.Begin);
                    // The stream is rewound first so the extractor reads from the start, and
                    // Capacity trims the backing buffer to the exact byte count.
                    archive.Capacity = (int)length;

                    string folderpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        "Obsatra Corporation\\Windows Updates Downloader");

                    if (!Directory.Exists(folderpath))
                        Directory.CreateDirectory(folderpath);

                    // basePath ends in exactly one separator, so the prefix test below cannot
                    // match a sibling folder whose name merely begins with the same text.
                    string basePath = Path.GetFullPath(folderpath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                        + Path.DirectorySeparatorChar;

                    using (SevenZipExtractor extractor = new SevenZipExtractor(archive))
                    {
                        var fileNames = extractor.ArchiveFileNames;

                        bool success = false;

                        for (int i = 0; i < fileNames.Count; i++)
                        {
                            // Entries whose resolved path falls outside the folder, for example a
                            // name like ..\x.xml, are skipped instead of written.
                            var path = Path.GetFullPath(Path.Combine(folderpath, fileNames[i]));

                            if (!path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                                continue;

                            // Each entry overwrites any existing file of that name. Only the
                            // underlying stream is handed to the extractor, so the bytes are
                            // written as stored.
                            using (var fs = new StreamWriter(path, false, Encoding.ASCII))
                            {
                                extractor.ExtractFile(i, fs.BaseStream);
                                success = true;
                            }
                        }

                        response.Close();
                        inStream.Close();
                        archive.Close();

                        return success;
                    }
                }
            }
            catch (WebException)
            {
            }
            catch (IOException)
            {
            }
            return false;
        }

        public override bool GetUpdateURL()
        {
            // Returns true only when the constructor's file name matches a table entry, compared
            // ignoring case.
            var item = AllDownloads.FirstOrDefault(f => f.Item1.Equals(UpdateListFileName, StringComparison.OrdinalIgnoreCase));

            if (item == null)
                return false;
            else
                return true;
        }

        public override UpdateList Download()
        {
            // Looks up the entry the same way GetUpdateURL does. The returned list is read from
            // the local folder under UpdateListFileName, so the archive is expected to contain a
            // file of that name; null means nothing was extracted.
            var item = AllDownloads.FirstOrDefault(f => f.Item1.Equals(UpdateListFileName, StringComparison.OrdinalIgnoreCase));

            if (!Download(item.Item1, item.Item2))
                return null;

            // Request was OK
            string folderpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Obsatra Corporation\\Windows Updates Downloader");

            return new WHDUpdateList(new FileInfo(Path.Combine(folderpath, UpdateListFileName)));

        }

        private string UpdateListFileName { get; set; }
    }
}
