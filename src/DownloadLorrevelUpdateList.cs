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

		public DownloadLorrevelUpdateList(string FileName,string ulFileName)
		{
			DownloadFileName = FileName;
			UpdateListFileName = ulFileName;
		}

		static CookieContainer cookies { get; set; }
		
		string DownloadFileName { get; set; }

		string UpdateListFileName { get; set; }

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

		public void DownloadAll()
		{
			DownloadFileName = null;
			DownloadAll(true);
		}

		public void DownloadExisting()
		{
			DownloadFileName = null;
			DownloadAll(false);
		}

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

						MemoryStream memoStream = new MemoryStream ();

						byte[] buffer = new byte[1024];
						int count = resStream.Read (buffer, 0, buffer.Length);
						while (count > 0) {
							memoStream.Write (buffer, 0, count);
							count = resStream.Read (buffer, 0, buffer.Length);
						}

						WebHeaderCollection headerCol = r.Headers;

						string cookiesStr = headerCol ["Set-Cookie"];

						cookies = new CookieContainer ();

						int index = 0;
							while (index >= 0) {
								count = cookiesStr.IndexOf ("path=", index);
								int count2 = cookiesStr.IndexOf (',', count);
								string cook;
								if (count2 > 0) {
									cook = cookiesStr.Substring (index, count2 - index);
									index = count2 + 1;
								} else {
									cook = cookiesStr.Substring (index);
									index = -1;
								}

								string[] cok = cook.Split (new char[] { ';' });

								string[] ss = cok [0].Split (new char[] { '=' });
							Cookie c = new Cookie(ss[0],ss[1]);
							cookies.Add(new Uri("http://forums.mydigitallife.info"),c);
							}

				Cookie c2 = new Cookie("bb_userid","USER_ID_PLACEHOLDER");
				cookies.Add(new Uri("http://forums.mydigitallife.info"),c2);
				Cookie c3 = new Cookie("bb_password","PASSWORD_HASH_PLACEHOLDER");
				cookies.Add(new Uri("http://forums.mydigitallife.info"),c3);

						r.Close ();
						resStream.Close ();

						long length = memoStream.Length;
						memoStream.Seek (0, SeekOrigin.Begin);
						byte[] bytes = memoStream.GetBuffer ();
						string fdr = System.Text.Encoding.UTF8.GetString (bytes, 0, (int)length).Trim ();
						memoStream.Close ();

						int startIndex = fdr.IndexOf ("<div class=\"content hasad\">");
						int endIndex = fdr.IndexOf ("<div class=\"after_content\">", startIndex);

						string dld = fdr.Substring (startIndex, endIndex - startIndex);

						startIndex = dld.IndexOf ("<fieldset class=\"postcontent\">");
						endIndex = dld.IndexOf ("</fieldset>", startIndex);

						string dlds = dld.Substring (startIndex, endIndex - startIndex + "</fieldset>".Length); 

						List<Tuple<string,string>> tupieses = new List<Tuple<string, string>> ();

						startIndex = dlds.IndexOf ("<a");
						while (startIndex >= 0) {
							endIndex = dlds.IndexOf ("</a>", startIndex);
							string sds = dlds.Substring (startIndex, endIndex - startIndex + 4);
							XElement xEle = XElement.Parse (sds);
							string text = xEle.Value;
							string url = xEle.Attribute ("href").Value;
							tupieses.Add (new Tuple<string,string> (text, url));
							startIndex = dlds.IndexOf ("<a", endIndex + 4);
						}

						for (int ik = 0; ik < tupieses.Count; ik++) {
							if(all || DownloadFileName == null || DownloadFileName.Equals(tupieses[ik].Item1,StringComparison.OrdinalIgnoreCase))
							{
								this.Download (tupieses [ik].Item1, "http://forums.mydigitallife.info/" + tupieses [ik].Item2,all);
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
								memoStream.Capacity = (int)sizeOfStream;
								byte[] fileBytes = memoStream.GetBuffer ();

								string SavePlace = Path.Combine(
									Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), 
									"Obsatra Corporation\\Windows Updates Downloader"
								);

								if(!Directory.Exists(SavePlace))
								{
									Directory.CreateDirectory(SavePlace);
								}

								string localFile = Path.Combine (
									SavePlace, 
									filename
								);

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
													if(!Path.GetFullPath(localFile).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
													{
														continue;
													}
													if(all || ( File.Exists(localFile) && (DownloadFileName == null || UpdateListFileName.Equals(entry.FullName,StringComparison.OrdinalIgnoreCase) ) ))
													{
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
			return String.Empty;
		}

		public override bool GetUpdateURL ()
		{
			return true;
		}
	}
}
