/*
 * Reads one update entry from the alternate XML format into the shared UpdateItem properties. The
 * kb element becomes the title, name becomes the file name and date becomes the publish date. The
 * category text is split at its first slash into a top-level name and a sub-folder path. The
 * top-level name is then turned into a number through a dictionary shared by all items of one
 * list, which grows as new names appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace WUDownload
{
    public class WHDUpdateItem : UpdateItem
    {
        public WHDUpdateItem(XElement ui, Dictionary<string, Tuple<int, string>> categories)
        {
            XNamespace ns = ui.Name.Namespace;

            Category = 0;
            // The category element is looked up in the item's own namespace, so it matches
            // namespaced XML.
            XElement xa = ui.Element(ns + "category");
            if (xa != null)
            {
                string s = xa.Value;
                int i = s.IndexOf('/');
                SubFolder = string.Empty;

                // For example, "Security/Office/2010" gives SubFolder "Office\2010" and category
                // name "Security". Text that starts with "/" keeps the whole string as the name.
                if (i > 0)
                {
                    SubFolder = s.Substring(i + 1).Replace('/', '\\');
                    s = s.Substring(0, i);
                }

                Tuple<int, string> f;
                // Keys are upper-cased, so "Security" and "SECURITY" share one number, and the
                // spelling seen first is kept as the display name. Numbers start at 1 and rise by
                // one per new name, which leaves 0 for items without a category element.
                if (!categories.TryGetValue(s.ToUpper(), out f))
                {
                    f = Tuple.Create<int, string>(categories.Count + 1, s);
                    categories.Add(s.ToUpper(), f);
                }

                Category = f.Item1;
            }

            PublishDate = string.Empty;

            foreach (XElement uiep in ui.Elements())
            {
                switch (uiep.Name.LocalName.ToLower())
                {
                    case "date":
                        PublishDate = uiep.Value;
                        break;
                    case "kb":
                        Title = uiep.Value;
                        break;
                    case "description":
                        Description = uiep.Value;
                        break;
                    case "name":
                        FileName = uiep.Value;
                        break;
                    case "url":
                        DownloadAddress = new Uri(uiep.Value);
                        break;
                }
            }
        }
    }
}
