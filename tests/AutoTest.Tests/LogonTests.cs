/*
 * The start and the logon: entry page, logon form, a new learner, a returning one, the refusals,
 * and the admin logon that compiles the question bank.
 */
namespace AutoTest.Tests
{
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;
	using Xunit;

	public class LogonTests
	{
		/// <summary>
		/// Clicks Continue on the entry form that FormMain holds in m_formEntry, then returns the
		/// logon form it keeps in m_formLogon; LogOn needs this form.
		/// </summary>
		private static FormLogon OpenLogon(FormMain oMain)
		{
			WorkFolder.Click(WorkFolder.Field<FormEntry>(oMain, "m_formEntry"), "btnContinue");
			return WorkFolder.Field<FormLogon>(oMain, "m_formLogon");
		}

		/// <summary>
		/// Fills both boxes and clicks Logon. The outcome is read afterwards from FormMain's fields
		/// and from the messages the working folder collects.
		/// </summary>
		private static void LogOn(FormLogon oLogon, string sName, string sPassword)
		{
			WorkFolder.Find<TextBox>(oLogon, "txtName").Text = sName;
			WorkFolder.Find<TextBox>(oLogon, "txtPassword").Text = sPassword;
			WorkFolder.Click(oLogon, "btnLogon");
		}

		[Fact]
		public void NewLearnerReachesWelcomeAndReturnsWithOptionsKept()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				FormMain oMain = new FormMain();
				oMain.Show();
				LogOn(OpenLogon(oMain), "ann", "secret");
				Assert.True(WorkFolder.Find<Panel>(oMain, "panel1").Visible);
				Assert.True(WorkFolder.Field<Welcome>(oMain, "m_formWelcome").Visible);
				CLearner oLearner = WorkFolder.Field<CLearner>(oMain, "m_oLearner");
				// Weightings has one entry more than the bank has questions: with the 12-question
				// sample bank, that is 13 entries.
				Assert.Equal(CLearner.QB.TotalNoOfQuestions + 1, oLearner.Weightings.Length);
				oLearner.Options.DoubleClickToNext = true;
				// Closing writes ann.lnr. The second FormMain reads it, so the option set here
				// must come back.
				oMain.Close();
				Assert.True(File.Exists("ann.lnr"));

				oMain = new FormMain();
				oMain.Show();
				FormLogon oLogon = OpenLogon(oMain);
				// A wrong password leaves m_oLearner null, so the same logon form can take the
				// right password next.
				LogOn(oLogon, "ann", "wrong");
				Assert.Equal(new string[] { "The password is not correct" }, wf.Messages);
				Assert.Null(WorkFolder.Field<CLearner>(oMain, "m_oLearner"));
				LogOn(oLogon, "ann", "secret");
				Assert.True(WorkFolder.Field<CLearner>(oMain, "m_oLearner").Options.DoubleClickToNext);
				oMain.Close();
			}
		}

		[Fact]
		public void EmptyNameIsRefused()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				FormMain oMain = new FormMain();
				oMain.Show();
				// A name of spaces alone counts as empty, and panel1 stays hidden.
				LogOn(OpenLogon(oMain), "  ", "");
				Assert.Equal(new string[] { "Please enter your name" }, wf.Messages);
				Assert.False(WorkFolder.Find<Panel>(oMain, "panel1").Visible);
				oMain.Close();
			}
		}

		[Fact]
		public void AdminLogonCompilesTheBank()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				// Without the compiled bank file, the admin logon must write it afresh.
				File.Delete("QuestionBank.bin");
				FormMain oMain = new FormMain();
				oMain.Show();
				LogOn(OpenLogon(oMain), "admin", "B A C H");
				Assert.True(File.Exists("QuestionBank.bin"));
				Assert.Equal(12, CLearner.QB.TotalNoOfQuestions);
				Assert.True(WorkFolder.Find<Panel>(oMain, "panel1").Visible);
				oMain.Close();

				// A learner's logon refuses a bank file that holds anything but a bank.
				using (FileStream fs = File.Create("QuestionBank.bin"))
					new BinaryFormatter().Serialize(fs, new System.Collections.ArrayList());
				// StartMain reads the replaced file, and the message names the type found in it.
				WorkFolder.StartMain(WorkFolder.NewLearner("ann", "pw"));
				Assert.Equal(new string[] { "Failed to deserialize. Reason: System.Collections.ArrayList is not a question bank type" }, wf.Messages);
			}
		}
	}
}
