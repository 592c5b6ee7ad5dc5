/*
 * Base type for update-list downloaders; its defaults return null and false.
 */
namespace WUDownload
{
	public class DownloadListBase
	{
		public DownloadListBase()
		{
		}

		public virtual UpdateList Download()
		{
			return null;
		}

		public virtual bool GetUpdateURL()
		{
			return false;
		}
	}
}
