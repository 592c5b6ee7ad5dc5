/*
 * Drives the main form through its named controls and private handlers, with App helpers that
 * place list files, open the form, look up controls by field name and invoke handlers by
 * reflection. Each test sets up list files and settings, opens the form in a using block so it is
 * disposed at the end, then asserts on the combo, the tree, the form's size or the open windows.
 * Where a handler opens a dialog, App.OnDialog registers the callback that works the dialog before
 * the click that opens it, so the callback is in place when the dialog appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WUDownload.Properties;
using Xunit;

namespace WUDownload.Tests
{
    public class FormTests
    {
        [Fact]
        public void StartShowsStoredListsByNameWithTheSavedOneSelected()
        {
            // Lists of both formats, .ul and .xml, are mixed here. The expected order differs from
            // the storing order, so the combo follows the display names, not the file names.
            App.Store("Windows7-x64.xml", "Windows7-SP1-x64-enu.ul", "Office2013-x86.xml");
            // The saved selection is in lower case and the form still selects the matching entry,
            // so this match ignores case.
            Settings.Default.SelectedUpateList = "windows 7 x64 (2026-11-25)";
            using (WUForm form = App.Open())
            {
                ComboBox combo = App.Get<ComboBox>(form, "cboUpdateList");
                Assert.Equal(new[] { "Office 2013 X86 (2026-11-22)", "Windows 7 SP1 X64 English (2026-11-20)", "Windows 7 X64 (2026-11-25)" },
                    App.Names(combo));
                Assert.Equal("Windows 7 X64 (2026-11-25)", combo.SelectedItem.ToString());
            }
        }

        [Fact]
        public void FirstStartWithNoListFolderOpensWithAnEmptyList()
        {
            // Deleting the list folder's parent and resetting the settings stands for a first
            // start. Opening must neither fail nor keep the folder missing, as the assertion on
            // its existence checks.
            Directory.Delete(Path.GetDirectoryName(App.ListFolder), true);
            Settings.Default.Reset();
            using (WUForm form = App.Open())
            {
                Assert.Empty(App.Get<ComboBox>(form, "cboUpdateList").Items);
                Assert.True(Directory.Exists(App.ListFolder));
            }
        }

        /// <summary>
        /// The rows cover the two .ul layouts and the .xml layout. Only the .ul rows expect the
        /// first item underlined, and each format names its categories differently.
        /// </summary>
        [Theory]
        [InlineData("Windows7-SP1-x64-enu.ul", "Security Updates (3)", "KB10001 Security Update [2026-10-13]", true)]
        [InlineData("Windows7-x64.ul", "Security Updates (3)", "KB20001 Security Update [2026-10-13]", true)]
        [InlineData("Windows7-x64.xml", "Security (2)", "KB30001 [2026-10-13]", false)]
        public void SelectingAListFillsTheTreeByCategory(string list, string category, string first, bool underlined)
        {
            using (WUForm form = App.Start(list, "Office2013-x86.xml"))
            {
                ComboBox combo = App.Get<ComboBox>(form, "cboUpdateList");
                // Index 0 is selected before the two options are switched on, and index 1 after.
                // The tree is therefore built with tooltips and dates on, which is why the
                // expected item text ends in a bracketed date.
                combo.SelectedIndex = 0;
                App.Get<CheckBox>(form, "cbTooltips").Checked = true;
                App.Get<CheckBox>(form, "cbDates").Checked = true;
                combo.SelectedIndex = 1;

                TreeView tree = App.Get<TreeView>(form, "tvUpdates");
                // Categories without updates get no node, untitled items are counted but not shown.
                Assert.Equal(2, tree.Nodes.Count);
                TreeNode node = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == category);
                Assert.Equal(2, node.Nodes.Count);
                TreeNode child = node.Nodes[0];
                Assert.Equal(first, child.Text);
                // A null NodeFont means the tree's own font, so it counts as not underlined. In
                // every row the second child is never underlined.
                Assert.Equal(underlined, child.NodeFont != null && child.NodeFont.Underline);
                Assert.False(node.Nodes[1].NodeFont != null && node.Nodes[1].NodeFont.Underline);
                // The tooltip is the Description of the UpdateItem carried in the node's Tag.
                Assert.Equal(((UpdateItem)child.Tag).Description, child.ToolTipText);
                Assert.True(tree.ShowNodeToolTips);
            }
        }

        [Fact]
        public void CheckAllUncheckAllAndACategoryCarryToItems()
        {
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul"))
            {
                TreeView tree = App.Get<TreeView>(form, "tvUpdates");
                // GetSelectedNodes is private, so it is called by name. Its result is read as an
                // IList and only its count is compared.
                Func<int> selected = () => ((System.Collections.IList)App.Call(form, "GetSelectedNodes")).Count;
                // The link handlers are called directly with null sender and null event args.
                App.Call(form, "llCheck_LinkClicked", null, null);
                Assert.Equal(3, selected());
                App.Call(form, "llUncheck_LinkClicked", null, null);
                Assert.Equal(0, selected());
                tree.Nodes[0].Checked = true;
                // Checking a category node carries the check to each of its children, and the
                // selection count drops from three to one.
                Assert.True(tree.Nodes[0].Nodes.Cast<TreeNode>().All(n => n.Checked));
                Assert.Equal(1, selected());
            }
        }

        [Fact]
        public void ShowAndHideOptions()
        {
            using (WUForm form = App.Start())
            {
                Button options = App.Get<Button>(form, "btnOptions");
                int height = form.Height;
                App.Click(form, "btnOptions_Click");
                // Showing the options grows the form by exactly 205 pixels. A second click
                // restores the earlier height and the button label.
                Assert.Equal(height + 205, form.Height);
                Assert.Equal("Hide Options", options.Text);
                App.Click(form, "btnOptions_Click");
                Assert.Equal(height, form.Height);
                Assert.Equal("Show Options", options.Text);
            }
        }

        [Fact]
        public void ChangeFillsTheFolderChosenInTheDialog()
        {
            // The expected path is the Personal special folder. The callback looks for it among
            // the children of the dialog tree's first root node.
            string home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            using (WUForm form = App.Start())
            {
                App.OnDialog("DialogForm", dialog =>
                {
                    // The user selects the home folder in the dialog's tree and presses OK.
                    CommonDialog fd = App.Get<CommonDialog>(dialog, "owner");
                    // The dialog's inner tree, the node's RealPath and the OK button are reached
                    // through their field names.
                    TreeView tree = App.Get<TreeView>(fd, "folderBrowserTreeView");
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => App.Get<string>(n, "RealPath") == home);
                    App.Get<Button>(fd, "okButton").PerformClick();
                });
                App.Click(form, "btnFolder_Click");
                Assert.Equal(home, App.Get<TextBox>(form, "txtFolder").Text);
            }
        }

        [Fact]
        public void DownloadNeedsAFolderAndACheckedItemThenRunsTheProgressWindow()
        {
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul"))
            {
                TextBox folder = App.Get<TextBox>(form, "txtFolder");
                App.Call(form, "llCheck_LinkClicked", null, null);
                // Everything is checked but the folder box is still empty, so no progress window
                // may open.
                App.Click(form, "btnDownload_Click");
                Assert.Empty(Application.OpenForms.OfType<DownloadForm>());

                // With a folder now set, nothing is checked after the uncheck, and Download must
                // again refuse.
                folder.Text = Path.Combine(App.DataHome, "downloads");
                App.Call(form, "llUncheck_LinkClicked", null, null);
                App.Click(form, "btnDownload_Click");
                Assert.Empty(Application.OpenForms.OfType<DownloadForm>());

                App.Call(form, "llCheck_LinkClicked", null, null);
                App.Click(form, "btnDownload_Click");
                // With both a folder and a checked item, the progress window opens and the main
                // form hides. The main form shows again and the progress window is gone once
                // WaitFor sees it visible, within a limit of 60.
                Assert.Single(Application.OpenForms.OfType<DownloadForm>());
                Assert.False(form.Visible);
                Assert.True(App.WaitFor(() => form.Visible, 60));
                Assert.Empty(Application.OpenForms.OfType<DownloadForm>());
            }
        }

        [Fact]
        public void DoubleClickingAnItemWithAnArticleHandsItToTheShell()
        {
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul"))
            {
                TreeView tree = App.Get<TreeView>(form, "tvUpdates");
                TreeNode security = tree.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("Security"));
                // The second child opens nothing on a double-click, so that call must return
                // normally.
                tree.SelectedNode = security.Nodes[1];
                App.Click(form, "tvUpdates_DoubleClick");
                tree.SelectedNode = security.Nodes[0];
                // Mono's shell execute on this machine never hands a URL on to xdg-open, so
                // Process.Start fails there instead of opening the browser.
                TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => App.Click(form, "tvUpdates_DoubleClick"));
                // The handler is invoked by reflection, so its exception arrives wrapped in
                // TargetInvocationException. The inner stack trace proves that Process.Start was
                // reached for the item with an article.
                Assert.Contains("Process.Start", e.InnerException.StackTrace);
            }
        }
    }
}
