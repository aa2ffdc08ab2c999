/*
 * The admin tool (Form1), opened from the Information button by the "B A C H" learner,
 * driven through its own buttons and list double-clicks on the sample working folder.
 */
namespace AutoTest.Tests
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using Xunit;

	public class AdminToolTests
	{
		private static Form1 OpenAdmin()
		{
			FormMain oMain = WorkFolder.StartMain(WorkFolder.NewLearner("admin", "B A C H"));
			WorkFolder.Click(oMain, "btnInformation");
			return WorkFolder.Field<Form1>(oMain, "m_formAdmin");
		}

		private static string[] Items(Form1 oAdmin, string sList)
		{
			ListBox lb = WorkFolder.Find<ListBox>(oAdmin, sList);
			string[] arr = new string[lb.Items.Count];
			lb.Items.CopyTo(arr, 0);
			return arr;
		}

		/// <summary>Selects an item of a list and double-clicks it through the form's handler.</summary>
		private static void DoubleClick(Form1 oAdmin, string sList, string sHandler, int iItem)
		{
			ListBox lb = WorkFolder.Find<ListBox>(oAdmin, sList);
			lb.SelectedIndex = iItem;
			WorkFolder.Invoke(oAdmin, sHandler, lb, EventArgs.Empty);
			Application.DoEvents();
		}

		private static string Text(Form1 oAdmin, string sBox)
		{
			return WorkFolder.Find<TextBox>(oAdmin, sBox).Text;
		}

		[Fact]
		public void OpeningListsTheMapAndCompileGroupsPreviewTheQuestions()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				// 01-003's question runs over two lines, its end tag on a third.
				File.WriteAllText("Quest/q0103.xml", File.ReadAllText("Quest/q0103.xml").Replace("do when", "do\nwhen").Replace("?</question>", "?\n</question>"));
				Form1 oAdmin = OpenAdmin();
				// Question files are closed once the bank has read them, so they can be edited.
				CQuestionBank oBank = new CQuestionBank();
				oBank.FileName = "QuestionBank.xml";
				Assert.True(oBank.CreateFromXML());
				File.WriteAllText("Quest/q0206.xml", File.ReadAllText("Quest/q0206.xml"));
				Assert.True(oAdmin.Visible);
				Assert.Equal("12", Text(oAdmin, "txtNoOfQuests"));
				Assert.Equal("12", Text(oAdmin, "txtNoOfFiles"));
				Assert.Equal("7", Text(oAdmin, "txtNoOfPics"));
				string[] arrMap = Items(oAdmin, "lbFileName");
				Assert.Equal(12, arrMap.Length);
				Assert.Equal("01-001  q0101.xml", arrMap[0]);
				Assert.Equal("02-006  q0206.xml", arrMap[11]);
				DoubleClick(oAdmin, "lbFileName", "lbFileName_DoubleClick", 2);
				FormQuest oPreview = WorkFolder.Field<FormQuest>(oAdmin, "m_formQuest");
				Assert.True(oPreview.Visible);
				Assert.Same(oAdmin.MdiParent, oPreview.MdiParent);
				Assert.Equal("01-003", oPreview.Question.Id.Text);
				Assert.Equal("What should you do\nwhen you see this mirror view behind you?\n", oPreview.Question.OptionsArray[0].OptionText);
				Assert.NotNull(WorkFolder.Find<PictureBox>(oPreview, "picQuest").Image);

				WorkFolder.Click(oAdmin, "btnGroups");
				Assert.Equal(12, Items(oAdmin, "lbUsedGroups").Length);
				DoubleClick(oAdmin, "lbUsedGroups", "lbUsedGroups_DoubleClick", 7);
				Assert.Equal(new string[] { "02-002" }, Items(oAdmin, "lbGroup"));
				DoubleClick(oAdmin, "lbGroup", "lbGroup_DoubleClick", 0);
				Assert.Same(oPreview, WorkFolder.Field<FormQuest>(oAdmin, "m_formQuest"));
				Assert.Equal("What does this sign mean?", oPreview.Question.OptionsArray[0].OptionText);

				WorkFolder.Click(oPreview, "btnReview");
				Assert.True(oPreview.IsDisposed);
				Assert.Null(WorkFolder.Field<FormQuest>(oAdmin, "m_formQuest"));
				Assert.Empty(wf.Messages);

				// A question whose file is missing is reported and left out of the map, and the
				// tests, study and search of that bank, and the admin's groups and word search,
				// pass over it.
				File.Delete("Quest/q0106.xml");
				oAdmin = OpenAdmin();
				Assert.Equal(11, Items(oAdmin, "lbFileName").Length);
				Assert.Contains("Question 1-6 missing", wf.Messages);
				for (int i = 0; i < 10; i++)
					CLearner.QB.GenerateTest(new CTest(), oAdmin.Learner);
				Assert.Equal(9, CLearner.QB.GetSequence(oAdmin.Learner, false).QuestionIds.Length);
				Assert.Equal(11, CLearner.QB.GetTextMatches("", true, false, false, false, false).QuestionIds.Length);
				WorkFolder.Click(oAdmin, "btnGroups");
				Assert.Equal(11, Items(oAdmin, "lbUsedGroups").Length);
				WorkFolder.Click(oAdmin, "btnSearch");
				Assert.Equal(11, Items(oAdmin, "lbMatches").Length);
			}
		}

		[Fact]
		public void LookForWordsFollowsTheCaseWholeWordAndPartBoxes()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				Form1 oAdmin = OpenAdmin();
				Func<string, bool, bool, bool, bool, string[]> search = (sKeys, bCase, bWhole, bOptions, bHelp) =>
				{
					WorkFolder.Find<TextBox>(oAdmin, "txtKeys").Text = sKeys;
					WorkFolder.Find<CheckBox>(oAdmin, "chbCase").Checked = bCase;
					WorkFolder.Find<CheckBox>(oAdmin, "chbWhole").Checked = bWhole;
					WorkFolder.Find<CheckBox>(oAdmin, "chbOptions").Checked = bOptions;
					WorkFolder.Find<CheckBox>(oAdmin, "chbHelp").Checked = bHelp;
					WorkFolder.Click(oAdmin, "btnSearch");
					return Items(oAdmin, "lbMatches");
				};
				Assert.Equal(6, search("sign", false, false, false, false).Length);
				Assert.Equal(new string[] { "02-002  008", "02-005  011", "02-006  012" }, search("SIGN", false, true, false, false));
				Assert.Empty(search("Sign", true, false, false, false));
				Assert.Empty(search("radio", false, false, false, false));
				Assert.Equal(new string[] { "01-001  001", "01-002  002" }, search("radio", false, false, true, false));
				Assert.Equal(new string[] { "02-002  008" }, search("Speed limit", true, false, false, true));
				Assert.Equal(new string[] { "01-003  003", "02-002  008", "02-006  012" }, search("speed", false, false, false, true));

				DoubleClick(oAdmin, "lbMatches", "lbGroup_DoubleClick", 1);
				Assert.Equal("02-002", WorkFolder.Field<FormQuest>(oAdmin, "m_formQuest").Question.Id.Text);
				Assert.Empty(wf.Messages);
			}
		}

		[Fact]
		public void OrphansAndAudioChecksListAndWriteWhatNoQuestionUsesOrLacks()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				File.Copy("Quest/q0101.xml", "Quest/q0301.xml");
				File.Copy("pics/signa.bmp", "pics/spare.bmp");
				File.Delete("VoiceOver/xx0204-f-en.wav");
				File.Copy("VoiceOver/xx0101-en.wav", "VoiceOver/zz9999-en.wav");
				// Two dashes without an xx, xy or yy prefix: not a voice-over name, so not listed.
				File.Copy("VoiceOver/xx0101-en.wav", "VoiceOver/ab12-34-en.wav");
				Form1 oAdmin = OpenAdmin();
				Assert.Equal("13", Text(oAdmin, "txtNoOfFiles"));
				Assert.Equal("8", Text(oAdmin, "txtNoOfPics"));

				// Every picture a question names (question, answer and help pictures) counts as used.
				WorkFolder.Click(oAdmin, "btnShowOrphans");
				Assert.Equal(new string[] { "Quest/q0301.xml" }, Items(oAdmin, "lbOrphanFiles"));
				Assert.Equal(new string[] { "pics/spare.bmp" }, Items(oAdmin, "lbOrphanPics"));
				Assert.Equal(new string[] { "ORPHANS", "Quest/q0301.xml" }, File.ReadAllLines(@"c:\AutoTest\Orphans.csv"));
				Assert.Equal(new string[] { "VOIDS", "pics/spare.bmp" }, File.ReadAllLines(@"c:\AutoTest\Voids.csv"));

				// Picture answers (02-001) need no lettered voice-over; text answers each need one.
				WorkFolder.Click(oAdmin, "btnCheckAudio");
				Assert.Equal("59", Text(oAdmin, "txtNoOfFiles"));
				Assert.Equal(new string[] { "zz9999-en.wav" }, Items(oAdmin, "lbOrphanFiles"));
				Assert.Equal(new string[] { "xx0204-f-en.wav" }, Items(oAdmin, "lbOrphanPics"));
				Assert.Equal(new string[] { "ORPHANS", "zz9999-en.wav" }, File.ReadAllLines(@"c:\ATorphans.csv"));
				Assert.Equal(new string[] { "VOIDS,QUEST FILE,AUDIO FILE ROOT", "xx0204-f-en.wav,Quest/q0204.xml,xx0204" },
					File.ReadAllLines(@"c:\ATvoids.csv"));
				Assert.Empty(wf.Messages);
			}
		}

		[Fact]
		public void AudioFilenamesRenamesDsaWavsAndKeepsOneWhoseNewNameIsTaken()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				// Only the first two letters, the four digits and, unless the eighth letter is Q,
				// the ninth and tenth letters make the new name, so this one clashes with _A01.
				File.Copy("Audio/ab1234_A01.wav", "Audio/ab1234_X01.wav");
				Form1 oAdmin = OpenAdmin();
				WorkFolder.Click(oAdmin, "btnAudioFileNames");
				Assert.Equal(4, Directory.GetFiles("Audio").Length);
				foreach (string sName in new string[] { "ab1234-en.wav", "ab123401-en.wav", "ab123402-en.wav" })
					Assert.True(File.Exists("Audio/" + sName), sName);
				Assert.Equal(new string[] { "Audio/ab123401-en.wav exists already" }, wf.Messages.ToArray());
			}
		}

		[Fact]
		public void PackagedAudioAndPicturesAreReadBackByALearnersLogon()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				Form1 oAdmin = OpenAdmin();
				// The packs of data/ are already in the folders, and a second click repacks.
				for (int i = 0; i < 2; i++)
				{
					WorkFolder.Click(oAdmin, "btnPackageAudio");
					WorkFolder.Click(oAdmin, "btnPackageImages");
				}
				Assert.Empty(wf.Messages);
				// The release date the start command lays on the shipped archive.
				File.SetLastWriteTime("VoiceOver/aa00001.bin", new DateTime(2006, 11, 6));
				byte[] arrWav = File.ReadAllBytes("VoiceOver/xx0202-b-en.wav");
				byte[] arrPic = File.ReadAllBytes("pics/limit30.bmp");
				File.Delete("VoiceOver/xx0202-b-en.wav");
				File.Delete("pics/limit30.bmp");

				CLearner oLearner = WorkFolder.NewLearner("ann", "pw");
				WorkFolder.StartMain(oLearner);
				Assert.Equal(59, oLearner.VoiceOver.Count);
				CAudioUnit oUnit = (CAudioUnit)oLearner.VoiceOver["xx0202-b-en.wav"];
				byte[] arrPacked = new byte[oUnit.Length];
				using (FileStream fs = File.OpenRead("VoiceOver/aa00001.bin"))
				{
					fs.Position = oUnit.Index;
					fs.Read(arrPacked, 0, arrPacked.Length);
				}
				Assert.Equal(arrWav, arrPacked);
				Assert.Equal(7, oLearner.PictureGallery.Count);
				Assert.Equal(arrPic.Length, ((CPicture)oLearner.PictureGallery["pics/limit30.bmp"]).Length);
				PictureBox pb = new PictureBox();
				oLearner.PictureGallery.PaintPicture("pics/limit30.bmp", pb);
				Assert.Equal(160, pb.Image.Width);
				Assert.Empty(wf.Messages);
			}
		}
	}
}
