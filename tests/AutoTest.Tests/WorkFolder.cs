/*
 * Test helper: lays out a fresh copy of data/ (the program's working folder content) in a
 * temporary folder and makes it the current directory, as the start command does, and closes the
 * message boxes the code under test shows, keeping their texts.
 */
namespace AutoTest.Tests
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;

	public class WorkFolder : IDisposable
	{
		private string m_sPath;
		private string m_sOldDirectory;
		private List<string> m_listMessages = new List<string>();
		private Timer m_timerMessages = new Timer();

		public WorkFolder()
		{
			m_sOldDirectory = Environment.CurrentDirectory;
			m_sPath = Path.Combine(Path.GetTempPath(), "autotest-" + Guid.NewGuid().ToString("N"));
			CopyFolder(Path.Combine(RepoRoot, "data"), m_sPath);
			Environment.CurrentDirectory = m_sPath;
			m_timerMessages.Interval = 50;
			m_timerMessages.Tick += new EventHandler(timerMessages_Tick);
			m_timerMessages.Start();
		}

		public static string RepoRoot
		{
			get
			{
				string sDir = AppDomain.CurrentDomain.BaseDirectory;
				while (!Directory.Exists(Path.Combine(sDir, "data")))
					sDir = Path.GetDirectoryName(sDir.TrimEnd('/'));
				return sDir;
			}
		}

		public string Folder
		{
			get { return m_sPath; }
		}

		/// <summary>The texts of the message boxes closed so far.</summary>
		public List<string> Messages
		{
			get { return m_listMessages; }
		}

		public void Dispose()
		{
			m_timerMessages.Stop();
			Environment.CurrentDirectory = m_sOldDirectory;
			try { Directory.Delete(m_sPath, true); } catch { }
		}

		private static void CopyFolder(string sFrom, string sTo)
		{
			Directory.CreateDirectory(sTo);
			foreach (string sFile in Directory.GetFiles(sFrom))
				File.Copy(sFile, Path.Combine(sTo, Path.GetFileName(sFile)));
			foreach (string sDir in Directory.GetDirectories(sFrom))
				CopyFolder(sDir, Path.Combine(sTo, Path.GetFileName(sDir)));
		}

		private void timerMessages_Tick(object sender, EventArgs e)
		{
			foreach (Form oForm in new List<Form>(EnumerateForms()))
			{
				if (oForm.GetType().Name == "MessageBoxForm")
				{
					m_listMessages.Add(MessageText(oForm));
					oForm.Close();
				}
			}
		}

		private static IEnumerable<Form> EnumerateForms()
		{
			foreach (Form oForm in Application.OpenForms)
				yield return oForm;
		}

		private static string MessageText(Form oForm)
		{
			System.Reflection.FieldInfo fi = oForm.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			return fi != null ? (string)fi.GetValue(oForm) : oForm.Text;
		}
	}
}
