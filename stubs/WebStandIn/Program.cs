// Stand-in for the web hosts that the program talks to, which can't be reached here. It is
// reached as the program's HTTP proxy on 127.0.0.1 and computes every answer from the lists and
// files of the data folder given on its command line:
//   WebStandIn.exe PORT DATAFOLDER
// https requests arrive as CONNECT; it answers them over TLS with a certificate for the host,
// signed by a CA that it makes with openssl on its first start, in WebStandIn/ under the local
// application data folder. Archives are made with the 7z command.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WebStandIn
{
    class Program
    {
        static string Data;
        static string State;
        static readonly object CertLock = new object();

        static void Main(string[] args)
        {
            Data = Path.GetFullPath(args[1]);
            State = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WebStandIn");
            Directory.CreateDirectory(State);
            if (!File.Exists(Path.Combine(State, "ca.crt")))
            {
                OpenSsl("req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=WebStandIn-CA -keyout ca.key -out ca.crt");
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0] + ", CA " + Path.Combine(State, "ca.crt"));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    Stream stream = client.GetStream();
                    string[] request = ReadHead(stream);
                    string[] parts = request[0].Split(' ');
                    string url = parts[1];
                    if (parts[0] == "CONNECT")
                    {
                        string host = url.Split(':')[0];
                        Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                        SslStream ssl = new SslStream(stream);
                        ssl.AuthenticateAsServer(Certificate(host));
                        stream = ssl;
                        request = ReadHead(stream);
                        parts = request[0].Split(' ');
                        url = "https://" + host + parts[1];
                    }
                    Console.WriteLine(parts[0] + " " + url);
                    Answer(stream, new Uri(url));
                    stream.Flush();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }

        static string[] ReadHead(Stream stream)
        {
            List<string> lines = new List<string>();
            StringBuilder line = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new IOException("connection closed");
                if (b == '\n')
                {
                    string l = line.ToString().TrimEnd('\r');
                    if (l.Length == 0)
                        return lines.ToArray();
                    lines.Add(l);
                    line.Clear();
                }
                else
                    line.Append((char)b);
            }
        }

        static void Answer(Stream stream, Uri url)
        {
            string host = url.Host.ToLowerInvariant();
            string name = Uri.UnescapeDataString(url.Segments.Last());
            if (host == "www.lists-host.example" && url.AbsolutePath == "/LastUpdated.ashx")
                Send(stream, 200, Encoding.ASCII.GetBytes(LastUpdated(url.Query)));
            else if (host == "www.listserver.example" && url.AbsolutePath == "/UpdateLists.aspx")
                Send(stream, 200, Encoding.UTF8.GetBytes(ListServerPage()), null, "ASP.NET_SessionId=standin; path=/; HttpOnly");
            else if (host == "www.listserver.example" && url.AbsolutePath == "/Download.aspx")
                Send(stream, 200, Zip(HeldLists("*-enu.ul").Where(f => Path.GetFileNameWithoutExtension(f) == Query(url.Query, "list"))));
            else if (host == "forums.mydigitallife.info" && url.AbsolutePath.StartsWith("/threads/10872-"))
                Send(stream, 200, Encoding.UTF8.GetBytes(ForumPage()), null, "bb_lastvisit=1765000000; path=/", "bb_sessionhash=standin; path=/; HttpOnly");
            else if (host == "forums.mydigitallife.info" && url.AbsolutePath == "/attachment.php")
                Send(stream, 200, SevenZip(Zip(ForumArchive(Query(url.Query, "name"))), Query(url.Query, "name").Replace(".7z", ".zip")));
            else if (host == "downloads.example" && url.AbsolutePath == "/lists/UpdateList.txt")
                Send(stream, 200, Encoding.ASCII.GetBytes(WHDVersions()));
            else if (host == "dl.dropboxusercontent.com" && name.EndsWith(".7z"))
            {
                string list = HeldLists("*.xml").FirstOrDefault(f => Path.GetFileName(f).Equals(name.Replace(".7z", ".xml"), StringComparison.OrdinalIgnoreCase));
                if (list == null)
                    Send(stream, 404, Encoding.ASCII.GetBytes("404"));
                else
                    Send(stream, 200, SevenZip(File.ReadAllBytes(list), Path.GetFileName(list)));
            }
            else
            {
                string file = Directory.GetFiles(Data, "*", SearchOption.AllDirectories).FirstOrDefault(f => Path.GetFileName(f) == name);
                if (file == null)
                    Send(stream, 404, Encoding.ASCII.GetBytes("404"));
                else
                    Send(stream, 200, File.ReadAllBytes(file), File.GetLastWriteTimeUtc(file));
            }
        }

        static void Send(Stream stream, int status, byte[] body, DateTime? modified = null, params string[] cookies)
        {
            StringBuilder head = new StringBuilder();
            // Every status other than 200 goes out with the reason Not Found, and every body, the
            // HTML pages included, is typed application/octet-stream, where a real web server
            // sends its pages as text/html.
            head.Append("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n");
            head.Append("Content-Length: " + body.Length + "\r\n");
            head.Append("Content-Type: application/octet-stream\r\n");
            if (modified.HasValue)
                head.Append("Last-Modified: " + modified.Value.ToString("R") + "\r\n");
            foreach (string cookie in cookies)
                head.Append("Set-Cookie: " + cookie + "\r\n");
            // Each answer closes the connection, so every request needs a new connection, unlike
            // HTTP/1.1 servers, which keep a connection open for further requests by default.
            head.Append("Connection: close\r\n\r\n");
            Write(stream, head.ToString());
            stream.Write(body, 0, body.Length);
        }

        static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        static string Query(string query, string key)
        {
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                if (kv[0] == key)
                    return Uri.UnescapeDataString(kv[1].Replace('+', ' '));
            }
            return null;
        }

        static IEnumerable<string> HeldLists(string pattern)
        {
            return Directory.GetFiles(Data, pattern).OrderBy(f => f, StringComparer.Ordinal);
        }

        static string Attribute(XElement list, string name)
        {
            XAttribute a = list.Attribute(name);
            return a == null ? null : a.Value;
        }

        // The lastupdate of the held -enu list with the asked attributes, slashes as dashes.
        static string LastUpdated(string query)
        {
            foreach (string file in HeldLists("*-enu.ul"))
            {
                XElement list = XElement.Load(file);
                if (new[] { "product", "servicepack", "platform", "language" }.All(a => Attribute(list, a) == Query(query, a)))
                    return Attribute(list, "lastupdate").Replace('/', '-');
            }
            return "404";
        }

        static string ListServerPage()
        {
            StringBuilder page = new StringBuilder("<html><body><table>\n");
            foreach (string file in HeldLists("*-enu.ul"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                page.Append("<tr class=\"gridrow\"><td><a href=\"Download.aspx?list=" + name + "\" title=\"" + name + ".ulz\">" + name + "</a></td></tr>\n");
            }
            return page.Append("</table></body></html>\n").ToString();
        }

        // The archive that holds a non-enu list, named as the program names it.
        static string ArchiveName(string file)
        {
            string name = Path.GetFileName(file);
            return name.Substring(0, name.LastIndexOf('-') + 1) + "x86-x64.7z";
        }

        static IEnumerable<string> ForumLists()
        {
            return HeldLists("*.ul").Where(f => !f.EndsWith("-enu.ul", StringComparison.OrdinalIgnoreCase));
        }

        static IEnumerable<string> ForumArchive(string archive)
        {
            return ForumLists().Where(f => ArchiveName(f) == archive);
        }

        static string ForumPage()
        {
            StringBuilder page = new StringBuilder("<html><body>\n<div class=\"content hasad\">\n");
            page.Append("<div id=\"post_message_224955\"><blockquote class=\"postcontent restore\">\n");
            foreach (string file in ForumLists())
            {
                XElement list = XElement.Load(file);
                string[] date = Attribute(list, "lastupdate").Split('/');
                page.Append("Platform: <b>" + Attribute(list, "product") + "</b><br />\n");
                page.Append("Language: " + Attribute(list, "language") + "<br />\n");
                page.Append("Date Released: " + date[2] + "/" + date[1] + "/" + date[0] + "<br />\n");
            }
            page.Append("</blockquote></div>\n<fieldset class=\"postcontent\">\n");
            foreach (string archive in ForumLists().Select(ArchiveName).Distinct())
                page.Append("<a href=\"attachment.php?name=" + archive + "&amp;d=1\">" + archive + "</a><br />\n");
            return page.Append("</fieldset>\n</div>\n<div class=\"after_content\"></div>\n</body></html>\n").ToString();
        }

        static string WHDVersions()
        {
            StringBuilder text = new StringBuilder();
            foreach (string file in HeldLists("*.xml"))
            {
                string name = Path.GetFileNameWithoutExtension(file).Replace("-", "");
                text.Append(name + "=" + Attribute(XElement.Load(file), "updated") + "\r\n");
            }
            return text.ToString();
        }

        static byte[] Zip(IEnumerable<string> files)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (string file in files)
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                }
                return ms.ToArray();
            }
        }

        // A 7z archive holding the content under the given name, made by the 7z command.
        static byte[] SevenZip(byte[] content, string name)
        {
            string dir = Path.Combine(State, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllBytes(Path.Combine(dir, name), content);
                Run("7z", "a -t7z -bd -y out.7z \"" + name + "\"", dir);
                return File.ReadAllBytes(Path.Combine(dir, "out.7z"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        static X509Certificate2 Certificate(string host)
        {
            lock (CertLock)
            {
                string pfx = Path.Combine(State, host + ".pfx");
                if (!File.Exists(pfx))
                {
                    File.WriteAllText(Path.Combine(State, host + ".ext"), "subjectAltName=DNS:" + host + "\n");
                    OpenSsl("req -newkey rsa:2048 -nodes -subj /CN=" + host + " -keyout " + host + ".key -out " + host + ".csr");
                    OpenSsl("x509 -req -in " + host + ".csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 3650 -extfile " + host + ".ext -out " + host + ".crt");
                    OpenSsl("pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass: -inkey " + host + ".key -in " + host + ".crt -out " + host + ".pfx");
                }
                return new X509Certificate2(pfx, "");
            }
        }

        static void OpenSsl(string arguments)
        {
            Run("openssl", arguments, State);
        }

        static void Run(string program, string arguments, string dir)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(start))
            {
                p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new IOException(program + " failed: " + error);
            }
        }
    }
}
