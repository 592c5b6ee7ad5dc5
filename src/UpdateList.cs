/*
 * Reads an update-list XML file into a display name, a folder name, a category table and updates
 * grouped by category, and checks over HTTP whether a different list is available. The loading
 * constructor runs in a fixed order, because the name includes the last-update value and the
 * version check compares against it. CheckVersion fetches a text response, passes it through the
 * overridable ExtractUpdateDate, and reports a change when the result differs from LastUpdate.
 * GetDownloadClass supplies the downloader for a refreshed copy. LorrevelUpdateList keeps the same
 * loading but reads its date from a fixed web page and names a shared x86-x64 archive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace WUDownload
{
    public class UpdateList
    {
        /// <summary>
        /// Leaves every property null, including UpdateURL, so CheckVersion returns false unless a
        /// derived class overrides it.
        /// </summary>
        public UpdateList()
        {
            // For the WHDUpdateList class only
        }

        public UpdateList(FileInfo ulFile)
        {
            // The root must carry a lastupdate attribute, plus product, platform and language
            // attributes, because LoadUpdateURL reads their values without a null check.
            XElement doc = XElement.Load(ulFile.FullName);

            // Slashes become dashes so the stored value can be compared with the dash-separated
            // date that the derived ExtractUpdateDate builds.
            LastUpdate = doc.Attribute("lastupdate").Value.Replace('/', '-');

            // LastUpdate is set before LoadName because the display name embeds it.
            LoadName(doc);
            LoadUpdateURL(doc);
            LoadCategories(doc);
            LoadUpdates(doc);

            FileName = ulFile.Name;
        }

        /// <summary>
        /// FolderName joins product, servicepack, upper-cased platform and language with single
        /// spaces, skipping missing attributes; Name then adds the last update in parentheses. For
        /// example, product Windows 7, platform x64 and language English give the FolderName
        /// Windows 7 X64 English.
        /// </summary>
        private void LoadName(XElement ul)
        {
            StringBuilder sb = new StringBuilder();

            AppendName(ul, sb, "product");
            AppendName(ul, sb, "servicepack");
            AppendName(ul, sb, "platform", true);
            AppendName(ul, sb, "language");

            // Save the folder name for later
            FolderName = sb.ToString();

            sb.Append(" (");
            sb.Append(LastUpdate);
            sb.Append(")");
            Name = sb.ToString();
        }

        protected void AppendName(XElement ul, StringBuilder name, string attributeName, bool upperCase = false)
        {
            var a = ul.Attribute(attributeName);
            if (a == null)
                return;

            // A space is added only between parts, so a missing first attribute leaves no leading
            // space.
            if (name.Length != 0)
                name.Append(" ");

            string n = a.Value;
            if (upperCase)
                n = n.ToUpper();

            name.Append(n);
        }

        /// <summary>
        /// Categories is always a dictionary afterwards, and it is empty when no categories element
        /// exists. Each child needs a numeric id attribute, and a duplicate id throws from
        /// Dictionary.Add and stops loading.
        /// </summary>
        private void LoadCategories(XElement ul)
        {
            Categories = new Dictionary<int, string>();

            // The element is looked up in the root's namespace, so a namespaced document still
            // matches.
            XElement cat = ul.Elements(ul.Name.Namespace + "categories").FirstOrDefault();

            if (cat == null)
                return;

            foreach (var i in cat.Elements())
            {
                string id = i.Attribute("id").Value;
                string name = i.Value;

                Categories.Add(Convert.ToInt32(id), name);
            }
        }

        /// <summary>
        /// Unlike Categories, Updates stays null when there is no updates element, so code that
        /// reads it must allow for null.
        /// </summary>
        private void LoadUpdates(XElement ul)
        {
            XElement updates = ul.Elements(ul.Name.Namespace + "updates").FirstOrDefault();

            if (updates == null)
                return;

            Updates = new Dictionary<int, List<UpdateItem>>();

            foreach (XElement e in updates.Elements())
            {
                UpdateItem ud = new UpdateItem(e);

                List<UpdateItem> list;
                // Groups items by their Category value, creating each bucket the first time a
                // category appears and keeping file order inside it.
                if (!Updates.TryGetValue(ud.Category, out list))
                {
                    list = new List<UpdateItem>();
                    Updates.Add(ud.Category, list);
                }

                list.Add(ud);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Builds a query of name=value pairs in the order product, servicepack if present,
        /// platform and language, with spaces in each value turned into plus signs. For example,
        /// product Windows 7 and platform x64 give product=Windows+7&amp;platform=x64 before the
        /// language pair.
        /// </summary>
        private void LoadUpdateURL(XElement ul)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("http://www.lists-host.example/LastUpdated.ashx?");

            AppendURL(ul, sb, "product");

            if (ul.Attribute("servicepack") != null)
            {
                sb.Append("&");
                AppendURL(ul, sb, "servicepack");
            }

            sb.Append("&");
            AppendURL(ul, sb, "platform");
            sb.Append("&");
            AppendURL(ul, sb, "language");

            UpdateURL = sb.ToString();
        }

        /// <summary>
        /// The attribute must exist; a missing one throws NullReferenceException out of the
        /// constructor.
        /// </summary>
        private void AppendURL(XElement ul, StringBuilder name, string attributeName)
        {
            name.Append(attributeName);
            name.Append("=");
            name.Append(ul.Attribute(attributeName).Value.Replace(' ', '+'));
        }

        public virtual bool CheckVersion()
        {
            if (String.IsNullOrEmpty(UpdateURL))
                return false;

            // At most one redirect is followed and response headers are limited to 4 KB. The proxy
            // comes from the shared download parameters.
            var request = WebRequest.Create(UpdateURL) as HttpWebRequest;
            request.Proxy = DownloadParameters.Current.Proxy;
            request.MaximumAutomaticRedirections = 1;
            request.MaximumResponseHeadersLength = 4;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    // We will read data via the response stream
                    var responseStream = response.GetResponseStream();
                    var content = new MemoryStream();
                    var buffer = new byte[1024];
                    var bytesRead = responseStream.Read(buffer, 0, buffer.Length);

                    while (bytesRead > 0)
                    {
                        content.Write(buffer, 0, bytesRead);
                        bytesRead = responseStream.Read(buffer, 0, buffer.Length);
                    }

                    response.Close();
                    responseStream.Close();

                    long length = content.Length;

                    // Extract the version
                    content.Seek(0, SeekOrigin.Begin);
                    // GetBuffer can return more bytes than were written, so only the first length
                    // bytes are decoded.
                    byte[] buf = content.GetBuffer();
                    string version = Encoding.ASCII.GetString(buf, 0, (int)length).Trim();

                    content.Close();

                    // A body of exactly 404 is treated as meaning no newer list.
                    if (version == "404")
                        return false;  //Page was not found

                    version = ExtractUpdateDate(version);

                    // True means the remote value differs from the stored one, not necessarily
                    // that it is newer. Web or IO errors return false.
                    return (version != LastUpdate);
                }
            }
            catch (WebException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// The base class uses the response text itself as the date.
        /// </summary>
        protected virtual string ExtractUpdateDate(string version)
        {
            return version;
        }


        public virtual DownloadListBase GetDownloadClass()
        {
            // The download file name is the list file name with z appended, so List.xml becomes
            // List.xmlz.
            return new DownloadUpdateList(FileName + "z");
        }

        public string Name { get; set; }
        public Dictionary<int, string> Categories { get; set; }
        public Dictionary<int, List<UpdateItem>> Updates { get; set; }
        public string FolderName { get; set; }
        public string LastUpdate { get; set; }
        protected string UpdateURL { get; set; }
        public string FileName { get; set; }
    }

    public class LorrevelUpdateList : UpdateList
    {
        public LorrevelUpdateList()
        {
            // For the DownloadWHDUpdateList class only
        }

        public LorrevelUpdateList(FileInfo ulFile)
            : base(ulFile)
        {
        }

        /// <summary>
        /// Follows the same flow as the base check, with three differences: the URL is fixed, the
        /// text is decoded as UTF-8, and reading stops once more than 27648 bytes have arrived, so
        /// content beyond that point is never examined.
        /// </summary>
        public override bool CheckVersion()
        {
            var request = WebRequest.Create("http://forums.mydigitallife.info/threads/10872-Windows-Updates-Downloader-Project/page12?p=224955&viewfull=1#post224955") as HttpWebRequest;

            request.Proxy = DownloadParameters.Current.Proxy;
            request.MaximumAutomaticRedirections = 1;
            request.MaximumResponseHeadersLength = 4;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                using (var response = request.GetResponse() as HttpWebResponse)
                {
                    // We will read data via the response stream
                    var responseStream = response.GetResponseStream();
                    var content = new MemoryStream();
                    var buffer = new byte[1024];
                    var bytesRead = responseStream.Read(buffer, 0, buffer.Length);

                    while (bytesRead > 0)
                    {
                        content.Write(buffer, 0, bytesRead);
                        bytesRead = responseStream.Read(buffer, 0, buffer.Length);

                        if (content.Length > 27648)
                            break;
                    }

                    response.Close();
                    responseStream.Close();

                    long length = content.Length;

                    // Extract the version
                    content.Seek(0, SeekOrigin.Begin);
                    byte[] buf = content.GetBuffer();
                    string version = Encoding.UTF8.GetString(buf, 0, (int)length).Trim();

                    content.Close();

                    if (version == "404")
                        return false;  //Page was not found

                    version = ExtractUpdateDate(version);

                    return (version != LastUpdate);
                }
            }
            catch (WebException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;  // The post is not in the page that was read
            }
        }

        /// <summary>
        /// Cuts out the blockquote of the post marked post_message_224955, drops newlines, splits
        /// the text on &lt;br /&gt; and scans for a line starting with Platform:. The text between
        /// that line's first &gt; and the next &lt; must begin FolderName, followed by a space. The
        /// line two entries later holds Date Released: with three slash-separated parts, which are
        /// returned in reverse order joined by dashes, so a/b/c becomes c-b-a.
        /// </summary>
        protected override string ExtractUpdateDate(string version)
        {
            // If a marker is missing, IndexOf yields -1 and the next IndexOf or Substring throws
            // ArgumentOutOfRangeException, which CheckVersion turns into false.
            int start = version.IndexOf("post_message_224955");

            start = version.IndexOf("<blockquote", start);
            start = version.IndexOf(">", start);

            int end = version.IndexOf("</blockquote>", start);

            version = version.Substring(start + 1, end - start - 1).Trim().Replace("\n", String.Empty);
            var comments = version.Split(new string[] { "<br />" }, StringSplitOptions.RemoveEmptyEntries);

            // Read Platform
            start = 0;
            for (; start < comments.Length; start++)
            {
                var c = comments[start];
                if (c.StartsWith("Platform:"))
                {
                    int tagEnd = c.IndexOf(">");
                    int tagEnd2 = c.IndexOf("<", tagEnd + 1);
                    string platform = c.Substring(tagEnd + 1, tagEnd2 - tagEnd - 1);

                    if (FolderName.StartsWith(platform + " "))
                    {
                        // Found date
                        var dateSplit = comments[start + 2].Substring("Date Released: ".Length).Trim().Split(new char[] { '/' });
                        return String.Format("{2}-{1}-{0}", dateSplit[0], dateSplit[1], dateSplit[2]);
                    }
                }
            }

            // When no platform matches, LastUpdate is returned, so CheckVersion reports no change.
            return LastUpdate;
        }

        /// <summary>
        /// Keeps the name up to and including the last dash and appends x86-x64.7z, so
        /// Windows7-x64.xml gives Windows7-x86-x64.7z. With no dash in the name, the archive name
        /// is just x86-x64.7z.
        /// </summary>
        public override DownloadListBase GetDownloadClass()
        {
            int idx = FileName.LastIndexOf('-');
            string archiveFile = FileName.Substring(0, idx + 1) + "x86-x64.7z";

            return new DownloadLorrevelUpdateList(archiveFile, FileName);
        }
    }
}
