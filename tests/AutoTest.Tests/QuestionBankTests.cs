/*
 * The question bank screen (sections, study in order and at random, resume, search, go
 * to a question) and, on the question screen it opens, the practice buttons, pictures and
 * voice-over through the stand-in sound device. Each test logs a new learner on through FormMain
 * and clicks the toolbar's Question bank button as a user would.
 */
namespace AutoTest.Tests
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using Xunit;

	public class QuestionBankTests
	{
		/// <summary>
		/// Left-button arguments shared by the MouseDown and MouseUp handlers that the tests call
		/// directly.
		/// </summary>
		private static readonly MouseEventArgs s_oMouse = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

		/// <summary>Logs a new learner on through FormMain in a fresh working folder and runs the steps.</summary>
		private static void Run(Action<WorkFolder, CLearner, FormMain, FormQuest> steps)
		{
			// The FormQuest passed in is the one in m_formQuest at logon. The steps see it shown,
			// so FormMain reuses that instance.
			using (WorkFolder wf = new WorkFolder())
			{
				CLearner oLearner = WorkFolder.NewLearner("ann", "pw");
				using (FormMain oMain = WorkFolder.StartMain(oLearner))
					steps(wf, oLearner, oMain, WorkFolder.Field<FormQuest>(oMain, "m_formQuest"));
			}
		}

		/// <summary>
		/// Clicks Question bank on the toolbar and returns the form FormMain keeps in
		/// m_formQuestBank.
		/// </summary>
		private static FormQuestBank OpenBank(FormMain oMain)
		{
			WorkFolder.Click(oMain, "btnQuestionBank");
			return WorkFolder.Field<FormQuestBank>(oMain, "m_formQuestBank");
		}

		/// <summary>The progress's questions as "section-number" in their order.</summary>
		private static string Ids(CTestProgress oProgress)
		{
			// Section and QuestionNumber print without padding, so the question Text "02-001"
			// reads "2-1". Trim drops the leading space.
			string sIds = "";
			for (int i = 0; i < oProgress.NoOfQuestions; i++)
				sIds += " " + oProgress.GetQuestionResult(i).Section + "-" + oProgress.GetQuestionResult(i).QuestionNumber;
			return sIds.Trim();
		}

		/// <summary>
		/// Gives the question on screen in the same form, such as "2-2".
		/// </summary>
		private static string Shown(FormQuest oQuest)
		{
			return oQuest.Question.Id.Section + "-" + oQuest.Question.Id.QuestionNumber;
		}

		/// <summary>
		/// Sets every search option before Search. The learner's options take these values, as
		/// checked below.
		/// </summary>
		private static void Search(FormMain oMain, string sWords, bool bQuestions, bool bAnswers, bool bDSA, bool bCase, bool bWhole)
		{
			FormQuestBank oBank = OpenBank(oMain);
			WorkFolder.Find<TextBox>(oBank, "txtSearch").Text = sWords;
			WorkFolder.Find<CheckBox>(oBank, "cbInQuestions").Checked = bQuestions;
			WorkFolder.Find<CheckBox>(oBank, "cbInAnswers").Checked = bAnswers;
			WorkFolder.Find<CheckBox>(oBank, "cbInDSATexts").Checked = bDSA;
			WorkFolder.Find<CheckBox>(oBank, "cbCase").Checked = bCase;
			WorkFolder.Find<CheckBox>(oBank, "cbWholeWord").Checked = bWhole;
			WorkFolder.Click(oBank, "btnSearch");
		}

		/// <summary>
		/// cbxSection picks the section by name, and nudQuestion picks the question number within
		/// it.
		/// </summary>
		private static void GoTo(FormMain oMain, string sSection, int iQuestion)
		{
			FormQuestBank oBank = OpenBank(oMain);
			WorkFolder.Find<ComboBox>(oBank, "cbxSection").SelectedItem = sSection;
			WorkFolder.Find<NumericUpDown>(oBank, "nudQuestion").Value = iQuestion;
			WorkFolder.Click(oBank, "btnGoTo");
		}

		[Fact]
		public void StudyChosenSectionInOrderAtRandomAndResume()
		{
			Run(delegate(WorkFolder wf, CLearner oLearner, FormMain oMain, FormQuest oQuest)
			{
				// Blank answers then move on at the first Next click.
				oLearner.Options.OmitCompletionCheck = true;
				FormQuestBank oBank = OpenBank(oMain);
				CheckedListBox clb = WorkFolder.Find<CheckedListBox>(oBank, "clbSections");
				// Index 0 is "All sections", which is checked at the start.
				Assert.Equal(new object[] { "All sections", "Alertness", "Road signs" }, new System.Collections.ArrayList(clb.Items).ToArray());
				Assert.True(clb.GetItemChecked(0));

				// Resume with no study gives one message, and the question screen stays hidden.
				WorkFolder.Click(oBank, "btnResume");
				Assert.Equal("There is no study to resume. Choose Study in order or Study at random.", Assert.Single(wf.Messages));
				Assert.False(oQuest.Visible);

				// A section clears "All sections" and is kept in the learner.
				clb.SetItemChecked(2, true);
				Assert.False(clb.GetItemChecked(0));
				// Sections keeps 2, the list index of Road signs.
				Assert.Equal(new int[] { 2 }, oLearner.Sections);
				// In order makes a progress that is both CurrentProgress and SequenceProgress:
				// sequenced, practice and not random.
				WorkFolder.Click(oBank, "btnInOrder");
				CTestProgress oProgress = oLearner.CurrentProgress;
				Assert.Same(oProgress, oLearner.SequenceProgress);
				Assert.True(oProgress.Sequence && oProgress.Practice && !oProgress.Random);
				// Unlicensed: practice questions only, so 02-005 is left out.
				Assert.Equal("2-1 2-2 2-3 2-4 2-6", Ids(oProgress));
				Assert.True(oQuest.Visible);
				Assert.Equal("2-1", Shown(oQuest));
				// Next moves on to 2-2.
				WorkFolder.Click(oQuest, "btnNext");
				Assert.Equal("2-2", Shown(oQuest));

				// Resume shows the question the learner left.
				OpenBank(oMain);
				WorkFolder.Click(oBank, "btnResume");
				Assert.True(oQuest.Visible);
				Assert.Same(oProgress, oLearner.CurrentProgress);
				Assert.Equal("2-2", Shown(oQuest));

				// "All sections" clears the single sections; at random gives the same questions.
				oBank = OpenBank(oMain);
				Assert.True(clb.GetItemChecked(2));
				clb.SetItemChecked(0, true);
				Assert.False(clb.GetItemChecked(2));
				// Sections is null when "All sections" is checked.
				Assert.Null(oLearner.Sections);
				WorkFolder.Click(oBank, "btnRandom");
				Assert.True(oLearner.SequenceProgress.Random && oLearner.SequenceProgress.Sequence);
				// The random order varies, so the ids are sorted before the compare: ten practice
				// questions from both sections.
				string[] arrIds = Ids(oLearner.CurrentProgress).Split(' ');
				Array.Sort(arrIds);
				Assert.Equal("1-1 1-2 1-3 1-4 1-6 2-1 2-2 2-3 2-4 2-6", string.Join(" ", arrIds));
				// The question screen's title names the study as random.
				Assert.Equal("AutoTest sample theory test - Question bank (random)", WorkFolder.Find<Label>(oQuest, "lblName").Text);

				// With a filter that no question meets (nothing is flagged), a step either way ends
				// with no question, on the question shown.
				oProgress = oLearner.CurrentProgress;
				oProgress.FlaggedSequence = true;
				// SearchAndSet first puts the progress on the question shown; after that, neither
				// step finds a flagged question.
				oProgress.SearchAndSet(oQuest.Question.Id);
				Assert.Null(oProgress.GetPreviousQuestion());
				Assert.Null(oProgress.GetNextQuestion());
				// The failed steps leave the current result where it was.
				Assert.Equal(oQuest.Question.Id.Text, oProgress.CurrentResult.Text);
			});
		}

		[Fact]
		public void SearchWithTheLearnersOptions()
		{
			Run(delegate(WorkFolder wf, CLearner oLearner, FormMain oMain, FormQuest oQuest)
			{
				// "TIRED" matches in a question text regardless of case, which gives only 1-1.
				Search(oMain, "TIRED", true, false, false, false, false);
				Assert.True(oQuest.Visible);
				// A search gives a practice progress and leaves SequenceProgress null.
				Assert.True(oLearner.CurrentProgress.Search && oLearner.CurrentProgress.Practice);
				Assert.Null(oLearner.SequenceProgress);
				Assert.Equal("1-1", Ids(oLearner.CurrentProgress));
				// The title is the search's title.
				Assert.Equal("Search results", WorkFolder.Find<Label>(oQuest, "lblName").Text);

				// "radio", case-sensitive and as a whole word, in answers only, gives 1-1 and 1-2.
				Search(oMain, "radio", false, true, false, true, true);
				Assert.Equal("1-1 1-2", Ids(oLearner.CurrentProgress));
				Assert.True(oLearner.Options.SearchInAnswers && oLearner.Options.CaseSensitiveMatch && oLearner.Options.WholeWordMatch);
				Assert.False(oLearner.Options.SearchInQuestions || oLearner.Options.SearchInDSATexts);
				// The reopened bank shows the stored options again.
				Assert.True(WorkFolder.Find<CheckBox>(OpenBank(oMain), "cbCase").Checked);

				// Whole words leave out "circles"; 02-005 is not a practice question.
				Search(oMain, "circle", false, false, true, false, true);
				// Whole words in DSA texts give 2-1 and 2-6.
				Assert.Equal("2-1 2-6", Ids(oLearner.CurrentProgress));
				// Without whole words, "circles" counts too, so 2-2, 2-3 and 2-4 join.
				Search(oMain, "circle", false, false, true, false, false);
				Assert.Equal("2-1 2-2 2-3 2-4 2-6", Ids(oLearner.CurrentProgress));

				// "Tired" with case and "phone" match nothing; each adds its message, in order.
				Search(oMain, "Tired", true, false, false, true, false);
				Search(oMain, "phone", true, false, false, false, false);
				Assert.Equal(new string[] { "No question matches \"Tired\".", "No question matches \"phone\"." }, wf.Messages.ToArray());
				// After the failed searches, the question screen is not shown.
				Assert.False(oQuest.Visible);
			});
		}

		[Fact]
		public void GoToAChosenQuestion()
		{
			Run(delegate(WorkFolder wf, CLearner oLearner, FormMain oMain, FormQuest oQuest)
			{
				FormQuestBank oBank = OpenBank(oMain);
				WorkFolder.Find<ComboBox>(oBank, "cbxSection").SelectedItem = "Road signs";
				// Road signs has 6 questions to choose from, 02-005 included, though it is not for
				// practice.
				Assert.Equal(6, WorkFolder.Find<NumericUpDown>(oBank, "nudQuestion").Maximum);

				// Going to 1-3 opens the sequence on it; "of 10" counts the practice questions of
				// both sections.
				GoTo(oMain, "Alertness", 3);
				Assert.True(oQuest.Visible);
				Assert.Equal("1-3", Shown(oQuest));
				Assert.True(oLearner.CurrentProgress.Sequence);
				Assert.Same(oLearner.CurrentProgress, oLearner.SequenceProgress);
				Assert.Equal("Question 3 of 10", WorkFolder.Find<Label>(oQuest, "lblQuestText").Text);
				// The first and the last question of the sequence.
				GoTo(oMain, "Alertness", 1);
				Assert.Equal("1-1", Shown(oQuest));
				GoTo(oMain, "Road signs", 6);
				Assert.Equal("2-6", Shown(oQuest));

				CTestProgress oProgress = oLearner.CurrentProgress;
				// 02-005 is refused with a message. The progress is kept, and the question screen
				// stays hidden.
				GoTo(oMain, "Road signs", 5);
				Assert.Equal("Question 02-005 is not among the questions you can study.", Assert.Single(wf.Messages));
				Assert.Same(oProgress, oLearner.CurrentProgress);
				Assert.False(oQuest.Visible);
			});
		}

		[Fact]
		public void PracticeButtonsAndResultOfPreviousQuestion()
		{
			Run(delegate(WorkFolder wf, CLearner oLearner, FormMain oMain, FormQuest oQuest)
			{
				// ScoreLastQuestion puts the last question's result in lblTimer after Next.
				oLearner.Options.ScoreLastQuestion = true;
				WorkFolder.Click(OpenBank(oMain), "btnInOrder");
				Button btnCheck = WorkFolder.Find<Button>(oQuest, "btnCheckAnswer");
				// The study is practice, so all three practice buttons show.
				Assert.True(WorkFolder.Find<Button>(oQuest, "btnDSAText").Visible && WorkFolder.Find<Button>(oQuest, "btnShowAnswer").Visible && btnCheck.Visible);

				// Mouse down on DSA text fills txtDSAText.
				WorkFolder.Invoke(oQuest, "btnDSAText_MouseDown", null, s_oMouse);
				Assert.StartsWith("Tiredness slows your reactions.", WorkFolder.Find<TextBox>(oQuest, "txtDSAText").Text);

				// 01-001: answer 2 is right.
				WorkFolder.Invoke(oQuest, "panelOp1_Click", null, EventArgs.Empty);
				WorkFolder.Invoke(oQuest, "btnCheckAnswer_MouseDown", null, s_oMouse);
				Assert.Equal("WRONG", btnCheck.Text);
				// While Show answer is held, the right option, 2, is DeepSkyBlue and option 1 is
				// not. On release, option 1, the one chosen, is DeepSkyBlue again.
				WorkFolder.Invoke(oQuest, "btnShowAnswer_MouseDown", null, s_oMouse);
				Assert.Equal(Color.DeepSkyBlue, WorkFolder.Find<Panel>(oQuest, "panelOp2").BackColor);
				Assert.Equal(SystemColors.ControlText, WorkFolder.Find<Panel>(oQuest, "panelOp1").BackColor);
				WorkFolder.Invoke(oQuest, "btnShowAnswer_MouseUp", null, s_oMouse);
				Assert.Equal(Color.DeepSkyBlue, WorkFolder.Find<Panel>(oQuest, "panelOp1").BackColor);
				WorkFolder.Click(oQuest, "btnNext");
				// Moving on from 01-001 after the wrong answer, the label reports it as incorrect.
				Assert.Equal("Last question incorrect", WorkFolder.Find<Label>(oQuest, "lblTimer").Text);

				// 01-002: answers 1 and 3.
				WorkFolder.Invoke(oQuest, "panelOp1_Click", null, EventArgs.Empty);
				WorkFolder.Invoke(oQuest, "panelOp3_Click", null, EventArgs.Empty);
				WorkFolder.Invoke(oQuest, "btnCheckAnswer_MouseDown", null, s_oMouse);
				Assert.Equal("RIGHT", btnCheck.Text);
				// Releasing Check answer puts its caption back.
				WorkFolder.Invoke(oQuest, "btnCheckAnswer_MouseUp", null, s_oMouse);
				Assert.Equal("Check answer", btnCheck.Text);
				WorkFolder.Click(oQuest, "btnNext");
				// 01-002 was answered with 1 and 3, so the label reports it as correct.
				Assert.Equal("Last question correct", WorkFolder.Find<Label>(oQuest, "lblTimer").Text);
			});
		}

		[Fact]
		public void PicturesFromTheGallery()
		{
			Run(delegate(WorkFolder wf, CLearner oLearner, FormMain oMain, FormQuest oQuest)
			{
				// 02-001: four picture answers, the second right.
				GoTo(oMain, "Road signs", 1);
				for (int i = 1; i <= 4; i++)
				{
					// Each picture frame shows, and each image is 150 by 150.
					Assert.True(WorkFolder.Find<Panel>(oQuest, "pnlPicBack" + i).Visible);
					Assert.Equal(new Size(150, 150), WorkFolder.Find<PictureBox>(oQuest, "picOp" + i).Image.Size);
				}
				// The text label lblOp1 is hidden for this picture question.
				Assert.False(WorkFolder.Find<Label>(oQuest, "lblOp1").Visible);
				// Clicking picture 2 colours its frame LightBlue and checks it, so Check answer
				// reads RIGHT.
				WorkFolder.Invoke(oQuest, "picOp2_Click", null, EventArgs.Empty);
				Assert.Equal(Color.LightBlue, WorkFolder.Find<Panel>(oQuest, "pnlPicBack2").BackColor);
				WorkFolder.Invoke(oQuest, "btnCheckAnswer_MouseDown", null, s_oMouse);
				Assert.Equal("RIGHT", WorkFolder.Find<Button>(oQuest, "btnCheckAnswer").Text);

				// 02-002: a question picture with text answers.
				GoTo(oMain, "Road signs", 2);
				// The question picture is 160 by 120, and the answer frames are hidden.
				Assert.Equal(new Size(160, 120), WorkFolder.Find<PictureBox>(oQuest, "picQuest").Image.Size);
				Assert.False(WorkFolder.Find<Panel>(oQuest, "pnlPicBack1").Visible);
				GoTo(oMain, "Road signs", 3);
				// 02-003 has no question picture, and no error message was shown.
				Assert.Null(WorkFolder.Find<PictureBox>(oQuest, "picQuest").Image);
				Assert.Empty(wf.Messages);

				// 02-003 made a three-picture question: after 02-001 its fourth frame is hidden.
				File.WriteAllText("Quest/q0203.xml", File.ReadAllText("Quest/q0201.xml").Replace("<pics_type>4", "<pics_type>3").Replace("<pic5>signd.bmp</pic5>\r\n", ""));
				// The admin logon compiles the bank from the XML files, so the edited question is
				// read.
				using (FormMain oAdmin = WorkFolder.StartMain(WorkFolder.NewLearner("admin", "B A C H")))
				{
					GoTo(oAdmin, "Road signs", 1);
					// 02-001 first shows all four frames, so the fourth must be hidden by 02-003.
					GoTo(oAdmin, "Road signs", 3);
					FormQuest oAdminQuest = WorkFolder.Field<FormQuest>(oAdmin, "m_formQuest");
					Assert.True(WorkFolder.Find<Panel>(oAdminQuest, "pnlPicBack3").Visible);
					Assert.False(WorkFolder.Find<Panel>(oAdminQuest, "pnlPicBack4").Visible);
				}
			});
		}

		[Fact]
		public void VoiceOverThroughTheStandInSoundDevice()
		{
			Run(delegate(WorkFolder wf, CLearner oLearner, FormMain oMain, FormQuest oQuest)
			{
				GoTo(oMain, "Alertness", 2);
				// Slices of the archive VoiceOver/aa00001.bin, as the loose files hold them.
				WorkFolder.Invoke(oQuest, "lblQuestion_Click", null, EventArgs.Empty);
				// played.wav must match the question's loose file byte for byte.
				Assert.Equal(File.ReadAllBytes("VoiceOver/xx0102-en.wav"), File.ReadAllBytes("played.wav"));
				WorkFolder.Invoke(oQuest, "lblOp3_Click", null, EventArgs.Empty);
				// Clicking option 3 plays its own clip, xx0102-c-en.wav.
				Assert.Equal(File.ReadAllBytes("VoiceOver/xx0102-c-en.wav"), File.ReadAllBytes("played.wav"));

				// The file is removed first, so its absence shows that nothing was played.
				File.Delete("played.wav");
				oLearner.Options.VoiceOver = false;
				WorkFolder.Invoke(oQuest, "lblQuestion_Click", null, EventArgs.Empty);
				Assert.False(File.Exists("played.wav"));

				// A remote table keeps Remote through its file and plays the loose file in the folder.
				oLearner.VoiceOver.Remote = true;
				// Serialize writes the table, and Deserialize("en") reads it back with Remote
				// still set.
				Assert.True(oLearner.VoiceOver.Serialize());
				CVoiceOver oRemote = CVoiceOver.Deserialize("en");
				Assert.True(oRemote.Remote);
				// The remote table plays xx0101-en.wav from the VoiceOver folder.
				oRemote.PlayAudio("xx0101-en.wav");
				Assert.Equal(File.ReadAllBytes("VoiceOver/xx0101-en.wav"), File.ReadAllBytes("played.wav"));

				// The admin plays the loose file by name.
				using (FormMain oAdmin = WorkFolder.StartMain(WorkFolder.NewLearner("admin", "B A C H")))
				{
					GoTo(oAdmin, "Road signs", 3);
					// Option 1 of 02-003 for the admin plays a clip, and played.wav matches
					// xx0203-a-en.wav.
					WorkFolder.Invoke(WorkFolder.Field<FormQuest>(oAdmin, "m_formQuest"), "lblOp1_Click", null, EventArgs.Empty);
					Assert.Equal(File.ReadAllBytes("VoiceOver/xx0203-a-en.wav"), File.ReadAllBytes("played.wav"));
				}

				// An archive without the release date removes the voice-over.
				File.SetLastWriteTime("VoiceOver/aa00001.bin", new DateTime(2007, 1, 1));
				using (FormMain oBob = WorkFolder.StartMain(WorkFolder.NewLearner("bob", "pw")))
				{
					// Bob's learner gets no VoiceOver, and the VoiceOver folder is deleted, with
					// no message.
					Assert.Null(WorkFolder.Field<CLearner>(oBob, "m_oLearner").VoiceOver);
					Assert.False(Directory.Exists("VoiceOver"));
				}
				Assert.Empty(wf.Messages);

				// A folder without its table: no voice-over, and the reason is shown.
				Directory.CreateDirectory("VoiceOver");
				// With an empty VoiceOver folder, Deserialize returns null and adds one message
				// starting "Error: ".
				Assert.Null(CVoiceOver.Deserialize("en"));
				Assert.StartsWith("Error: ", Assert.Single(wf.Messages));
			});
		}
	}
}
