/*
 * Runs the main window. The user picks an update list from the combo box, sees its categories and
 * items as a checkable tree, and sends the checked items with a target folder to a DownloadForm.
 * The option and proxy controls are bound to Settings.Default in the designer. Their handlers here
 * copy each value into the shared DownloadParameters.Current, and the constructor calls them once
 * so that object starts out matching the saved settings. System-menu entries added with
 * AddMenuItem are routed through WUForm_Notify to the list downloaders, and UpdateLists is rebuilt
 * over the combo box after lists change. Closing the form saves its location, the encrypted
 * password and the selected list name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using WUDownload.Properties;

namespace WUDownload
{
    public partial class WUForm : SystemMenu
    {
        /// <summary>
        /// Number of pixels added to or taken from the form height each time the options area is
        /// shown or hidden.
        /// </summary>
        private const int OptionsHeight = 205;

        /// <summary>
        /// Every later step reads or changes controls, so InitializeComponent must run first.
        /// OptionsHidden starts false, so SetOptionsVisibility takes its shrink branch and then
        /// flips the flag to true: the form opens collapsed with the text "Show Options". The
        /// handlers are called with null arguments because none of them reads sender or e. They
        /// only copy the current control values into DownloadParameters.Current.
        /// </summary>
        public WUForm()
        {
            InitializeComponent();
            SetFormLocation();
            OptionsHidden = false;
            SetOptionsVisibility();
            SetProxyVisibility();
            SetUserVisibility();
            UpdateLists = new UpdateLists(cboUpdateList);
            cbCategory_CheckedChanged(null, null);
            cbForce_CheckedChanged(null, null);
            cbServerTimes_CheckedChanged(null, null);
            txtURI_TextChanged(null, null);
            txtPort_TextChanged(null, null);
            txtUserName_TextChanged(null, null);
            // Only a stored non-empty password is decrypted. Setting txtPassword.Text raises
            // TextChanged, which copies the plain text into
            // DownloadParameters.Current.ProxyPassword.
            if (String.IsNullOrEmpty(Settings.Default.Password) == false)
            {
                txtPassword.Text = DecryptPassword(Settings.Default.Password);
            }

            ToolTip tip = new ToolTip();
            tip.SetToolTip(cbForce, "If checked then download files even if the file already exists locally and is of the same length as the host file\nBy default files that exist locally and are the same length as the host file are not downloaded.");
            tip.SetToolTip(cbProduct, "If checked create a sub folder in the download folder based on the update list product name to receive the downloaded files.");
            tip.SetToolTip(cbCategory, "If checked create a sub folder with the same name as the download file category to receive the download files.");
            tip.SetToolTip(cbDates, "If checked append the file creation date to the file title in the tree view");
            tip.SetToolTip(cbTooltips, "If checked enable a tooltip containing the description of the file for files in the tree view");
            tip.SetToolTip(cbDownloadUpdates, "If checked check the version of update lists when selected from the drowdown list and download from http://www.listserver.example");
            tip.SetToolTip(cbServerTimes, "If checked set the file time to downloaded updates to be the file time from the download server");
            tip.SetToolTip(btnManage, "Show dialog to manage downloaded update lists");

            // AddMenuItem returns an id for each system-menu entry. WUForm_Notify compares the
            // incoming MenuID against these ids to decide which download to run.
            DownloadAllIndex = AddMenuItem("Download All WUD Lists");
            DownloadIndex = AddMenuItem("Download Existing WUD Lists");
            DownloadAllSteveIndex = AddMenuItem("Download All Contributor77 Lists");
            DownloadSteveIndex = AddMenuItem("Download Existing Contributor77 Lists");
            ImportWHDIndex = AddMenuItem("Import WHD List(s)");
            DownloadAllWHDIndex = AddMenuItem("Download all WHD Lists");
            DownloadWHDIndex = AddMenuItem("Download Existing WHD Lists");

            Notify += new SystemCommand(WUForm_Notify);
        }

        /// <summary>
        /// Restores the list selected in the previous session by comparing each item's ToString
        /// case-insensitively with the saved name. Index 0 is used when no name is saved or nothing
        /// matches. Setting SelectedIndex raises SelectedValueChanged, which fills the tree. With
        /// no items, nothing is selected and the tree stays empty.
        /// </summary>
        private void WUForm_Load(Object sender, EventArgs e)
        {
            Show();
            if (cboUpdateList.Items.Count != 0)
            {
                int index = 0;
                if (String.IsNullOrEmpty(Settings.Default.SelectedUpateList) == false)
                {
                    for (int i = 0; i < cboUpdateList.Items.Count; i++)
                    { 
                        if (cboUpdateList.Items[i].ToString().Equals(Settings.Default.SelectedUpateList, StringComparison.OrdinalIgnoreCase))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                cboUpdateList.SelectedIndex = index;
            }
            tvUpdates.Focus();
        }
        /// <summary>
        /// True while the options area is collapsed, so the next SetOptionsVisibility call expands
        /// the form.
        /// </summary>
        private bool OptionsHidden { get; set; }
        /// <summary>
        /// Replaced by a new instance built over cboUpdateList after menu downloads and after the
        /// manage dialog reports changes.
        /// </summary>
        private UpdateLists UpdateLists { get; set; }

        // visibility of proxy setting group
        private void SetProxyVisibility()
        {
            // The proxy fields become read-only instead of hidden while the proxy is off. The flag
            // is also passed on to the download parameters.
            txtURI.ReadOnly = cbUseProxy.Checked == false;  
            txtPort.ReadOnly = cbUseProxy.Checked == false;
            DownloadParameters.Current.UseProxy = cbUseProxy.Checked;
        }

        // visibility of user authentication setting group
        private void SetUserVisibility()
        {
            // Same pattern as SetProxyVisibility, applied to the credential fields and the
            // authentication flag.
            txtUserName.ReadOnly = cbuseAuthentication.Checked == false;
            txtPassword.ReadOnly = cbuseAuthentication.Checked == false;
            DownloadParameters.Current.UseAuthentication = cbuseAuthentication.Checked;
        }

        // Toggle visibility of option setting group
        private void SetOptionsVisibility()
        {
            // Grows or shrinks the form by OptionsHeight based on the current state, then inverts
            // the flag. Each call is therefore a toggle, and calls must alternate to keep the
            // height consistent.
            if (this.OptionsHidden)
            {
                this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height + OptionsHeight);
                this.btnOptions.Text = "Hide Options";
            }
            else
            {
                this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - OptionsHeight);
                this.btnOptions.Text = "Show Options";
            }
            OptionsHidden = !OptionsHidden;
        }

        // Toggle visibility of options
        private void btnOptions_Click(object sender, EventArgs e)
        {
            SetOptionsVisibility();
        }

        private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            SetProxyVisibility();
        }

        private void cbuseAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            SetUserVisibility();
        }

        // Set the download folder
        private void btnFolder_Click(object sender, EventArgs e)
        {
            // The FolderBrowserDialog is shown inside the CenterDialog scope. Writing the chosen
            // path into txtFolder.Text raises TextChanged, which updates the Download button. The
            // data binding also writes the path to the SelectedFolder setting.
            using (CenterDialog cd = new CenterDialog(this))
            {
                // set default path name
                using (FolderBrowserDialog fd = new FolderBrowserDialog())
                {
                    fd.ShowNewFolderButton = true;
                    fd.Description = "Choose the folder where the updates should be downloaded";
                    if (txtFolder.Text.Length != 0)
                    {
                        // The browser starts at the current folder only when one has been entered
                        // already.
                        fd.SelectedPath = txtFolder.Text;
                    }
                    if (fd.ShowDialog(this) == DialogResult.OK)
                    {
                        txtFolder.Text = fd.SelectedPath;
                    }
                }
            }
        }

        private void SetFormLocation()
        {
            // The stored value is read through PropertyValues so that a null value can be
            // detected. In that case the form keeps the location set by the designer.
            SettingsPropertyValue p = Settings.Default.PropertyValues["FormLocation"];
            if (p.PropertyValue == null)
            {
                return;
            }
            this.Location = Settings.Default.FormLocation;
        }

        private void WUForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The password is stored only when the box is non-empty, so clearing the box leaves
            // the earlier stored value in settings. The combo's Text is saved as the list name,
            // and WUForm_Load matches it against each item's ToString. Save also persists the
            // values written by the designer's data bindings.
            Settings.Default.FormLocation = this.Location;
            if (txtPassword.Text.Length != 0)
            {
                Settings.Default.Password = EncryptPassword(txtPassword.Text);
            }
            Settings.Default.SelectedUpateList = cboUpdateList.Text;
            Settings.Default.Save();
        }

        // Plot file entries as checkable item in a tree
        private void cboUpdateList_SelectedValueChanged(object sender, EventArgs e)
        {
            // Also called with null arguments from cbDates_CheckedChanged to rebuild the tree.
            // That call repeats the version check too.
            UpdateList list = cboUpdateList.SelectedItem as UpdateList;
            if (list == null)
            {
                return;
            }
            // When update checking is on and CheckVersion reports a newer list, the user is asked
            // whether to download it. A successfully downloaded list replaces the old item at the
            // same combo index and is used for the tree.
            if(cbDownloadUpdates.Checked)
            {
                bool newVersion = list.CheckVersion();
                if (newVersion)
                {
                    using (CenterDialog cd = new CenterDialog(this))
                    {
                        DialogResult dr = MessageBox.Show(this, "New version of the selected update list is available. Download?", this.Text, MessageBoxButtons.YesNo);
                        if (dr == DialogResult.Yes)
                        {
                            DownloadListBase listBase = list.GetDownloadClass();
                            if (listBase.GetUpdateURL())
                            {
                                UpdateList newList = listBase.Download();
                                if (newList != null)
                                {
                                    cboUpdateList.Items[cboUpdateList.SelectedIndex] = newList;
                                    list = newList;
                                }
                            }
                        }
                    }
                }
            }
            // The tree is cleared and rebuilt from scratch, so every check mark is lost.
            tvUpdates.Nodes.Clear();
            tvUpdates.ShowPlusMinus = true;
            tvUpdates.ShowLines = true;
            tvUpdates.CheckBoxes = true;
            tvUpdates.ShowNodeToolTips = cbTooltips.Checked;
            // A parent node is made only for categories that also have an entry in Updates. Its
            // count includes items skipped for having no title. For example, three items with one
            // empty title show as "Name (3)" with two children.
            foreach (KeyValuePair<int, String> entry in list.Categories)
            {
                if (list.Categories.ContainsKey(entry.Key) && list.Updates.ContainsKey(entry.Key))
                {
                    List<UpdateItem> updateList = list.Updates[entry.Key];
                    TreeNode treeNode = new TreeNode(entry.Value + " (" + updateList.Count + ")");
                    foreach (UpdateItem item in updateList)
                    {
                        String title = item.Title;
                        if (title != null && title.Length != 0)
                        {
                            // The publish date is appended in brackets only when the option is on
                            // and the item has a non-empty date.
                            if (cbDates.Checked && item.PublishDate.Length != 0)
                            {
                                title = title + " [" + item.PublishDate + "]";
                            }
                            TreeNode childNode = new TreeNode(title);
                            childNode.ToolTipText = item.Description;
                            // The UpdateItem kept in Tag is what GetSelectedNodes and the
                            // double-click handler read back. Parent nodes have no Tag.
                            childNode.Tag = item;
                            treeNode.Nodes.Add(childNode);
                            // Items with an Article are underlined, marking them as nodes that
                            // open on double-click.
                            if (item.Article != null)
                            {
                                childNode.NodeFont = new System.Drawing.Font(tvUpdates.Font, System.Drawing.FontStyle.Underline);
                            }
                        }
                    }
                    tvUpdates.Nodes.Add(treeNode);
                }
            }
            // TreeView.Sort orders nodes alphabetically by their text, so the order in the list is
            // not kept.
            tvUpdates.Sort();
        }

        // Check or uncheck all child nodes along with their parent
        private void tvUpdates_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting a child's Checked raises AfterCheck for that child, so the new state
            // cascades through every level below. Checking a child never changes its parent.
            foreach (TreeNode node in e.Node.Nodes)
            {
                node.Checked = e.Node.Checked;
            }
        }

        private void cbTooltips_CheckedChanged(object sender, EventArgs e)
        {
            this.tvUpdates.ShowNodeToolTips = cbTooltips.Checked;
        }

        private void tvUpdates_DoubleClick(object sender, EventArgs e)
        {
            TreeNode node = tvUpdates.SelectedNode;
            if (node == null)
            {
                return;
            }
            UpdateItem item = node.Tag as UpdateItem;
            if (item == null || item.Article == null)
            {
                return;
            }
            // The Article's string form is passed to Process.Start, which hands it to the shell to
            // open.
            Process.Start(item.Article.ToString());
        }

        private void llCheck_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only root nodes are set here. The AfterCheck cascade then sets their children.
            foreach (TreeNode node in this.tvUpdates.Nodes)
            {
                node.Checked = true;
            }
        }

        private void llUncheck_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (TreeNode node in this.tvUpdates.Nodes)
            {
                node.Checked = false;
            }
        }

        private void cbDates_CheckedChanged(object sender, EventArgs e)
        {
            cboUpdateList_SelectedValueChanged(null, null);
        }

        /// <summary>
        /// Nothing happens without both a folder and a selected list.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (this.txtFolder.TextLength == 0 || cboUpdateList.SelectedIndex < 0)
            {
                return;
            }

            String folder = this.txtFolder.Text;
            UpdateList updateList = cboUpdateList.SelectedItem as UpdateList;

            if (cbProduct.Checked)
            {
                // For example, folder "D:\Updates" with FolderName "Win7" gives "D:\Updates\Win7".
                folder = Path.Combine(folder, updateList.FolderName);
            }
            List<UpdateItem> check = GetSelectedNodes();
            // Nothing is downloaded when no item node is checked.
            if (check == null || check.Count == 0)
            {
                return;
            }

            // The root folder and category names are stored in the shared DownloadParameters
            // before the DownloadForm is created.
            DownloadParameters.Current.RootFolder = folder;
            DownloadParameters.Current.Categories = updateList.Categories;

            DownloadForm frm = new DownloadForm(this, updateList, GetSelectedNodes());
            // This form is hidden while the download window runs. frm_FormClosed shows it again
            // when that window closes.
            this.Visible = false;
            frm.FormClosed += frm_FormClosed;
            frm.Show(this);
        }

        void frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Visible = true;
        }

        private void cbCategory_CheckedChanged(object sender, EventArgs e)
        {
            DownloadParameters.Current.UseCategoryFolder = cbCategory.Checked;
        }

        private void cbForce_CheckedChanged(object sender, EventArgs e)
        {
            DownloadParameters.Current.ForceDownload = cbForce.Checked;
        }

        private void txtURI_TextChanged(object sender, EventArgs e)
        {
            DownloadParameters.Current.ProxyAddress = txtURI.Text;
        }

        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            DownloadParameters.Current.ProxyPort = txtPort.Text;
        }

        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            DownloadParameters.Current.ProxyUserName = txtUserName.Text;
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            DownloadParameters.Current.ProxyPassword = txtPassword.Text;
        }

        private void txtFolder_TextChanged(object sender, EventArgs e)
        {
            EnableDownloadButton();
        }

        private void cbDownloadUpdates_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbServerTimes_CheckedChanged(object sender, EventArgs e)
        {
            DownloadParameters.Current.UseServerTime = cbServerTimes.Checked;
        }

        /// <summary>
        /// MenuID is compared with the ids returned by AddMenuItem in the constructor. The first
        /// four branches rebuild UpdateLists afterwards so the combo reflects the downloaded lists.
        /// The two WHD download branches leave UpdateLists as it is.
        /// </summary>
        private void WUForm_Notify(uint MenuID)
        {
            if (MenuID == DownloadAllIndex)
            {
                DownloadUpdateList dl = new DownloadUpdateList();
                dl.GetDownloadLists();
                dl.DownloadAll();
                this.UpdateLists = new UpdateLists(cboUpdateList);
            }
            else if (MenuID == DownloadIndex)
            {
                DownloadUpdateList dl = new DownloadUpdateList();
                dl.GetDownloadLists();
                dl.DownloadExisting();
                this.UpdateLists = new UpdateLists(cboUpdateList);
            }
            else if (MenuID == DownloadAllSteveIndex)
            {
                DownloadLorrevelUpdateList dl = new DownloadLorrevelUpdateList();
                dl.DownloadAll();
                this.UpdateLists = new UpdateLists(cboUpdateList);
            }
            else if (MenuID == DownloadSteveIndex)
            {
                DownloadLorrevelUpdateList dl = new DownloadLorrevelUpdateList();
                dl.DownloadExisting();
                this.UpdateLists = new UpdateLists(cboUpdateList);
            }
            else if (MenuID == ImportWHDIndex)
            {
                ImportWHDList();
            }
            else if (MenuID == DownloadAllWHDIndex)
            {
                DownloadWHDUpdateList dl = new DownloadWHDUpdateList();
                dl.DownloadAll();
            }
            else if (MenuID == DownloadWHDIndex)
            {
                DownloadWHDUpdateList dl = new DownloadWHDUpdateList();
                dl.DownloadExisting();
            }
        }

        private void btnManage_Click(object sender, EventArgs e)
        {

            // After changes, the previous selection index is restored, limited to the new item
            // count. For example, with index 4 selected and five lists reduced to four, Count 4 <=
            // 4 selects index 3. If no lists remain, index -1 clears the selection.
            using (ManageLists m = new ManageLists())
            {
                m.Initialize(UpdateLists);
                m.ShowDialog(this);
                if (m.Updated)
                {
                    int current = cboUpdateList.SelectedIndex;
                    this.UpdateLists = new UpdateLists(cboUpdateList);
                    if (cboUpdateList.Items.Count <= current)
                    {
                        cboUpdateList.SelectedIndex = cboUpdateList.Items.Count - 1;
                    }
                    else
                    {
                        cboUpdateList.SelectedIndex = current;
                    }
                }

            }
        }

        /// <summary>
        /// Collects the Tag of each checked second-level node, in tree order. Root check marks are
        /// not read directly; they matter only through the cascade to their children.
        /// </summary>
        private List<UpdateItem> GetSelectedNodes()
        {
            List<UpdateItem> selected = new List<UpdateItem>();

            foreach (TreeNode node in this.tvUpdates.Nodes)
            {
                if (node.Nodes.Count != 0)
                {
                    foreach (TreeNode subNode in node.Nodes)
                    {
                        if (subNode.Checked)
                        {
                            UpdateItem item = subNode.Tag as UpdateItem;
                            selected.Add(item);
                        }
                    }
                }
            }
            return selected;
        }

        private void EnableDownloadButton()
        {
            // Only txtFolder_TextChanged calls this, so the button state is refreshed when the
            // folder text changes.
            this.btnDownload.Enabled =  (this.cboUpdateList.SelectedIndex >= 0 && this.txtFolder.Text.Length != 0);       
        }

        private String EncryptPassword(String password)
        {
            // The RSA key pair is loaded from, or created in, the key container named by the
            // CryptoContainer setting. A later session can therefore decrypt with the same key.
            CspParameters cspParams = new CspParameters();
            cspParams.KeyContainerName = Settings.Default.CryptoContainer;
            using (RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(cspParams))
            {
                ASCIIEncoding ByteConverter = new ASCIIEncoding();
                // ASCII encoding turns any non-ASCII character into '?', so such characters do not
                // come back after decryption.
                byte[] password_bytes = ByteConverter.GetBytes(password);
                // Passing false selects PKCS#1 v1.5 padding. DecryptPassword must use the same
                // setting.
                byte[] encrypted_bytes = rsaKey.Encrypt(password_bytes, false);
                rsaKey.Clear();
                return Convert.ToBase64String(encrypted_bytes);
            }
        }
        private String DecryptPassword(String password)
        {
            // An empty stored value yields an empty password without touching the key container.
            if (password.Length == 0)
            {
                return "";
            }
            // This call is outside the try block, so malformed Base64 throws a FormatException to
            // the caller.
            byte[] encrypted_bytes = Convert.FromBase64String(password);
            CspParameters cspParams = new CspParameters();

            cspParams.KeyContainerName = Settings.Default.CryptoContainer;
            using (RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(cspParams))
            {
                try
                {
                    byte[] decrypted_bytes = rsaKey.Decrypt(encrypted_bytes, false);
                    ASCIIEncoding ByteConverter = new ASCIIEncoding();
                    return ByteConverter.GetString(decrypted_bytes);
                }
                catch (CryptographicException)
                {
                    // A value that cannot be decrypted with the current key gives an empty
                    // password, leaving the user to type it again.
                    return "";
                }
                finally
                {
                    rsaKey.Clear();
                }
            }
        }

        private void ImportWHDList()
        {
            using (CenterDialog cd = new CenterDialog(this))
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Select WHD list";
                dlg.AutoUpgradeEnabled = true;
                dlg.Filter = "Lists(*.xml)|*.xml";
                dlg.Multiselect = true;
                dlg.RestoreDirectory = true;
                dlg.ShowReadOnly = false;
                // Cancelling the dialog returns before any folder is created or any list is added.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // Imported files are copied into a fixed subfolder of the user's local application
                // data, which is created when missing.
                String listFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Obsatra Corporation\\Windows Updates Downloader");
                if (Directory.Exists(listFolder) == false)
                {
                    Directory.CreateDirectory(listFolder);
                }
                // Each selected file becomes a WHDUpdateList added to UpdateLists. Its copy
                // overwrites any file of the same name in the list folder. Refresh runs once,
                // after every file has been added.
                foreach(String filename in dlg.FileNames)
                {
                    FileInfo fInfo = new FileInfo(filename);
                    WHDUpdateList list = new WHDUpdateList(fInfo);
                    this.UpdateLists.AddList(list);
                    String newFilename = Path.Combine(listFolder, fInfo.Name);
                    File.Copy(fInfo.FullName, newFilename, true);
                }
                this.UpdateLists.Refresh();
            }
        }
        /// <summary>
        /// Ids of the system-menu entries, set in the constructor and matched in WUForm_Notify.
        /// </summary>
        private uint DownloadAllIndex { get; set; }
        private uint DownloadIndex { get; set; }
        private uint DownloadAllSteveIndex {get;set;}
        private uint DownloadSteveIndex {get;set;}
        private uint ImportWHDIndex {get;set;}
        private uint DownloadAllWHDIndex {get;set;}
        private uint DownloadWHDIndex { get; set; }
    }
}
