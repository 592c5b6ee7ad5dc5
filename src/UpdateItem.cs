/*
 * Builds one downloadable update entry from an XML element. Category, publish date and article
 * link come from attributes, and title, description, file name and download URL come from child
 * elements, matched by lower-cased local name. The parameterless constructor leaves every property
 * unset so that derived readers can fill them from their own format.
 */
using System;
using System.Xml.Linq;

namespace WUDownload
{
    public class UpdateItem
    {
        public UpdateItem() { }

        public UpdateItem(XElement ui)
        {
            SubFolder = string.Empty;

            // If the category attribute is missing or is not an integer, Category stays 0; for
            // example, category="abc" gives 0.
            Category = 0;
            XAttribute xa = ui.Attribute("category");
            if (xa != null)
            {
                int v;
                if (int.TryParse(xa.Value, out v))
                    Category = v;
                else
                    Category = 0;
            }

            XAttribute xa1 = ui.Attribute("publishdate");
            if (xa1 != null)
                PublishDate = xa1.Value;
            else
                PublishDate = string.Empty;

            XAttribute xa2 = ui.Attribute("article");
            // Uri(string) throws on a relative or malformed value, so one bad article attribute
            // fails the whole item.
            if (xa2 != null)
                Article = new Uri(xa2.Value);

            // Child elements with other names are ignored, and when a name repeats, the last one
            // wins.
            foreach (XElement uiep in ui.Elements())
            {
                switch (uiep.Name.LocalName.ToLower())
                {
                    case "title":
                        Title = uiep.Value;
                        break;
                    case "description":
                        Description = uiep.Value;
                        break;
                    case "filename":
                        FileName = uiep.Value;
                        break;
                    case "url":
                        DownloadAddress = new Uri(uiep.Value);
                        break;
                }
            }
        }

        public int Category { get; set; }

        public string PublishDate { get; set; }

        public Uri Article { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string FileName { get; set; }

        public Uri DownloadAddress { get; set; }

        public string SubFolder { get; set; }
    }
}
