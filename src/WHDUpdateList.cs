/*
 * Loads an update list from an XML file in the alternate format. The root's updated attribute
 * becomes the list date, and the version and architecture elements form the folder and display
 * names. Each child of the updates element becomes a WHDUpdateItem, grouped by category number.
 * One category dictionary is passed through every item constructor, so numbers follow order of
 * first appearance, and it is then copied into the Categories number-to-name map.
 * ExtractUpdateDate finds this file's entry in a downloaded version text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace WUDownload
{
    public class WHDUpdateList : UpdateList
    {
        public WHDUpdateList(FileInfo file)
        {
            XElement xe = XElement.Load(file.FullName);
            // Slashes become dashes; for example, "2015/03/10" becomes "2015-03-10".
            LastUpdate = xe.Attribute("updated").Value.Replace('/', '-');

            // LoadName must run after LastUpdate is set, because it appends that date to the
            // display name.
            LoadName(xe);

            LoadUpdates(xe);

            FileName = file.Name;
            UpdateURL = "https://downloads.example/lists/UpdateList.txt";
        }

        void LoadName(XElement ul)
        {
            StringBuilder sb = new StringBuilder();

            AppendName(ul, sb, "version", false);
            AppendName(ul, sb, "architecture", true);

            // FolderName is captured before the date suffix, so it holds only the version and
            // architecture parts, while Name gets " (date)" added.
            FolderName = sb.ToString();

            sb.Append(" (");
            sb.Append(LastUpdate);
            sb.Append(")");

            Name = sb.ToString();
        }

        void LoadUpdates(XElement ul)
        {
            XElement xe = ul.Elements(ul.Name.Namespace + "updates").FirstOrDefault();
            // If there is no updates element, Updates and Categories are left unset.
            if (xe == null)
                return;

            Updates = new Dictionary<int, List<UpdateItem>>();
            Dictionary<string, Tuple<int, string>> cats = new Dictionary<string, Tuple<int, string>>();

            foreach (XElement ld in xe.Elements())
            {
                var wd = new WHDUpdateItem(ld, cats);

                List<UpdateItem> list;
                if (!Updates.TryGetValue(wd.Category, out list))
                {
                    list = new List<UpdateItem>();
                    Updates.Add(wd.Category, list);
                }

                list.Add(wd);
            }

            Categories = new Dictionary<int, string>();
            cats.Values.ToList().ForEach(f => Categories.Add(f.Item1, f.Item2));
        }

        protected override string ExtractUpdateDate(string version)
        {
            // Lines are split on CRLF only. For example, FileName "win-7-x64.xml" loses its dashes
            // to become "win7x64.xml", and cutting the last four characters gives "win7x64". A
            // line "win7x64=2015/03/10" then yields "2015-03-10". If no line matches, the whole
            // version text is returned unchanged.
            string[] lines = version.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string fname = FileName.Replace("-", "");
            fname = fname.Substring(0, fname.Length - 4);

            string date = lines.FirstOrDefault(f => f.StartsWith(fname + "=", StringComparison.OrdinalIgnoreCase));
            if (date == null)
                return version;

            date = date.Substring(fname.Length + 1).Replace('/', '-');
            return date;
        }

        public override DownloadListBase GetDownloadClass() { return new DownloadWHDUpdateList(FileName); }
    }
}
