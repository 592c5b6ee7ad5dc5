/*
 * Fetches a forum post, collects the attachment links in it, downloads each chosen attachment and
 * unpacks it into a folder under the user's local application data. DownloadAll(bool) reads the
 * post page and builds the static cookie container from its Set-Cookie header plus two fixed
 * cookies. It then passes each selected link to the private Download, which sends those cookies,
 * opens the response as a 7-Zip archive and extracts the zip files inside it. The public override
 * then loads the update-list file from that folder, so the download pass must run first, as it
 * does there.
 */
using System;
using SevenZip;
using System.IO;
using System.Xml.Linq;
using System.Net;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;

namespace WUDownload
{
	public class DownloadLorrevelUpdateList :DownloadListBase
	{
		public DownloadLorrevelUpdateList()
		{
		}

		public DownloadLorrevelUpdateList(string fileName,string ulFileName)
		{
			DownloadFileName = fileName;
			UpdateListFileName = ulFileName;
		}

		/// <summary>
		/// Shared across instances; DownloadAll replaces it before any attachment request in
		/// Download reads it.
		/// </summary>
		static CookieContainer cookies { get; set; }
		
		/// <summary>
		/// Filter on link text; null means no filtering, and the public DownloadAll and
		/// DownloadExisting clear it.
		/// </summary>
		string DownloadFileName { get; set; }

		/// <summary>
		/// Name of the update-list file that the override loads and that Download compares entry
		/// names against.
		/// </summary>
		string UpdateListFileName { get; set; }

		/// <summary>
		/// Runs the non-forced pass, then loads the list from its fixed path whether or not that
		/// pass wrote anything, since every failure inside it is swallowed.
		/// </summary>
		public override UpdateList Download ()
		{
			DownloadAll(false);

			string SavePlace = Path.Combine(
				Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), 
				"Obsatra Corporation\\Windows Updates Downloader"
			);

			string localFile = Path.Combine (
				SavePlace, 
				UpdateListFileName
			);

			return new LorrevelUpdateList (new FileInfo (localFile));
		}

		/// <summary>
		/// Fetches every link and writes every zip entry, overwriting existing files.
		/// </summary>
		public void DownloadAll()
		{
			DownloadFileName = null;
			DownloadAll(true);
		}

		/// <summary>
		/// Fetches every link but writes only entries whose files already exist locally.
		/// </summary>
		public void DownloadExisting()
		{
			DownloadFileName = null;
			DownloadAll(false);
		}

