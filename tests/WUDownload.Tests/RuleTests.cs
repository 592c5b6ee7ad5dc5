/*
 * Tests the list and item classes without the form: version checks against the servers, reading of
 * item XML and categories, and list and archive names. Write puts altered copies of stored lists
 * under DataHome/rules. Answer runs a minimal HTTP responder that is set as the default proxy, so
 * the forum code receives a page of the test's choosing.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace WUDownload.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Creates the folder first and returns a FileInfo, which is what the list constructors
        /// take.
        /// </summary>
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
            // The language and product values are changed in the copies, so no server holds lists
            // by those names.
            string enu = File.ReadAllText(Path.Combine(App.StubData, "Windows7-SP1-x64-enu.ul")).Replace("\"English\"", "\"French\"");
            string forum = File.ReadAllText(Path.Combine(App.StubData, "Windows7-x64.ul")).Replace("\"Windows 7\"", "\"Windows 10\"");
            // The server answers 404 for an unknown -enu list.
            Assert.False(new UpdateList(Write("Windows7-SP1-x64-fra-enu.ul", enu)).CheckVersion());
            // No forum platform line matches.
            Assert.False(new LorrevelUpdateList(Write("Windows10-x64.ul", forum)).CheckVersion());
            // An .xml list missing from the version file counts as newer.
            Assert.True(new WHDUpdateList(Write("Windows10-x64.xml", File.ReadAllText(Path.Combine(App.StubData, "Windows7-x64.xml")))).CheckVersion());
        }

        /// <summary>
        /// Answers every request that reaches it as a proxy with the given page.
        /// </summary>
        static TcpListener Answer(string page)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A background thread does not keep the test process alive. Stopping the listener
            // makes the blocked accept throw SocketException, which the catch turns into the end
            // of the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            StreamReader reader = new StreamReader(stream);
                            // The request headers are read up to the empty line that ends them,
                            // and the reply is the same page for any request.
                            while (reader.ReadLine().Length != 0) { }
                            byte[] body = Encoding.UTF8.GetBytes(page);
                            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length +
                                "\r\nSet-Cookie: bb_sessionhash=x; path=/\r\nConnection: close\r\n\r\n");
                            stream.Write(head, 0, head.Length);
                            stream.Write(body, 0, body.Length);
                        }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void AForumPageWithoutThePostIsNoNewVersionAndNoDownload()
        {
            using (WUForm form = App.Start("Windows7-x64.ul"))
            {
                // The forum page's layout has changed: it holds neither the post nor the attachments.
                TcpListener forum = Answer("<html><body><p>This thread has moved.</p></body></html>");
                // Every WebRequest without its own proxy now goes to the responder. The finally
                // block puts the old proxy back and stops the listener even if an assertion fails.
                IWebProxy proxy = WebRequest.DefaultWebProxy;
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)forum.LocalEndpoint).Port);
                try
                {
                    Assert.False(((UpdateList)App.Get<ComboBox>(form, "cboUpdateList").SelectedItem).CheckVersion());
                    App.SystemCommand(form, "DownloadAllSteveIndex");
                    // The fetch-all command adds no file, because the page holds no attachments.
                    Assert.Equal(new[] { "Windows7-x64.ul" }, Directory.GetFiles(App.ListFolder).Select(Path.GetFileName));
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                    forum.Stop();
                }
            }
        }

        [Fact]
        public void ItemsReadTheirCategoryArticleAndSubFolder()
        {
            // A non-numeric category attribute gives 0, a missing article gives null and a missing
            // date gives an empty string. The upper-case TITLE element is still read as the title.
            UpdateItem item = new UpdateItem(XElement.Parse("<update category=\"x\"><TITLE>T</TITLE><url>http://h.example/a.msu</url></update>"));
            Assert.Equal(0, item.Category);
            Assert.Null(item.Article);
            Assert.Equal("T", item.Title);
            Assert.Equal(string.Empty, item.PublishDate);

            var categories = new System.Collections.Generic.Dictionary<string, System.Tuple<int, string>>();
            // The same dictionary is passed to each item, so categories are numbered across items.
            // The first path segment names the category and the rest becomes the sub-folder with
            // backslashes. SECURITY matches the existing Security entry, while the leading slash
            // keeps /Other whole with an empty sub-folder and gives it the next number, 2.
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
            // FolderName omits the date that Name adds in parentheses. The forum list's archive
            // name is read from a private member of its download class.
            UpdateList list = new LorrevelUpdateList(new FileInfo(Path.Combine(App.StubData, "Windows8.1-x64.ul")));
            Assert.Equal("Windows 8.1 X64 German", list.FolderName);
            Assert.Equal("Windows 8.1 X64 German (2026-11-12)", list.Name);
            Assert.Equal("Windows8.1-x86-x64.7z", App.Get<string>(list.GetDownloadClass(), "DownloadFileName"));
            // GetUpdateURL gives false for an .xml list that is not on the server.
            Assert.False(new DownloadWHDUpdateList("Windows10-x64.xml").GetUpdateURL());
        }
    }
}
