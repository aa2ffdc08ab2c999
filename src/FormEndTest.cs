/*
 * The result screen of a passed test (FormFailTest shows a failed one the same way). It shows the
 * learner's LastProgress: the score out of the number of questions, the bank's pass mark and
 * whether time ran out. Repeat test raises m_evRepeatTest and Review errors m_evReviewErrors, each
 * with HistoryIndex set to that test's place in History, the last one. FormMain sets Learner
 * before each Show.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class FormEndTest : System.Windows.Forms.Form
	{
		/// <summary>
		/// Protected so that FormFailTest, which inherits this screen, can recolour and reword the
		/// heading.
		/// </summary>
		protected System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblScore;
		private System.Windows.Forms.Label lblPassMark;
		private System.Windows.Forms.Label lblTimedOut;
		private System.Windows.Forms.Button btnRepeat;
		private System.Windows.Forms.Button btnReviewErrors;
		private System.ComponentModel.Container components = null;

		public event RepeatTestEventHandler m_evRepeatTest;
		public event ReviewErrorsEventHandler m_evReviewErrors;

		private CLearner m_oLearner;

		public FormEndTest()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblScore = new System.Windows.Forms.Label();
			this.lblPassMark = new System.Windows.Forms.Label();
			this.lblTimedOut = new System.Windows.Forms.Label();
			this.btnRepeat = new System.Windows.Forms.Button();
			this.btnReviewErrors = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.Green;
			this.lblTitle.Location = new System.Drawing.Point(24, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Well done: you passed";
			// 
			// lblScore
			// 
			this.lblScore.Location = new System.Drawing.Point(24, 72);
			this.lblScore.Name = "lblScore";
			this.lblScore.Size = new System.Drawing.Size(400, 24);
			this.lblScore.TabIndex = 1;
			// 
			// lblPassMark
			// 
			this.lblPassMark.Location = new System.Drawing.Point(24, 96);
			this.lblPassMark.Name = "lblPassMark";
			this.lblPassMark.Size = new System.Drawing.Size(400, 24);
			this.lblPassMark.TabIndex = 2;
			// 
			// lblTimedOut
			// 
			this.lblTimedOut.ForeColor = System.Drawing.Color.Red;
			this.lblTimedOut.Location = new System.Drawing.Point(24, 120);
			this.lblTimedOut.Name = "lblTimedOut";
			this.lblTimedOut.Size = new System.Drawing.Size(400, 24);
			this.lblTimedOut.TabIndex = 3;
			this.lblTimedOut.Text = "Time ran out.";
			// 
			// btnRepeat
			// 
			this.btnRepeat.Location = new System.Drawing.Point(24, 160);
			this.btnRepeat.Name = "btnRepeat";
			this.btnRepeat.Size = new System.Drawing.Size(136, 32);
			this.btnRepeat.TabIndex = 4;
			this.btnRepeat.Text = "Repeat test";
			this.btnRepeat.Click += new System.EventHandler(this.btnRepeat_Click);
			// 
			// btnReviewErrors
			// 
			this.btnReviewErrors.Location = new System.Drawing.Point(168, 160);
			this.btnReviewErrors.Name = "btnReviewErrors";
			this.btnReviewErrors.Size = new System.Drawing.Size(136, 32);
			this.btnReviewErrors.TabIndex = 5;
			this.btnReviewErrors.Text = "Review errors";
			this.btnReviewErrors.Click += new System.EventHandler(this.btnReviewErrors_Click);
			// 
			// FormEndTest
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblScore);
			this.Controls.Add(this.lblPassMark);
			this.Controls.Add(this.lblTimedOut);
			this.Controls.Add(this.btnRepeat);
			this.Controls.Add(this.btnReviewErrors);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FormEndTest";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Test result";
			this.Load += new System.EventHandler(this.FormEndTest_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The setter fills the labels at once from LastProgress and the bank's pass mark, so the
		/// learner must be non-null and have a last test when set.
		/// </summary>
		public CLearner Learner
		{
			get { return m_oLearner; }
			set
			{
				m_oLearner = value;
				CTestProgress oProgress = m_oLearner.LastProgress;
				lblScore.Text = "You scored " + oProgress.Score + " out of " + oProgress.NoOfQuestions + ".";
				lblPassMark.Text = "The pass mark is " + CLearner.QB.PassMark + ".";
				// The time-out note keeps its fixed text and is only shown or hidden here.
				lblTimedOut.Visible = oProgress.TimedOut;
			}
		}

		private void FormEndTest_Load(object sender, System.EventArgs e)
		{
			// Stretches the form over its parent's client area instead of the 790 by 512 design
			// size; Load reads Parent, so the form must already have one.
			Size = Parent.ClientSize;
		}

		private AutoTestEventArgs LastTestArgs()
		{
			AutoTestEventArgs oArgs = new AutoTestEventArgs();
			oArgs.Learner = m_oLearner;
			// GetUpperBound(0) is the last index of the History array: with 5 tests it gives 4,
			// and with none it gives -1.
			oArgs.HistoryIndex = m_oLearner.History.GetUpperBound(0);
			return oArgs;
		}

		private void btnRepeat_Click(object sender, System.EventArgs e)
		{
			// With no handler attached the click does nothing.
			if (m_evRepeatTest != null)
				m_evRepeatTest(this, LastTestArgs());
		}

		private void btnReviewErrors_Click(object sender, System.EventArgs e)
		{
			if (m_evReviewErrors != null)
				m_evReviewErrors(this, LastTestArgs());
		}
	}
}
