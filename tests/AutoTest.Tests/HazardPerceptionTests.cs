/*
 * Hazard perception: the toolbar button, the clips in data/Video played through
 * formDSAClips and the player stand-in, the flag strip, the admin clip setup dialog and the
 * help pages, and the decision table rules the clip tables rest on.
 */
namespace AutoTest.Tests
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using AxWMPLib;
	using WMPLib;
	using Xunit;
	using Action = AutoTest.Action;

	public class HazardPerceptionTests
	{
		[Fact]
		public void HazardButton_WithoutReleasedClips_DeletesVideoAndShowsPrompt()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				File.SetLastWriteTime("Video/HPT Intro.bin", new DateTime(2007, 1, 1));
				FormMain oMain = WorkFolder.StartMain(WorkFolder.NewLearner("hp1", "pw"));
				string sPrompt = null;
				OnDialog<FormHPprompt>(delegate(FormHPprompt f)
				{
					sPrompt = WorkFolder.Find<Label>(f, "lblPrompt").Text;
					WorkFolder.Find<Button>(f, "btnOK").PerformClick();
				});
				WorkFolder.Click(oMain, "btnHazardPerception");
				Assert.False(Directory.Exists("Video"));
				Assert.Contains("not installed", sPrompt);
				Assert.Null(WorkFolder.Field<formDSAClips>(oMain, "m_formDSAClips"));
				oMain.Close();
			}
		}

		[Fact]
		public void Clip1_ScoresByWindowPart_PenalisesRhythm_AndPausesAndStops()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				formDSAClips oClips = OpenClips("hp2");
				AxWindowsMediaPlayer oPlayer = Player(oClips);

				// Clip 1's window opens at 8 s in 1 s parts: a click before it and one in the
				// first part score 5, one in the second part 4.
				Assert.Equal("You have scored 5 on this clip", PlayClip1(oClips, oPlayer, 8.2));
				Assert.Equal("You have scored 4 on this clip", PlayClip1(oClips, oPlayer, 9.3));

				WorkFolder.Click(oClips, "btnClip1");
				for (int i = 1; i <= 5; i++)
				{
					oPlayer.Ctlcontrols.currentPosition = i;
					WorkFolder.Invoke(oPlayer, "OnClick", EventArgs.Empty);
				}
				CheckBox cbPause = WorkFolder.Find<CheckBox>(oClips, "cbPause");
				cbPause.Checked = true;
				Assert.Equal(WMPPlayState.wmppsPaused, oPlayer.playState);
				Assert.Equal("Continue", cbPause.Text);
				cbPause.Checked = false;
				Assert.Equal(WMPPlayState.wmppsPlaying, oPlayer.playState);
				// A row that goes on with a timeout resumes the paused clip, as one with a trigger does.
				cbPause.Checked = true;
				CHPClip oClip = WorkFolder.Field<CHPClip>(oClips, "m_CurrentClip");
				CDecisionTable dtClip = oClip.DecisionTable;
				oClip.DecisionTable = new CDecisionTable();
				oClip.DecisionTable.AddRow("a0", new CDTRow("a0", Event.None, 0, "a0", "", "", Action.ContAndTime, 50, false));
				oClip.DecisionTable.Initialise();
				oClip.PassEvent(Event.ContinueClip, 0);
				Assert.Equal(WMPPlayState.wmppsPlaying, oPlayer.playState);
				Assert.Equal("Pause", cbPause.Text);
				oClip.DecisionTable = dtClip;
				WorkFolder.Click(oClips, "btnStop");
				Assert.Equal(WMPPlayState.wmppsStopped, oPlayer.playState);
				Assert.StartsWith("You have been penalised", WorkFolder.Find<Label>(oClips, "lblTimer").Text);
				oClips.MdiParent.Close();
			}
		}

		[Fact]
		public void Replays_ShowFlagsAsPlaybackPassesThem_AndTheHitZone()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				formDSAClips oClips = OpenClips("hp3");
				AxWindowsMediaPlayer oPlayer = Player(oClips);
				Label lblFlags = WorkFolder.Find<Label>(oClips, "lblFlags");
				PlayClip1(oClips, oPlayer, 9.3);

				// The strip's images are solid placeholders: 0 grey, 4 green.
				WorkFolder.Click(oClips, "btnShowHits");
				Assert.Equal(WMPPlayState.wmppsPlaying, oPlayer.playState);
				Assert.Equal(Color.GhostWhite.ToArgb(), FlagColour(lblFlags, 0).ToArgb());
				oPlayer.Ctlcontrols.currentPosition = 9.5;
				WaitFor(delegate { return FlagColour(lblFlags, 1).ToArgb() != Color.GhostWhite.ToArgb(); });
				Assert.Equal(Color.FromArgb(160, 160, 160), FlagColour(lblFlags, 0));
				Assert.Equal(Color.FromArgb(50, 160, 30), FlagColour(lblFlags, 1));

				WorkFolder.Click(oClips, "btnStop");
				WorkFolder.Click(oClips, "btnCommentary");
				Assert.InRange(oPlayer.Ctlcontrols.currentPosition, 5.0, 6.0);
				Assert.Equal(Color.GhostWhite.ToArgb(), FlagColour(lblFlags, 0).ToArgb());
				Label lblTimerDisplay = WorkFolder.Find<Label>(oClips, "lblTimerDisplay");
				oPlayer.Ctlcontrols.currentPosition = 8.0;
				WaitFor(delegate { return lblTimerDisplay.Visible; });
				WorkFolder.Click(oClips, "btnStop");
				Assert.False(lblTimerDisplay.Visible);

				WorkFolder.Click(oClips, "btnClip2");
				Assert.Equal("Clip 2", WorkFolder.Field<CHPClip>(oClips, "m_CurrentClip").VideoFileName);
				Assert.Equal("Video/Clip 2.wmv", oPlayer.URL);
				Assert.Equal(WMPPlayState.wmppsPlaying, oPlayer.playState);
				oClips.MdiParent.Close();
			}
		}

		[Fact]
		public void IntroductionPractice_ReplaysThePartWithFreshClicks()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				formDSAClips oClips = OpenClips("hp4");
				AxWindowsMediaPlayer oPlayer = Player(oClips);
				WorkFolder.Click(oClips, "btnIntroduction");
				WorkFolder.Invoke(oPlayer, "OnClick", EventArgs.Empty);
				WorkFolder.Click(oClips, "btnPractise");
				Assert.InRange(oPlayer.Ctlcontrols.currentPosition, 20.0, 21.0);
				Assert.Equal(Color.GhostWhite.ToArgb(), FlagColour(WorkFolder.Find<Label>(oClips, "lblFlags"), 0).ToArgb());
				WorkFolder.Invoke(oPlayer, "OnClick", EventArgs.Empty);
				oPlayer.Ctlcontrols.currentPosition = 25.2;
				Assert.Equal("You have scored 5 on this clip", ClickAndEnd(oClips, "c50", 39.9));
				// Practised again, one click in the fourth part scores 2: the earlier run's 5 is
				// not counted.
				WorkFolder.Click(oClips, "btnPractise");
				oPlayer.Ctlcontrols.currentPosition = 28.2;
				Assert.Equal("You have scored 2 on this clip", ClickAndEnd(oClips, "c20", 39.9));
				oClips.MdiParent.Close();
			}
		}

		[Fact]
		public void VideoSetup_RebuildsAClipFromItsCsv_AndRefusesABrokenOne()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				File.Delete("Video/Clip 3.bin");
				File.WriteAllText("Video/Broken.csv", "Label,Event,EventValue,NextTrue,NextFalse,PopLabel,Action,ActionValue,EndStop\r\na0,StartClip,x,cont,a0,,StartClip,0,True\r\n");
				FormMain oMain = WorkFolder.StartMain(WorkFolder.NewLearner("admin", "B A C H"));
				WorkFolder.Click(oMain, "btnInformation");
				int iRows = 0;
				OnDialog<FormVideoSetup>(delegate(FormVideoSetup f)
				{
					ListBox lbClips = WorkFolder.Find<ListBox>(f, "lbClips");
					lbClips.SelectedItem = "Clip 3";
					WorkFolder.Click(f, "btnBuild");
					iRows = WorkFolder.Find<ListView>(f, "lvTable").Items.Count;
					lbClips.SelectedItem = "Broken";
					WorkFolder.Click(f, "btnBuild");
					f.Close();
				});
				WorkFolder.Click(WorkFolder.Field<Form1>(oMain, "m_formAdmin"), "btnVideo");
				Assert.Equal(31, iRows);
				Assert.Equal(31, CHPClip.Deserialize("Clip 3").DecisionTable.GetDTLength());
				Assert.False(File.Exists("Video/Broken.bin"));
				Assert.Contains(wf.Messages, delegate(string s) { return s.StartsWith("The decision table Broken cannot be read"); });
				oMain.Close();
			}
		}

		[Fact]
		public void HelpPages_AreOpenedFromHtmlFolder()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				// Process.Start of a document fails here: "access denied" (5) means the page was
				// found, where a wrong path gives "file not found" (2).
				formDSAClips oClips = OpenClips("hp6");
				Assert.Equal(5, Assert.Throws<Win32Exception>(delegate { WorkFolder.Click(oClips, "btnReadMe"); }).NativeErrorCode);
				Assert.Equal(5, Assert.Throws<Win32Exception>(delegate { WorkFolder.Click(oClips.MdiParent, "btnInformation"); }).NativeErrorCode);
				oClips.MdiParent.Close();
			}
		}

		[Fact]
		public void ClipTable_Rules_Match_FallThrough_EndStop_Cont_Pull()
		{
			using (WorkFolder wf = new WorkFolder())
			{
				CDecisionTable dt = CHPClip.Deserialize("Clip 1").DecisionTable;
				dt.Initialise();
				// cont: the start row's match carries on to the next row with the same event.
				Assert.Equal(Action.StartClip, dt.GetAction(Event.StartClip, 0));
				Assert.True(dt.ContinueAction);
				Assert.Equal(Action.SetTrigger, dt.GetAction(Event.StartClip, 0));
				Assert.Equal(80, dt.ActionValue);
				Assert.False(dt.ContinueAction);
				// NextFalse leads from the trigger row to the click row of the same part.
				Assert.Equal(Action.LogClick, dt.GetAction(Event.UserClick, 0));
				Assert.Equal(0, dt.ActionValue);
				Assert.Equal("b0", dt.CurrentRow);
				// Unmatched events push the part, fall through the shared rows in label order to
				// the end stop, and pull back to the part.
				Assert.Equal(Action.NoMatch, dt.GetAction(Event.ClockTick, 0));
				Assert.Equal("b0", dt.CurrentRow);
				Assert.Equal(Action.NoMatch, dt.GetAction(Event.StateChange, 3));
				Assert.Equal(Action.ContinueClip, dt.GetAction(Event.ContinueClip, 0));
				Assert.Equal("b0", dt.CurrentRow);
				Assert.Equal(Action.SetTrigger, dt.GetAction(Event.Trigger, 0));
				Assert.Equal(Action.LogClick, dt.GetAction(Event.UserClick, 0));
				Assert.Equal(5, dt.ActionValue);
				// The clip's end shows the score; after it only the replays match.
				Assert.Equal(Action.ShowScore, dt.GetAction(Event.StateChange, 8));
				Assert.Equal(Action.NoMatch, dt.GetAction(Event.UserClick, 0));
				Assert.Equal("e0", dt.CurrentRow);
				Assert.Equal(Action.StartReview, dt.GetAction(Event.ShowHits, 0));
				Assert.Equal(Action.StopClip, dt.GetAction(Event.Stop, 0));
				Assert.Equal("e0", dt.CurrentRow);
				Assert.Empty(wf.Messages);

				// A failing row with no NextFalse pushes its own label and falls through; the last
				// row failing so ends the walk; a label with no row is reported at each call.
				dt = new CDecisionTable();
				dt.AddRow("a0", new CDTRow("a0", Event.UserClick, 0, "pull", "", "a0", Action.LogClick, 1, false));
				dt.AddRow("a1", new CDTRow("a1", Event.Pause, 0, "pull", "", "", Action.PauseClip, 0, false));
				dt.Initialise();
				Assert.Equal(Action.NoAction, dt.GetAction(Event.Stop, 0));
				Assert.Equal("a1", dt.CurrentRow);
				Assert.Equal(Action.PauseClip, dt.GetAction(Event.Pause, 0));
				Assert.Equal("a0", dt.CurrentRow);
				dt.Initialise();
				Assert.Equal(Action.LogClick, dt.GetAction(Event.UserClick, 0));
				Assert.Equal(Action.NoAction, dt.GetAction(Event.UserClick, 0));
				Assert.Equal(new string[] { "Pop/pull stack empty at a0", "Label pullat a0not found", "Label pullnot found" }, wf.Messages.ToArray());
			}
		}

		/// <summary>Logs a new learner on and opens the hazard perception form from the toolbar.</summary>
		private static formDSAClips OpenClips(string sLearner)
		{
			FormMain oMain = WorkFolder.StartMain(WorkFolder.NewLearner(sLearner, "pw"));
			WorkFolder.Click(oMain, "btnHazardPerception");
			return WorkFolder.Field<formDSAClips>(oMain, "m_formDSAClips");
		}

		private static AxWindowsMediaPlayer Player(formDSAClips oClips)
		{
			return WorkFolder.Find<AxWindowsMediaPlayer>(oClips, "axWindowsMediaPlayer2");
		}

		/// <summary>
		/// Waits for the clip's table to reach the given part, clicks the player, moves to the
		/// given position near the end and returns the score shown at the end.
		/// </summary>
		private static string ClickAndEnd(formDSAClips oClips, string sPart, double dNearEnd)
		{
			WaitFor(delegate { return WorkFolder.Field<CHPClip>(oClips, "m_CurrentClip").DecisionTable.CurrentRow == sPart; });
			WorkFolder.Invoke(Player(oClips), "OnClick", EventArgs.Empty);
			Player(oClips).Ctlcontrols.currentPosition = dNearEnd;
			WaitFor(delegate { return Player(oClips).playState == WMPPlayState.wmppsMediaEnded; });
			return WorkFolder.Find<Label>(oClips, "lblTimer").Text;
		}

		/// <summary>
		/// Plays Clip 1 with a click at 1 s and one at the given position, runs it to its end and
		/// returns the score shown.
		/// </summary>
		private static string PlayClip1(formDSAClips oClips, AxWindowsMediaPlayer oPlayer, double dClick)
		{
			WorkFolder.Click(oClips, "btnClip1");
			oPlayer.Ctlcontrols.currentPosition = 1;
			WorkFolder.Invoke(oPlayer, "OnClick", EventArgs.Empty);
			oPlayer.Ctlcontrols.currentPosition = dClick;
			return ClickAndEnd(oClips, dClick < 9 ? "c50" : "c40", 24.9);
		}

		/// <summary>The colour drawn in the middle of the given flag of the strip.</summary>
		private static Color FlagColour(Label lblFlags, int iFlag)
		{
			using (Bitmap bmp = new Bitmap(lblFlags.Width, lblFlags.Height))
			{
				lblFlags.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
				return bmp.GetPixel(iFlag * 16 + 8, 12);
			}
		}

		/// <summary>Runs the message loop until the condition holds, for at most 5 s.</summary>
		private static void WaitFor(Func<bool> fnDone)
		{
			DateTime dtEnd = DateTime.Now.AddSeconds(5);
			while (!fnDone())
			{
				Assert.True(DateTime.Now < dtEnd, "timed out");
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		/// <summary>Acts on the next modal dialog of the given type once it is open.</summary>
		private static void OnDialog<T>(Action<T> fnAct) where T : Form
		{
			Timer oTimer = new Timer();
			oTimer.Interval = 50;
			oTimer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is T && f.Visible)
					{
						oTimer.Stop();
						fnAct((T)f);
						return;
					}
				}
			};
			oTimer.Start();
		}
	}
}