		/// <summary>
		/// Reads the page with redirects off and default credentials, then narrows it by fixed
		/// markers: the content block, the first post fieldset inside it, then each anchor in that
		/// post.
		/// </summary>
		void DownloadAll(bool all)
		{
			HttpWebRequest webRequest_signin = (HttpWebRequest)WebRequest.Create ("http://forums.mydigitallife.info/threads/10872-Windows-Updates-Downloader-Project/page12?p=224955&viewfull=1#post224955");

			webRequest_signin.AllowAutoRedirect = false;
			webRequest_signin.KeepAlive = true;

			webRequest_signin.Credentials = CredentialCache.DefaultCredentials;

			try
			{
				using(HttpWebResponse r = (HttpWebResponse)webRequest_signin.GetResponse ())
				{
						Stream resStream = r.GetResponseStream ();

						// Copies the body in 1024-byte blocks until Read returns 0.
						MemoryStream memoStream = new MemoryStream ();

						byte[] buffer = new byte[1024];
						int count = resStream.Read (buffer, 0, buffer.Length);
						while (count > 0) {
							memoStream.Write (buffer, 0, count);
							count = resStream.Read (buffer, 0, buffer.Length);
						}

						WebHeaderCollection headerCol = r.Headers;

						// Multiple Set-Cookie values arrive joined by commas in this one header
						// string.
						string cookiesStr = headerCol ["Set-Cookie"];

						cookies = new CookieContainer ();

						// Each pass cuts one cookie ending at the first comma after its "path="
						// attribute, so a comma earlier in that cookie, such as in an expires
						// date, does not split it; with no later comma the rest is the last cookie
						// and index becomes -1 to stop.
						int index = 0;
							while (index >= 0) {
								count = cookiesStr.IndexOf ("path=", index);
								int comma = cookiesStr.IndexOf (',', count);
								string cookie;
								if (comma > 0) {
									cookie = cookiesStr.Substring (index, comma - index);
									index = comma + 1;
								} else {
									cookie = cookiesStr.Substring (index);
									index = -1;
								}

								// Only the first name=value pair is kept; attributes after the
								// first ';' are dropped.
								string[] parts = cookie.Split (new char[] { ';' });

								string[] nameValue = parts [0].Split (new char[] { '=' });
							Cookie c = new Cookie(nameValue[0],nameValue[1]);
							cookies.Add(new Uri("http://forums.mydigitallife.info"),c);
							}

				// Two fixed cookies are added after the parsed ones for the attachment requests.
				Cookie c2 = new Cookie("bb_userid","USER_ID_PLACEHOLDER");
				cookies.Add(new Uri("http://forums.mydigitallife.info"),c2);
				Cookie c3 = new Cookie("bb_password","PASSWORD_HASH_PLACEHOLDER");
				cookies.Add(new Uri("http://forums.mydigitallife.info"),c3);

						r.Close ();
						resStream.Close ();

						long length = memoStream.Length;
						memoStream.Seek (0, SeekOrigin.Begin);
						// GetBuffer can return more bytes than were written, so only the first
						// length bytes are decoded.
						byte[] bytes = memoStream.GetBuffer ();
						string page = System.Text.Encoding.UTF8.GetString (bytes, 0, (int)length).Trim ();
						memoStream.Close ();

						// If a marker is missing, IndexOf gives -1, the next IndexOf or Substring
						// throws ArgumentOutOfRangeException, and the catch below ends the pass
						// with nothing downloaded.
						int startIndex = page.IndexOf ("<div class=\"content hasad\">");
						int endIndex = page.IndexOf ("<div class=\"after_content\">", startIndex);

						string content = page.Substring (startIndex, endIndex - startIndex);

						startIndex = content.IndexOf ("<fieldset class=\"postcontent\">");
						endIndex = content.IndexOf ("</fieldset>", startIndex);

						// The post keeps its closing fieldset tag.
						string post = content.Substring (startIndex, endIndex - startIndex + "</fieldset>".Length); 

						List<Tuple<string,string>> links = new List<Tuple<string, string>> ();

						// Each anchor is parsed as XML on its own; its text becomes the file name
						// and its href, relative to the site root, the URL.
						startIndex = post.IndexOf ("<a");
						while (startIndex >= 0) {
							endIndex = post.IndexOf ("</a>", startIndex);
							string anchor = post.Substring (startIndex, endIndex - startIndex + 4);
							XElement link = XElement.Parse (anchor);
							string text = link.Value;
							string url = link.Attribute ("href").Value;
							links.Add (new Tuple<string,string> (text, url));
							// Searching resumes just after the "</a>" already consumed.
							startIndex = post.IndexOf ("<a", endIndex + 4);
						}

						for (int i = 0; i < links.Count; i++) {
							// A link is taken when forced, when no name is set, or when its text
							// equals DownloadFileName ignoring case.
							if(all || DownloadFileName == null || DownloadFileName.Equals(links[i].Item1,StringComparison.OrdinalIgnoreCase))
							{
								this.Download (links [i].Item1, "http://forums.mydigitallife.info/" + links [i].Item2,all);
							}
						}
					}
			}
			catch(WebException)
			{
			}
			catch(IOException)
			{
			}
			catch(ArgumentOutOfRangeException)
			{
				// The page holds no post with attachments
			}
		}

