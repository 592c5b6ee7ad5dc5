using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace WUDownload
{
    /// <summary>
    /// Shows the stored update lists and removes the ones the user marks from the list folder.
    /// </summary>
    public partial class ManageLists : Form
    {
        public ManageLists()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True once a list file has been removed, so the caller must rebuild its lists.
        /// </summary>
        public bool Updated { get; private set; }

        public void Initialize(UpdateLists lists)
        {
            clbLists.Items.Clear();
            foreach (UpdateList list in lists.UpdateListDetails.Values)
            {
                clbLists.Items.Add(list);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Obsatra Corporation\\Windows Updates Downloader");
            List<UpdateList> marked = new List<UpdateList>();
            foreach (UpdateList list in clbLists.CheckedItems)
            {
                marked.Add(list);
            }
            foreach (UpdateList list in marked)
            {
                File.Delete(Path.Combine(folder, list.FileName));
                clbLists.Items.Remove(list);
                Updated = true;
            }
        }
    }
}
