using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace WUDownload.Tests
{
    public class RuleTests
    {
        static FileInfo Write(string name, string text)
        {
            string path = Path.Combine(App.DataHome, "rules", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return new FileInfo(path);
        }

        [Fact]
        public void CheckVersionOfAListTheServersDoNotHold()
        {
            App.Store();
            string enu = File.ReadAllText(Path.Combine(App.StubData, "Windows7-SP1-x64-enu.ul")).Replace("\"English\"", "\"French\"");
            string forum = File.ReadAllText(Path.Combine(App.StubData, "Windows7-x64.ul")).Replace("\"Windows 7\"", "\"Windows 10\"");
            // The server answers 404 for an unknown -enu list.
            Assert.False(new UpdateList(Write("Windows7-SP1-x64-fra-enu.ul", enu)).CheckVersion());
            // No forum platform line matches.
            Assert.False(new LorrevelUpdateList(Write("Windows10-x64.ul", forum)).CheckVersion());
            // An .xml list missing from the version file counts as newer.
            Assert.True(new WHDUpdateList(Write("Windows10-x64.xml", File.ReadAllText(Path.Combine(App.StubData, "Windows7-x64.xml")))).CheckVersion());
        }

        [Fact]
        public void ItemsReadTheirCategoryArticleAndSubFolder()
        {
            UpdateItem item = new UpdateItem(XElement.Parse("<update category=\"x\"><TITLE>T</TITLE><url>http://h.example/a.msu</url></update>"));
            Assert.Equal(0, item.Category);
            Assert.Null(item.Article);
            Assert.Equal("T", item.Title);
            Assert.Equal(string.Empty, item.PublishDate);

            var categories = new System.Collections.Generic.Dictionary<string, System.Tuple<int, string>>();
            WHDUpdateItem first = new WHDUpdateItem(XElement.Parse("<u><category>Security/Office/2013</category></u>"), categories);
            WHDUpdateItem leading = new WHDUpdateItem(XElement.Parse("<u><category>/Other</category></u>"), categories);
            WHDUpdateItem same = new WHDUpdateItem(XElement.Parse("<u><category>SECURITY</category></u>"), categories);
            Assert.Equal("Office\\2013", first.SubFolder);
            Assert.Equal(string.Empty, leading.SubFolder);
            Assert.Equal(new[] { "Security", "/Other" }, categories.Values.Select(c => c.Item2));
            Assert.Equal(first.Category, same.Category);
            Assert.Equal(2, leading.Category);
        }

        [Fact]
        public void ListNamesAndArchiveNames()
        {
            UpdateList list = new LorrevelUpdateList(new FileInfo(Path.Combine(App.StubData, "Windows8.1-x64.ul")));
            Assert.Equal("Windows 8.1 X64 German", list.FolderName);
            Assert.Equal("Windows 8.1 X64 German (2026-11-12)", list.Name);
            Assert.Equal("Windows8.1-x86-x64.7z", App.Get<string>(list.GetDownloadClass(), "DownloadFileName"));
            Assert.False(new DownloadWHDUpdateList("Windows10-x64.xml").GetUpdateURL());
        }
    }
}