		/// <summary>
		/// Downloads one attachment with the shared cookies, opens it as a 7-Zip archive, reads
		/// each file inside as a zip and writes selected entries to the save folder. Returns the
		/// path of the last entry examined, the plain save path when there were no entries, or an
		/// empty string after a web or I/O error.
		/// </summary>
		string Download(string filename,string url,bool all)
		{
			HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create (url); 
			webRequest.AllowAutoRedirect = false;
			webRequest.KeepAlive = true;
			webRequest.CookieContainer = cookies;
			webRequest.Credentials = CredentialCache.DefaultCredentials;
			try
			{
				using(HttpWebResponse resp = (HttpWebResponse)webRequest.GetResponse ())
				{
						using(Stream resStream = resp.GetResponseStream ()) 
						{
							using(MemoryStream memoStream = new MemoryStream ())
							{
								byte[] buffer = new byte[1024];
								int count = resStream.Read (buffer, 0, buffer.Length);
								while (count > 0) {
									memoStream.Write (buffer, 0, count);
									count = resStream.Read (buffer, 0, buffer.Length);
								}

								long sizeOfStream = memoStream.Length;

								resp.Close ();
								resStream.Close ();

								memoStream.Seek (0, SeekOrigin.Begin);
								// Trims the buffer to the data and rewinds so the extractor reads
								// from the start.
								memoStream.Capacity = (int)sizeOfStream;

								string SavePlace = Path.Combine(
									Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), 
									"Obsatra Corporation\\Windows Updates Downloader"
								);

								// Creates the save folder on first use so extraction has somewhere
								// to write.
								if(!Directory.Exists(SavePlace))
								{
									Directory.CreateDirectory(SavePlace);
								}

								string localFile = Path.Combine (
									SavePlace, 
									filename
								);

								// The trailing separator makes the prefix test exact: with base
								// "C:\Data\", a path such as "C:\Data2\x" does not match.
								string baseFolder = Path.GetFullPath(SavePlace);
								if(!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
								{
									baseFolder += Path.DirectorySeparatorChar;
								}

								using(SevenZipExtractor ex = new SevenZipExtractor(memoStream))
								{
									ReadOnlyCollection<string> archivesFiles = ex.ArchiveFileNames;
									for(int i = 0; i < archivesFiles.Count;i++)
									{
										using(MemoryStream tempStream = new MemoryStream())
										{
											// Each archive member is copied to memory, trimmed and
											// rewound, then read as a zip.
											ex.ExtractFile(i,tempStream);
											tempStream.Capacity = (int)tempStream.Length;
											tempStream.Seek (0, SeekOrigin.Begin);
											using(ZipArchive ziparch = new ZipArchive(tempStream))
											{
												ReadOnlyCollection<ZipArchiveEntry> zipEntries = ziparch.Entries;

												foreach(ZipArchiveEntry entry in zipEntries)
												{
													localFile = Path.Combine (
														SavePlace, 
														entry.FullName
													);
													// Entries whose resolved path falls outside the save
													// folder, such as a name holding "..\", are skipped.
													if(!Path.GetFullPath(localFile).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
													{
														continue;
													}
													// Forced runs write every entry; otherwise only
													// entries already on disk are refreshed, and with a
													// name filter set only the entry named like the
													// update-list file.
													if(all || ( File.Exists(localFile) && (DownloadFileName == null || UpdateListFileName.Equals(entry.FullName,StringComparison.OrdinalIgnoreCase) ) ))
													{
														// Overwrites any existing file.
														entry.ExtractToFile (localFile, true);
													} 
												}
											}
										}
									}
								}

								return localFile;
							}
						}
				}
			}
			catch(WebException)
			{
			}
			catch(IOException)
			{
			}
			// Reached only after a WebException or IOException was swallowed.
			return String.Empty;
		}

		/// <summary>
		/// Always reports true for this source.
		/// </summary>
		public override bool GetUpdateURL ()
		{
			return true;
		}
	}
}
