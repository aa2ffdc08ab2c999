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
	using System.Reflection;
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
			// The release date the start command lays on the shipped archives.
			foreach (string sArchive in new string[] { "VoiceOver/aa00001.bin", "Video/HPT Intro.bin" })
			{
				if (File.Exists(Path.Combine(m_sPath, sArchive)))
					File.SetLastWriteTime(Path.Combine(m_sPath, sArchive), new DateTime(2006, 11, 6));
			}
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

		/// <summary>The texts of the message boxes closed so far.</summary>
		public List<string> Messages
		{
			get { return m_listMessages; }
		}

		/// <summary>A new learner as the logon form makes one.</summary>
		public static CLearner NewLearner(string sName, string sPassword)
		{
			CLearner oLearner = new CLearner();
			oLearner.Name = sName;
			oLearner.Password = sPassword;
			oLearner.FileName = sName + ".lnr";
			oLearner.QuestionBankFile = "QuestionBank.xml";
			oLearner.VoiceOverLanguage = "en";
			return oLearner;
		}

		/// <summary>Opens the main window and logs the learner on through its own logon handler.</summary>
		public static FormMain StartMain(CLearner oLearner)
		{
			FormMain oMain = new FormMain();
			oMain.Show();
			AutoTestEventArgs e = new AutoTestEventArgs();
			e.Learner = oLearner;
			Invoke(oMain, "OnLogon", oMain, e);
			Application.DoEvents();
			return oMain;
		}

		/// <summary>Reads a private field, such as a child form of FormMain.</summary>
		public static T Field<T>(object o, string sName)
		{
			return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Calls a private method, such as an event handler.</summary>
		public static object Invoke(object o, string sName, params object[] args)
		{
			return o.GetType().GetMethod(sName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		/// <summary>Finds a control of a form by its name.</summary>
		public static T Find<T>(Control oParent, string sName) where T : Control
		{
			return (T)oParent.Controls.Find(sName, true)[0];
		}

		/// <summary>Clicks a button of a form, found by its name.</summary>
		public static void Click(Control oParent, string sName)
		{
			Find<Button>(oParent, sName).PerformClick();
			Application.DoEvents();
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
