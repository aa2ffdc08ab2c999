/*
 * Mock test, review, result and progress screens, driven from FormMain's toolbar as a learner
 * would, on the sample bank (6 questions a test, pass mark 4, 3 minutes).
 */
namespace AutoTest.Tests
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Threading;
	using System.Windows.Forms;
	using Xunit;

	public class MockTestTests
	{
		/// <summary>
		/// Reads one of FormMain's private form fields, such as m_formQuest, by name.
		/// </summary>
		private static T Form<T>(FormMain oMain, string sField)
		{
			return WorkFolder.Field<T>(oMain, sField);
		}

		private static string Text(Control oForm, string sName)
		{
			return WorkFolder.Find<Control>(oForm, sName).Text;
		}

		/// <summary>
		/// Gives the Text of each question id in the test's order, written as "01-005" and "02-005"
		/// are below.
		/// </summary>
		private static string[] Ids(CTestProgress oProgress)
		{
			return Enumerable.Range(0, oProgress.NoOfQuestions).Select(i => oProgress.GetQuestionResult(i).Text).ToArray();
		}

		/// <summary>
		/// Clicks Mock test on the toolbar, then New test on FormTests; the returned FormQuest
		/// opens on question 1.
		/// </summary>
		private static FormQuest NewTest(FormMain oMain)
		{
			WorkFolder.Click(oMain, "btnMockTest");
			WorkFolder.Click(Form<FormTests>(oMain, "m_formTests"), "btnNewTest");
			return Form<FormQuest>(oMain, "m_formQuest");
		}

		/// <summary>Answers the current test through FormQuest, the first iCorrect questions right
		/// and the rest left blank (each held back once), then ends it on the review screen.</summary>
		private static void AnswerAndEnd(FormMain oMain, CLearner oLearner, int iCorrect)
		{
			FormQuest oQuest = Form<FormQuest>(oMain, "m_formQuest");
			for (int i = 0; i < 6; i++)
			{
				// The current result is read before each click, since the click moves the test to
				// the next question.
				CQuestionResult oResult = oLearner.CurrentProgress.CurrentResult;
				if (i < iCorrect)
					foreach (int iOption in CLearner.QB.GetQuestion(oResult).CorrectAnswers)
						oResult.CheckedArray[iOption - 1] = true;
				// Questions 1 to 5 leave by Next, and question 6, the last, leaves by Review.
				string sButton = i < 5 ? "btnNext" : "btnReview";
				WorkFolder.Click(oQuest, sButton);
				// A blank answer takes a second click. With iCorrect 4, questions 5 and 6 are
				// clicked twice, eight clicks in all.
				if (i >= iCorrect)
					WorkFolder.Click(oQuest, sButton);
			}
			// Ending the test opens the pass screen or the fail screen, judged against the pass
			// mark of 4.
			WorkFolder.Click(Form<FormReview>(oMain, "m_formReview"), "btnEndTest");
		}

		[Fact]
		public void MockTestStartsTimedPracticeAndSectionTestsAndResumesWhereLeft()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				CLearner oLearner = WorkFolder.NewLearner("ann", "pw");
				using (FormMain oMain = WorkFolder.StartMain(oLearner))
				{
					WorkFolder.Click(oMain, "btnMockTest");
					FormTests oTests = Form<FormTests>(oMain, "m_formTests");
					// Resume before any test gives a message instead of a test.
					WorkFolder.Click(oTests, "btnResume");
					Assert.Contains("There is no test to resume.", wf.Messages);

					FormQuest oQuest = NewTest(oMain);
					CTestProgress oProgress = oLearner.CurrentProgress;
					Assert.True(oQuest.Visible);
					// A mock test becomes both CurrentProgress and TestProgress.
					Assert.Same(oProgress, oLearner.TestProgress);
					Assert.False(oProgress.Practice);
					Assert.Equal("Question 1 of 6", Text(oQuest, "lblQuestText"));
					// The upper bound is 3 * 60 * 2 = 360 for the bank's 3 minutes; 350 leaves
					// room for ticks that pass before the check.
					Assert.InRange(oQuest.TestTimerCounter, 350, 3 * 60 * 2);
					// Unlicensed: practice questions only.
					Assert.All(Ids(oProgress), s => Assert.DoesNotContain(s, new[] { "01-005", "02-005" }));

					// Omit completion check: blank answers move on at once, up to the last question.
					oLearner.Options.OmitCompletionCheck = true;
					// With the check omitted, five Next clicks on blank answers reach question 6.
					for (int i = 0; i < 5; i++)
						WorkFolder.Click(oQuest, "btnNext");
					Assert.Equal("Question 6 of 6", Text(oQuest, "lblQuestText"));
					// Leaving for Progress, then coming back by Mock test and Resume, keeps the
					// same progress object on question 6.
					WorkFolder.Click(oMain, "btnProgress");
					WorkFolder.Click(oMain, "btnMockTest");
					WorkFolder.Click(oTests, "btnResume");
					Assert.True(oQuest.Visible);
					Assert.Same(oProgress, oLearner.CurrentProgress);
					Assert.Equal("Question 6 of 6", Text(oQuest, "lblQuestText"));
					// Left in a flagged review after unflagging the question on screen: the test
					// opens again on its first question.
					WorkFolder.Click(oQuest, "btnFlag");
					WorkFolder.Click(oQuest, "btnReview");
					WorkFolder.Click(Form<FormReview>(oMain, "m_formReview"), "btnReviewFlagged");
					Assert.Equal("Question 6 of 6", Text(oQuest, "lblQuestText"));
					WorkFolder.Click(oQuest, "btnFlag");
					WorkFolder.Click(oMain, "btnProgress");
					WorkFolder.Click(oMain, "btnMockTest");
					WorkFolder.Click(oTests, "btnResume");
					Assert.Equal("Question 1 of 6", Text(oQuest, "lblQuestText"));

					WorkFolder.Click(oMain, "btnMockTest");
					// A practice test shows Show answer and runs no timer, so the counter stays at
					// 0.
					WorkFolder.Find<CheckBox>(oTests, "cbPractice").Checked = true;
					WorkFolder.Click(oTests, "btnNewTest");
					Assert.True(oLearner.CurrentProgress.Practice);
					Assert.True(WorkFolder.Find<Button>(oQuest, "btnShowAnswer").Visible);
					Assert.Equal(0, oQuest.TestTimerCounter);

					// A test on one section: unlicensed, it still holds practice questions only.
					WorkFolder.Click(oMain, "btnMockTest");
					// Checking cbSection with Road signs gives a test on that section; it still
					// holds 6 questions.
					WorkFolder.Find<CheckBox>(oTests, "cbSection").Checked = true;
					WorkFolder.Find<ComboBox>(oTests, "cbxSection").SelectedItem = "Road signs";
					WorkFolder.Click(oTests, "btnNewTest");
					Assert.Equal(6, oLearner.CurrentProgress.NoOfQuestions);
					Assert.All(Ids(oLearner.CurrentProgress), s => Assert.DoesNotContain(s, new[] { "01-005", "02-005" }));
				}
			}
		}

		[Fact]
		public void ReviewShowsCountsAndOffersOnlyReviewsWithQuestions()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				CLearner oLearner = WorkFolder.NewLearner("bob", "pw");
				using (FormMain oMain = WorkFolder.StartMain(oLearner))
				{
					FormQuest oQuest = NewTest(oMain);
					FormReview oReview = Form<FormReview>(oMain, "m_formReview");
					// Question 1 is flagged and left blank.
					WorkFolder.Click(oQuest, "btnFlag");
					// Blank answer: held back once, then through to the review.
					WorkFolder.Click(oQuest, "btnReview");
					Assert.False(oReview.Visible);
					WorkFolder.Click(oQuest, "btnReview");
					Assert.True(oReview.Visible);
					// Nothing is answered yet, so all 6 are incomplete, and the one flag shows.
					Assert.Equal(new[] { "Questions: 6", "Complete: 0", "Incomplete: 6", "Flagged: 1" },
						new[] { "lblQuestions", "lblComplete", "lblIncomplete", "lblFlagged" }.Select(s => Text(oReview, s)));

					// Review flagged opens on question 1, the only flagged one; it is then
					// unflagged and answered.
					WorkFolder.Click(oReview, "btnReviewFlagged");
					Assert.Equal("Question 1 of 6", Text(oQuest, "lblQuestText"));
					WorkFolder.Click(oQuest, "btnFlag");
					CQuestionResult oResult = oLearner.CurrentProgress.CurrentResult;
					foreach (int iOption in CLearner.QB.GetQuestion(oResult).CorrectAnswers)
						oResult.CheckedArray[iOption - 1] = true;
					// Past the last flagged question: back to the review, now with nothing flagged.
					WorkFolder.Click(oQuest, "btnNext");
					Assert.True(oReview.Visible);
					Assert.Equal("Complete: 1", Text(oReview, "lblComplete"));
					// With no flag left, Review flagged is disabled; the five blank questions keep
					// Review incomplete enabled.
					Assert.False(WorkFolder.Find<Button>(oReview, "btnReviewFlagged").Enabled);
					Assert.True(WorkFolder.Find<Button>(oReview, "btnReviewIncomplete").Enabled);
					// Resumed from there, the test opens again on its first question.
					WorkFolder.Click(oMain, "btnMockTest");
					WorkFolder.Click(Form<FormTests>(oMain, "m_formTests"), "btnResume");
					Assert.True(oQuest.Visible);
					Assert.Equal("Question 1 of 6", Text(oQuest, "lblQuestText"));
					// Question 1 is answered, so one Review click reaches the review screen.
					WorkFolder.Click(oQuest, "btnReview");

					// Review incomplete starts on question 2, the first blank one.
					WorkFolder.Click(oReview, "btnReviewIncomplete");
					Assert.Equal("Question 2 of 6", Text(oQuest, "lblQuestText"));
					// Question 2 is blank, so Review is clicked twice.
					WorkFolder.Click(oQuest, "btnReview");
					WorkFolder.Click(oQuest, "btnReview");
					// Review all starts again from question 1.
					WorkFolder.Click(oReview, "btnReviewAll");
					Assert.Equal("Question 1 of 6", Text(oQuest, "lblQuestText"));
					WorkFolder.Click(oQuest, "btnReview");
					// One right answer out of 6 is below the pass mark of 4, so the fail screen
					// shows with a score of 1.
					WorkFolder.Click(oReview, "btnEndTest");
					Assert.True(Form<FormFailTest>(oMain, "m_formFailTest").Visible);
					Assert.Equal(1, oLearner.LastProgress.Score);
				}
			}
		}

		[Fact]
		public void ResultScreensPassAtThePassMarkAndRepeatOrReviewTheirOwnTest()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				CLearner oLearner = WorkFolder.NewLearner("cat", "pw");
				using (FormMain oMain = WorkFolder.StartMain(oLearner))
				{
					NewTest(oMain);
					// Exactly 4 right meets the pass mark, so the pass screen shows.
					AnswerAndEnd(oMain, oLearner, 4);
					FormEndTest oPass = Form<FormEndTest>(oMain, "m_formEndTest");
					Assert.True(oPass.Visible);
					Assert.Equal("You scored 4 out of 6.", Text(oPass, "lblScore"));
					Assert.Equal("The pass mark is 4.", Text(oPass, "lblPassMark"));
					Assert.False(WorkFolder.Find<Label>(oPass, "lblTimedOut").Visible);
					// Each right answer adds one to its question's weighting.
					Assert.Equal(4, oLearner.Weightings.Sum());

					// Repeat starts a test on History[0]'s questions in the same order and marks
					// it Repeated.
					WorkFolder.Click(oPass, "btnRepeat");
					Assert.True(oLearner.CurrentProgress.Repeated);
					Assert.Equal(Ids(oLearner.History[0]), Ids(oLearner.CurrentProgress));
					// A copy that no screen listens to steps all the same.
					Assert.NotNull(oLearner.History[0].GetTestCopy().GetNextQuestion());
					// 3 right is below the pass mark. Weightings now sums 4 + 3 = 7, so it adds up
					// over both tests.
					AnswerAndEnd(oMain, oLearner, 3);
					FormFailTest oFail = Form<FormFailTest>(oMain, "m_formFailTest");
					Assert.True(oFail.Visible);
					Assert.False(oPass.Visible);
					Assert.Equal("You scored 3 out of 6.", Text(oFail, "lblScore"));
					Assert.Equal(7, oLearner.Weightings.Sum());

					// The errors of the test just ended (3), not of the first one (2).
					WorkFolder.Click(oFail, "btnReviewErrors");
					Assert.True(oLearner.CurrentProgress.Review);
					// Review errors gives a review progress with one question for each wrong
					// answer: 6 - 3 = 3.
					Assert.Equal(3, oLearner.CurrentProgress.NoOfQuestions);
					Assert.True(Form<FormQuest>(oMain, "m_formQuest").Visible);
				}
			}
		}

		[Fact]
		public void HistoryListsTestsAndRepeatsReviewsAndDeletesTheChosenOnes()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				CLearner oLearner = WorkFolder.NewLearner("dan", "pw");
				using (FormMain oMain = WorkFolder.StartMain(oLearner))
				{
					NewTest(oMain);
					// History will hold three tests: this pass with 6 right, a repeat with 1
					// right, and a timed-out test.
					AnswerAndEnd(oMain, oLearner, 6);
					WorkFolder.Click(Form<FormEndTest>(oMain, "m_formEndTest"), "btnRepeat");
					AnswerAndEnd(oMain, oLearner, 1);
					// A test left to run out of time ends on the fail screen, the question on screen
					// scored.
					FormQuest oQuest = NewTest(oMain);
					CQuestionResult oOnScreen = oLearner.CurrentProgress.CurrentResult;
					foreach (int iOption in CLearner.QB.GetQuestion(oOnScreen).CorrectAnswers)
						oOnScreen.CheckedArray[iOption - 1] = true;
					// Two ticks are left. The loop below pumps window messages every 50 ms, 100
					// times at most (5 seconds), until the fail screen shows.
					oQuest.TestTimerCounter = 2;
					FormFailTest oFail = Form<FormFailTest>(oMain, "m_formFailTest");
					for (int i = 0; i < 100 && !oFail.Visible; i++)
					{
						Thread.Sleep(50);
						Application.DoEvents();
					}
					Assert.True(oFail.Visible);
					Assert.True(WorkFolder.Find<Label>(oFail, "lblTimedOut").Visible);

					WorkFolder.Click(oMain, "btnProgress");
					FormHistory oHistory = Form<FormHistory>(oMain, "m_formHistory");
					ListView lv = WorkFolder.Find<ListView>(oHistory, "lvHistory");
					// Skip(1) drops each row's first column. The rest read score, result, repeated
					// and timed out; the timed-out test scores 1 for the question that was on
					// screen.
					Assert.Equal(new[] { "6 out of 6 Pass No No", "1 out of 6 Fail Yes No", "1 out of 6 Fail No Yes" },
						lv.Items.Cast<ListViewItem>().Select(o => string.Join(" ", o.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text))));
					// With no row selected, Repeat is disabled.
					Assert.False(WorkFolder.Find<Button>(oHistory, "btnRepeat").Enabled);

					// Row 1 is the repeated test, and repeating it again gives its questions in
					// the same order.
					lv.Items[1].Selected = true;
					WorkFolder.Click(oHistory, "btnRepeat");
					Assert.True(oLearner.CurrentProgress.Repeated);
					Assert.Equal(Ids(oLearner.History[1]), Ids(oLearner.CurrentProgress));
					WorkFolder.Click(oMain, "btnProgress");
					lv.Items[1].Selected = true;
					// Its errors come to 6 - 1 = 5 questions.
					WorkFolder.Click(oHistory, "btnReviewErrors");
					Assert.True(oLearner.CurrentProgress.Review);
					Assert.Equal(5, oLearner.CurrentProgress.NoOfQuestions);

					CTestProgress oKept = oLearner.History[1];
					WorkFolder.Click(oMain, "btnProgress");
					// Rows 2 and 0 are both selected. Delete removes them and keeps only the
					// middle test, in History and in the list.
					lv.Items[2].Selected = true;
					lv.Items[0].Selected = true;
					WorkFolder.Click(oHistory, "btnDelete");
					Assert.Equal(new[] { oKept }, oLearner.History);
					Assert.Single(lv.Items.Cast<ListViewItem>());
				}
			}
		}

		[Fact]
		public void OptionsTakeEffectOnTheTest()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				CLearner oLearner = WorkFolder.NewLearner("eve", "pw");
				// The options are set before StartMain, so the forms open with them.
				oLearner.Options.ToolTips = false;
				oLearner.Options.NorthernIreland = true;
				using (FormMain oMain = WorkFolder.StartMain(oLearner))
				{
					// With ToolTips off, the toolbar button has no tooltip text.
					Assert.Equal("", WorkFolder.Field<ToolTip>(oMain, "toolTip1").GetToolTip(WorkFolder.Find<Button>(oMain, "btnMockTest")));
					FormQuest oQuest = null;
					// Over ten new tests with NorthernIreland on, 01-004 is never chosen.
					for (int i = 0; i < 10; i++)
					{
						oQuest = NewTest(oMain);
						Assert.DoesNotContain("01-004", Ids(oLearner.CurrentProgress));
					}
					Assert.False(WorkFolder.Field<ToolTip>(oQuest, "toolTip1").Active);

					// With DoubleClickToNext off, a double click on option 1 leaves question 1 on
					// screen.
					WorkFolder.Invoke(oQuest, "panelOp1_DoubleClick", oQuest, EventArgs.Empty);
					Assert.Equal("Question 1 of 6", Text(oQuest, "lblQuestText"));
					// The first question may want two answers, which would hold it back once.
					oLearner.Options.OmitCompletionCheck = true;
					oLearner.Options.DoubleClickToNext = true;
					// With it on, the double click checks option 1 and moves to question 2.
					WorkFolder.Invoke(oQuest, "panelOp1_DoubleClick", oQuest, EventArgs.Empty);
					Assert.Equal("Question 2 of 6", Text(oQuest, "lblQuestText"));
					Assert.True(oLearner.CurrentProgress.GetQuestionResult(0).CheckedArray[0]);

					// Two more questions that are not for practice leave this learner 7 for the
					// bank's sample of 8: the test is made from those there are.
					foreach (string sFile in new[] { "Quest/q0106.xml", "Quest/q0206.xml" })
						File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("<practice>1", "<practice>0"));
					// A bank built anew from the edited XML, apart from the one FormMain uses.
					CQuestionBank oBank = new CQuestionBank();
					oBank.FileName = "QuestionBank.xml";
					Assert.True(oBank.CreateFromXML());
					CTest oTest = new CTest();
					// GenerateTest runs on a background thread joined for 10 seconds, so a hang
					// fails the test instead of blocking it.
					Thread oThread = new Thread(() => oBank.GenerateTest(oTest, oLearner));
					oThread.IsBackground = true;
					oThread.Start();
					Assert.True(oThread.Join(10000));
					// The test still has 6 questions, none of them among the five not for practice
					// or kept out by NorthernIreland.
					Assert.Equal(6, oTest.QuestionIds.Length);
					Assert.All(oTest.QuestionIds, o => Assert.DoesNotContain(o.Text, new[] { "01-004", "01-005", "01-006", "02-005", "02-006" }));
				}
			}
		}

		[Fact]
		public void ExitOffersTheWrongAnswersAndWritesTheLearnersFile()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				CLearner oLearner = WorkFolder.NewLearner("fay", "pw");
				FormMain oMain = WorkFolder.StartMain(oLearner);
				NewTest(oMain);
				// No answer is right, so all six are wrong.
				AnswerAndEnd(oMain, oLearner, 0);
				// The last question, left through Review, counts too. The message box is closed
				// unanswered, which is taken as No.
				oMain.Close();
				// The count is 6: the five questions left by Next and the last one, left by
				// Review.
				Assert.Contains("You answered 6 questions wrongly during this session. Would you like to go over them again?", wf.Messages);
				// The learner's file holds the one finished test.
				using (FileStream fs = File.OpenRead("fay.lnr"))
					Assert.Single(((CLearner)new BinaryFormatter().Deserialize(fs)).History);

				// A save that fails (a listener no formatter can write) leaves that file whole.
				oMain = WorkFolder.StartMain(oLearner);
				oLearner.History[0].m_dgQuestionEvent += delegate { oMain.Text = ""; };
				oMain.Close();
				// The last message reports the failed save.
				Assert.StartsWith("Could not save user data.", wf.Messages[wf.Messages.Count - 1]);
				// The file still holds one test, as written by the first close.
				using (FileStream fs = File.OpenRead("fay.lnr"))
					Assert.Single(((CLearner)new BinaryFormatter().Deserialize(fs)).History);
			}
		}
	}
}
