/*
 * Fetches a web page of update lists and scrapes each row's link into a dictionary from title to
 * relative path. Chosen entries are then downloaded as zip archives and unpacked into a folder
 * under local application data. GetDownloadLists must run before DownloadAll or DownloadExisting,
 * which iterate UpdateLists without filling it. GetUpdateURL calls it itself and records the
 * matching path for the parameterless Download. The session cookie captured from the list page is
 * sent back on each archive request. WebException and IOException are swallowed, leaving the
 * dictionary empty or partial and downloads returning an empty path or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.IO.Compression;

namespace WUDownload
{
	public class DownloadUpdateList : DownloadListBase
	{
		public DownloadUpdateList(string fileName)
		{
			FileName = fileName;
		}

		public DownloadUpdateList()
		{
		}

		private string FileName
		{
			get; set;
		}

		private string DownloadFileURL
		{
			get; set;
		}

		private Cookie AspnetCookie
		{
			get;
			set;
		}

		public SortedDictionary<string, string> UpdateLists
		{
			get;
			set;
		}

		public void GetDownloadLists()
		{
			// A fresh dictionary is set before the request, so a failed fetch leaves it empty
			// rather than null.
			UpdateLists = new SortedDictionary<string, string>();

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.listserver.example/UpdateLists.aspx");
			
			request.Proxy = DownloadParameters.Current.Proxy;
			request.AllowAutoRedirect = false;
			request.KeepAlive = true;
			request.Credentials = CredentialCache.DefaultCredentials;
			try
			{
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					// return the data stream from the internet
					// and save it in the stream
					Stream stream = response.GetResponseStream();

					MemoryStream ms = new MemoryStream();
					byte[] buffer = new byte[1024];
					int rd = stream.Read(buffer, 0, buffer.Length);
					while (rd > 0)
					{
						ms.Write(buffer, 0, rd);
						rd = stream.Read(buffer, 0, buffer.Length);
					}

					WebHeaderCollection headers = response.Headers;

					string cookie = string.Empty;
					if (headers["Set-Cookie"] != null)
					{
						cookie = headers["Set-Cookie"];
						string[] cookies = cookie.Split(';');
						cookies = cookies[0].Split('=');
						// Only the first name=value pair of the header is kept: "id=abc; path=/"
						// yields a cookie named id with value abc.
						AspnetCookie = new Cookie(cookies[0], cookies[1]);
					}

					response.Close();
					stream.Close();

					// we are done with the stream
					long len = ms.Length;
					ms.Seek(0, SeekOrigin.Begin);
					// GetBuffer returns the whole internal buffer, which can be longer than the
					// data, so len limits the decoding.
					byte[] b = ms.GetBuffer();
					string htmlInfo = UTF8Encoding.UTF8.GetString(b, 0, (int)len).Trim();

					int startIndex = 0;
					while (true)
					{
						// Each row is cut from its opening tag through "</tr>" (5 characters), and
						// the search resumes just after it.
						int found = htmlInfo.IndexOf("<tr class=\"gridrow\"", startIndex);
						if (found < 0)
							break;
						int endIndex = htmlInfo.IndexOf("</tr>", found);
						string s = htmlInfo.Substring(found, (endIndex + 5) - found);
						startIndex = endIndex + 5;
						int startRow = s.IndexOf("<a");
						int endRow = s.IndexOf("</a>");
						string item = s.Substring(startRow, (endRow + 4) - startRow);

						int nextIndex = item.IndexOf("href=");
						// The 6 skips href=" up to the value's first character, and the next quote
						// ends the value.
						int nextLen = item.IndexOf("\"", nextIndex + 6);

						string value = item.Substring(nextIndex + 6, nextLen - nextIndex - 6);


						// The title is searched only after the href value, so it is found only
						// when it follows href in the anchor; the 7 skips title=".
						nextIndex = item.IndexOf("title=", nextLen + 1);
						// get the first index after the title
						nextLen = item.IndexOf("\"", nextIndex + 7);

						string key = item.Substring(nextIndex + 7, nextLen - nextIndex - 7);

						// The title is the key, and the first row with a given title wins.
						if (!UpdateLists.ContainsKey(key))
							UpdateLists.Add(key, value);
					}
					ms.Close();
				}
			}
			catch (WebException ) // Typically (404) Not Found
			{
			}
			catch (IOException)
			{
				// If we cannot create the file
			}

		}



		public override bool GetUpdateURL()
		{
			GetDownloadLists();

			foreach (KeyValuePair<string, string> pair in UpdateLists)
			{
				// The title match ignores case.
				if (String.Compare(pair.Key, this.FileName, true) == 0)
				{
					DownloadFileURL = pair.Value;
					return true;
				}
			}
			return false;
		}

		public void DownloadAll()
		{
			foreach (KeyValuePair<string, string> pair in UpdateLists)
			{
				this.Download(pair.Value);
			}
		}

		public void DownloadExisting()
		{
			string UpdatePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Obsatra Corporation\Windows Updates Downloader");
			foreach (KeyValuePair<string, string> pair in UpdateLists)
			{
				// The key's extension is replaced with .ul, so "Name.txt" is looked up as
				// "Name.ul". Only lists already present in the folder are fetched again.
				string fn = Path.GetFileNameWithoutExtension(pair.Key) + ".ul";
				if (File.Exists(Path.Combine(UpdatePath, fn)))
				{
					this.Download(pair.Value);
				}
			}
		}

		public override UpdateList Download()
		{
			string file = Download(this.DownloadFileURL);
			// An empty path means the request failed or no entry was extracted.
			if (file.Length > 0)
				return new UpdateList(new FileInfo(file));
			else
				return null;
		}


		private string Download(string URL)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.listserver.example/"+URL);
			
			request.Proxy = DownloadParameters.Current.Proxy;
			// Each request gets a new container holding only the cookie from the list page, sent
			// with that page as the referer.
			request.CookieContainer = new CookieContainer();
			if (AspnetCookie != null)
				request.CookieContainer.Add(new Uri("http://www.listserver.example"), AspnetCookie);
			request.AllowAutoRedirect = false; 
			request.KeepAlive = false;
			request.Referer = "http://www.listserver.example/UpdateLists.aspx";
			request.Credentials = CredentialCache.DefaultCredentials;
		
			try
			{
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					// return the data stream from the internet
					// and save it in the stream
					Stream stream = response.GetResponseStream();
					
					MemoryStream ms = new MemoryStream();
					byte[] buffer = new byte[1024];
					int rd = stream.Read(buffer, 0, buffer.Length);
					while (rd > 0)
					{
						ms.Write(buffer, 0, rd);
						rd = stream.Read(buffer, 0, buffer.Length);
					}
					long len = ms.Length;
					ms.Seek(0, SeekOrigin.Begin);
					ms.Capacity = (int)len;

					string fileName = string.Empty;
					using (ZipArchive archive = new ZipArchive(ms))
					{
						string UpdatePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Obsatra Corporation\Windows Updates Downloader");
						if (!Directory.Exists(UpdatePath))
							Directory.CreateDirectory(UpdatePath);
						string basePath = Path.GetFullPath(UpdatePath);
						// The trailing separator stops a sibling folder whose name begins with the
						// same text from passing the prefix check.
						if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
							basePath += Path.DirectorySeparatorChar;
						foreach (ZipArchiveEntry entry in archive.Entries)
						{
							string target = Path.GetFullPath(Path.Combine(UpdatePath, entry.FullName));
							// Entries whose resolved path leaves the folder, such as "..\x.ul",
							// are skipped.
							if (!target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
								continue;
							// With several entries, the path returned is the last one extracted;
							// existing files are overwritten.
							fileName = target;
							entry.ExtractToFile(fileName, true);
						}
					}
					response.Close();
					stream.Close();
					ms.Close();
					return fileName;
				}
			}
			catch (WebException ) // Typically (404) Not Found
			{
			}
			catch (IOException)
			{
				// If we cannot create the file
			}

			return string.Empty;
		}

	}
}
