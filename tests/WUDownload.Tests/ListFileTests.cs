/*
 * Checks the two ways the set of stored lists changes: removing lists through the manage dialog
 * and importing .xml lists through the open-file dialog. Each test works the dialog in an
 * App.OnDialog callback, then checks the files in the list folder and the combo rebuilt from them.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WUDownload.Tests
{
    public class ListFileTests
    {
        [Fact]
        public void ManageListsRemovesTheMarkedListAndRebuildsTheCombo()
        {
            // Sorted by name, the combo holds Office, the SP1 English list and the German list.
            // The German list comes from Windows7-x64.ul and sits at index 2.
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul", "Windows7-x64.ul", "Office2013-x86.xml"))
            {
                ComboBox combo = App.Get<ComboBox>(form, "cboUpdateList");
                // With the last list selected and removed, the new last one is selected.
                combo.SelectedIndex = 2;
                App.OnDialog("ManageLists", dialog =>
                {
                    CheckedListBox lists = App.Get<CheckedListBox>(dialog, "clbLists");
                    // The dialog shows display names, so the entry is found by its name prefix.
                    // The file that must vanish is Windows7-x64.ul.
                    lists.SetItemChecked(lists.Items.Cast<object>().ToList().FindIndex(l => l.ToString().StartsWith("Windows 7 SP1 X64 German")), true);
                    App.Get<Button>(dialog, "btnRemove").PerformClick();
                    // Remove drops the entry from the dialog at once, before the dialog is closed.
                    Assert.Equal(2, lists.Items.Count);
                    App.Get<Button>(dialog, "btnClose").PerformClick();
                });
                App.Click(form, "btnManage_Click");
                Assert.False(File.Exists(Path.Combine(App.ListFolder, "Windows7-x64.ul")));
                Assert.Equal(new[] { "Office 2013 X86 (2026-11-22)", "Windows 7 SP1 X64 English (2026-11-20)" }, App.Names(combo));
                // Two lists remain after the removal, and the selection moves from the removed
                // index 2 to the new last index, 1.
                Assert.Equal(1, combo.SelectedIndex);

                // With every list removed, Download starts nothing.
                App.Get<TextBox>(form, "txtFolder").Text = Path.Combine(App.DataHome, "none");
                App.Get<CheckBox>(form, "cbProduct").Checked = true;
                App.OnDialog("ManageLists", dialog =>
                {
                    CheckedListBox lists = App.Get<CheckedListBox>(dialog, "clbLists");
                    // Every entry is checked, so the remove leaves the folder with no list.
                    for (int i = 0; i < lists.Items.Count; i++)
                        lists.SetItemChecked(i, true);
                    App.Get<Button>(dialog, "btnRemove").PerformClick();
                    App.Get<Button>(dialog, "btnClose").PerformClick();
                });
                App.Click(form, "btnManage_Click");
                Assert.Empty(combo.Items);
                App.Click(form, "btnDownload_Click");
                Assert.Empty(Application.OpenForms.OfType<DownloadForm>());
            }
        }

        [Fact]
        public void ImportCopiesTheChosenXmlListsIntoTheListFolder()
        {
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul"))
            {
                App.OnDialog("DialogForm", dialog =>
                {
                    // The user types the two files' names and presses Open.
                    FileDialog fd = App.Get<FileDialog>(dialog, "owner");
                    // Two paths, each in quotes and separated by a space, select both files at
                    // once in the file name box.
                    App.Get<ComboBox>(fd, "fileNameComboBox").Text =
                        "\"" + Path.Combine(App.StubData, "Windows7-x64.xml") + "\" \"" + Path.Combine(App.StubData, "Office2013-x86.xml") + "\"";
                    App.Get<Button>(fd, "openSaveButton").PerformClick();
                });
                // The import is started through the form's system menu command rather than through
                // a button.
                App.SystemCommand(form, "ImportWHDIndex");
                Assert.True(File.Exists(Path.Combine(App.ListFolder, "Windows7-x64.xml")));
                Assert.True(File.Exists(Path.Combine(App.ListFolder, "Office2013-x86.xml")));
                // The combo is rebuilt with the two imported lists beside the stored one, again
                // sorted by display name.
                Assert.Equal(new[] { "Office 2013 X86 (2026-11-22)", "Windows 7 SP1 X64 English (2026-11-20)", "Windows 7 X64 (2026-11-25)" },
                    App.Names(App.Get<ComboBox>(form, "cboUpdateList")));
            }
        }
    }
}
