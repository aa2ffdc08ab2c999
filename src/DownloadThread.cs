/*
 * Holds a transaction id, a directory, a part number and a progress callback, each stored once by
 * the constructor in a private field; no member here reads them back.
 */
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Runtime.Serialization.Formatters.Binary;

namespace AutoTest
{
	public class DownloadThread
	{
		#region variables
		private string m_sTransid;
		private string m_sDirectory;
		private string m_sPartNo;
		private ProgressCallback m_callback;
		#endregion

		#region constructors
		public DownloadThread(string sTransid, string sDirectory, string sPartNo, ProgressCallback callback)
		{
			m_sTransid = sTransid;
			m_sDirectory = sDirectory;
			m_sPartNo = sPartNo;
			m_callback = callback;
		}
		#endregion
	}
}
