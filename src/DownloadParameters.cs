/*
 * Holds process-wide download settings in one lazily created instance and turns the proxy settings
 * into an IWebProxy. Callers read and write through Current, and Proxy is rebuilt from the current
 * values on each read.
 */
using System;
using System.Net;
using System.Collections.Generic;

namespace WUDownload
{
	public class DownloadParameters
	{
		/// <summary>
		/// Backing store for Current, created on first read.
		/// </summary>
		static DownloadParameters m_Current { get; set; }

		public static DownloadParameters Current 
		{
			get 
			{
				if(m_Current == null)
				{
					m_Current = new DownloadParameters();
				}
				return m_Current; 
			}
		}

		public string ProxyUserName { get; set; }

		public string ProxyPassword { get; set; }

		public string ProxyAddress { get; set; }

		public string ProxyPort { get; set; }

		public string RootFolder { get; set; }
		public bool UseCategoryFolder { get; set; }
		public bool ForceDownload { get; set; }
		public Dictionary<int, string> Categories { get; set; }
		public bool UseProxy { get; set; }
		public bool UseAuthentication { get; set; }
		public bool UseServerTime { get; set; }

		public IWebProxy Proxy
		{
			get
			{
				IWebProxy proxy = WebRequest.DefaultWebProxy;

				if(UseProxy && !String.IsNullOrEmpty(ProxyAddress))
				{
					WebProxy customProxy = new WebProxy();

					string addr = ProxyAddress;
					if(!addr.StartsWith("http://",StringComparison.OrdinalIgnoreCase))
					{
						addr = "http://" + addr;
					}

					if(!String.IsNullOrEmpty(ProxyPort))
					{
						addr = addr + ":" + ProxyPort;
					}

					customProxy.Address = new Uri(addr);

					if(UseAuthentication && !String.IsNullOrEmpty(ProxyUserName))
					{
						string password = String.Empty;

						if(!String.IsNullOrEmpty(ProxyPassword))
						{
							password = ProxyPassword;
						}

						customProxy.Credentials = new NetworkCredential(ProxyUserName, password);
					}
					proxy = customProxy;
				}
				return proxy;
			}
		}
	}
}
