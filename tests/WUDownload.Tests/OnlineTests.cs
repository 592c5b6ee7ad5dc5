/*
 * Covers the parts that talk to servers: system menu commands that fetch lists, the prompt offered
 * when the selected list has a newer version, and downloads of update files. Downloads are checked
 * with category folders, skipping and forcing, cancelling, and a proxy. App.Store with no names
 * and App.StoreOld set up an older copy of a list. The tests then compare the list folder against
 * App.StubData, or check which server received a request. The Download helper fills the folder,
 * applies options, checks everything and waits until the main form shows again, which the tests
 * take as the end of the download.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using WUDownload.Properties;
using Xunit;

namespace WUDownload.Tests
{
    public class OnlineTests
    {
        /// <summary>
        /// Each row pairs the command that refreshes the stored lists of one source with its
        /// fetch-all command. It names a stored list of that source, another list that only the
        /// fetch-all command brings, and whether the combo is rebuilt.
        /// </summary>
        [Theory]
        [InlineData("DownloadIndex", "DownloadAllIndex", "Windows7-SP1-x64-enu.ul", "Windows8.1-x86-enu.ul", true)]
        [InlineData("DownloadSteveIndex", "DownloadAllSteveIndex", "Windows7-x64.ul", "Windows8.1-x64.ul", true)]
        [InlineData("DownloadWHDIndex", "DownloadAllWHDIndex", "Windows7-x64.xml", "Office2013-x86.xml", false)]
        public void SystemMenuItemsDownloadTheExistingListsThenAll(string existing, string all, string stored, string other, bool rebuilt)
        {
            App.Store();
            // Only an older copy of the list is placed, so the refresh has something to replace.
            App.StoreOld(stored);
            using (WUForm form = App.Open())
            {
                ComboBox combo = App.Get<ComboBox>(form, "cboUpdateList");
                App.SystemCommand(form, existing);
                // After the refresh the stored file has the server's exact text. The other list is
                // not fetched until the fetch-all command runs.
                Assert.Equal(File.ReadAllText(Path.Combine(App.StubData, stored)), File.ReadAllText(Path.Combine(App.ListFolder, stored)));
                Assert.False(File.Exists(Path.Combine(App.ListFolder, other)));
                // A download makes the list folder again if it has gone meanwhile.
                Directory.Delete(App.ListFolder, true);
                App.SystemCommand(form, all);
                Assert.True(File.Exists(Path.Combine(App.ListFolder, other)));
                // Only the list server and forum items rebuild the combo.
                Assert.Equal(rebuilt ? 2 : 1, combo.Items.Count);
                Assert.Equal(!rebuilt, App.Names(combo)[0].Contains("2026-01-01"));
            }
        }

        [Theory]
        [InlineData("Windows7-SP1-x64-enu.ul", "Windows 7 SP1 X64 English (2026-11-20)")]
        [InlineData("Windows7-x64.ul", "Windows 7 SP1 X64 German (2026-11-15)")]
        [InlineData("Windows7-x64.xml", "Windows 7 X64 (2026-11-25)")]
        public void SelectingAnOlderListOffersAndFetchesTheNewOne(string list, string newName)
        {
            App.Store();
            App.StoreOld(list);
            // DownloadUpdates makes the form check the selected list's version when it opens. The
            // callback counts each message box and answers Yes.
            Settings.Default.DownloadUpdates = true;
            int prompts = 0;
            using (App.OnDialog("MessageBoxForm", dialog =>
            {
                prompts++;
                // Ampersands are stripped because a button's text may carry a mnemonic marker.
                dialog.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick();
            }))
            using (WUForm form = App.Open())
            {
                // Exactly one prompt appears while the form opens, and answering Yes replaces the
                // old list.
                Assert.Equal(1, prompts);
                ComboBox combo = App.Get<ComboBox>(form, "cboUpdateList");
                Assert.Equal(new[] { newName }, App.Names(combo));
                Assert.Equal(newName, combo.Text);
                // The tree shows the fetched list's items.
                TreeView tree = App.Get<TreeView>(form, "tvUpdates");
                // Updates maps to groups of items, so the groups are flattened before the tree's
                // first item is looked for among them.
                Assert.Contains((UpdateItem)tree.Nodes[0].Nodes[0].Tag, ((UpdateList)combo.SelectedItem).Updates.Values.SelectMany(u => u));
            }
            // The list is now current: selecting it raises no prompt.
            using (App.OnDialog("MessageBoxForm", dialog => { prompts++; dialog.Close(); }))
            using (WUForm form = App.Open())
            {
                // The condition is never true, so this only waits out the limit of 1 to give a
                // prompt the chance to appear.
                App.WaitFor(() => false, 1);
                Assert.Equal(1, prompts);
            }
        }

        /// <summary>
        /// Checks every item of the list, sets the options and downloads into a new folder.
        /// </summary>
        static string Download(WUForm form, string name, Action<WUForm> options = null)
        {
            // The returned folder lets the caller check the files written there.
            string folder = Path.Combine(App.DataHome, name);
            App.Get<TextBox>(form, "txtFolder").Text = folder;
            if (options != null)
                options(form);
            App.Call(form, "llCheck_LinkClicked", null, null);
            App.Click(form, "btnDownload_Click");
            // WaitFor is used with its default limit, and the helper asserts that the main form
            // came back.
            Assert.True(App.WaitFor(() => form.Visible));
            return folder;
        }

        [Fact]
        public void DownloadPutsFilesInProductCategoryAndSubFolders()
        {
            using (WUForm form = App.Start("Windows7-x64.xml"))
            {
                string folder = Download(form, "folders", f =>
                {
                    App.Get<CheckBox>(f, "cbProduct").Checked = true;
                    App.Get<CheckBox>(f, "cbCategory").Checked = true;
                });
                string product = Path.Combine(folder, "Windows 7 X64");
                // With product and category folders on, the path is the product folder, then the
                // category, then the item's sub-folder. A category such as Security/Office/2013
                // puts the file in Security with the sub-folder Office/2013, and the file holds
                // the server's text.
                Assert.Equal("Update file KB30001.exe\n", File.ReadAllText(Path.Combine(product, "Security", "Office", "2013", "KB30001.exe")));
                Assert.True(File.Exists(Path.Combine(product, "Security", "KB30002.msu")));
                Assert.True(File.Exists(Path.Combine(product, "Recommended", "KB30003.msu")));
            }
        }

        [Fact]
        public void DownloadSkipsAFileOfTheSameLengthUnlessForcedAndSetsTheServerTime()
        {
            string held = Path.Combine(App.StubData, "files", "KB10001.msu");
            string folder = Path.Combine(App.DataHome, "existing");
            Directory.CreateDirectory(folder);
            // The local file is given text of the same length as the server's copy, so a normal
            // download leaves it unchanged.
            File.WriteAllText(Path.Combine(folder, "KB10001.msu"), "Local copy  KB10001.msu\n");
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul"))
            {
                // KB10004.msu, first in the tree, is missing on the server and the rest go on.
                Download(form, "existing", f => App.Get<CheckBox>(f, "cbServerTimes").Checked = true);
                Assert.Equal("Local copy  KB10001.msu\n", File.ReadAllText(Path.Combine(folder, "KB10001.msu")));
                Assert.False(File.Exists(Path.Combine(folder, "KB10004.msu")));
                // The server-time option gives the downloaded file the server file's write time.
                // Formatting with "R" compares both times to the second.
                Assert.Equal(File.GetLastWriteTimeUtc(Path.Combine(App.StubData, "files", "KB10002.msu")).ToString("R"),
                    File.GetLastWriteTimeUtc(Path.Combine(folder, "KB10002.msu")).ToString("R"));

                Download(form, "existing", f => App.Get<CheckBox>(f, "cbForce").Checked = true);
                // Force overwrites the same-length file with the server's content.
                Assert.Equal(File.ReadAllText(held), File.ReadAllText(Path.Combine(folder, "KB10001.msu")));
            }
        }

        [Fact]
        public void CancelStopsTheDownload()
        {
            // A proxy that holds the first request until the user has cancelled.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port. The listener accepts the first request and
            // never answers it, so the download waits until Cancel is pressed.
            proxy.Start();
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul"))
            {
                App.Get<CheckBox>(form, "cbUseProxy").Checked = true;
                App.Get<TextBox>(form, "txtURI").Text = "127.0.0.1";
                App.Get<TextBox>(form, "txtPort").Text = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();
                App.Get<TextBox>(form, "txtFolder").Text = Path.Combine(App.DataHome, "cancelled");
                App.Call(form, "llCheck_LinkClicked", null, null);
                App.Click(form, "btnDownload_Click");
                TcpClient held = proxy.AcceptTcpClient();
                DownloadForm progress = Application.OpenForms.OfType<DownloadForm>().Single();
                App.Click(progress, "btnCancel_Click");
                // The held connection is closed only after Cancel. No further connection may be
                // pending afterwards, and the target folder must not exist.
                held.Close();
                Assert.True(App.WaitFor(() => form.Visible));
                Assert.False(proxy.Pending());
                Assert.False(Directory.Exists(Path.Combine(App.DataHome, "cancelled")));
            }
            proxy.Stop();
        }

        [Fact]
        public void UseProxySendsTheRequestsThroughThatProxy()
        {
            using (StandIn other = new StandIn())
            using (WUForm form = App.Start("Windows7-x64.xml"))
            {
                string folder = Download(form, "proxied", f =>
                {
                    App.Get<CheckBox>(f, "cbUseProxy").Checked = true;
                    App.Get<TextBox>(f, "txtURI").Text = "127.0.0.1";
                    App.Get<TextBox>(f, "txtPort").Text = other.Port.ToString();
                });
                Assert.True(File.Exists(Path.Combine(folder, "KB30002.msu")));
                // The file came through the proxy on the other port, and App.Web never saw the
                // request.
                Assert.True(other.Served("http://download.example/files/KB30002.msu"));
                Assert.False(App.Web.Served("http://download.example/files/KB30002.msu"));
            }
        }
    }
}
