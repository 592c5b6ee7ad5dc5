/*
 * Collects every update list file from a fixed folder under the user's local application data and
 * loads each one into the class that matches its file name. The lists are indexed by display name
 * and shown in the supplied combo box. The constructor fills the sorted index and then calls
 * Refresh. A later AddList call shows up in the combo box only after another Refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WUDownload
{
    public class UpdateLists
    {
        public UpdateLists(ComboBox UpdateList)
        {
            Lists = UpdateList;

            string fold = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Obsatra Corporation\Windows Updates Downloader");
            DirectoryInfo di = new DirectoryInfo(fold);
            // Create does nothing when the folder already exists, so the GetFiles calls below
            // always have a directory to read.
            di.Create();

            // Files ending in -enu.ul load as UpdateList, any other .ul file as
            // LorrevelUpdateList, and every .xml file as WHDUpdateList.
            FileInfo[] files = di.GetFiles("*.ul");
            UpdateListDetails = new SortedList<string, UpdateList>();
            UpdateList ul;

            foreach (FileInfo f in files)
            {
                if (f.Name.EndsWith("-enu.ul", StringComparison.OrdinalIgnoreCase))
                    ul = new UpdateList(f);
                else
                    ul = new LorrevelUpdateList(f);

                AddList(ul);
            }

            files = di.GetFiles("*.xml");
            foreach (FileInfo f in files)
            {
                ul = new WHDUpdateList(f);
                AddList(ul);
            }

            Refresh();
        }

        public void AddList(UpdateList list)
        {
            // SortedList.Add throws on a duplicate key, so two files that produce the same Name
            // make the constructor throw.
            UpdateListDetails.Add(list.Name, list);
        }

        public void Refresh()
        {
            Lists.Items.Clear();
            // The combo box is rebuilt from scratch with the list objects themselves, in ascending
            // key order.
            UpdateListDetails.ToList().ForEach(ff => Lists.Items.Add(ff.Value));
        }

        public SortedList<string, UpdateList> UpdateListDetails { get; set; }

        ComboBox Lists { get; set; }
    }
}
