/*
 * The review screen of a running test, shown from FormQuest's Review button or by moving past the
 * last question. It shows the current test's counts of questions, complete, incomplete and flagged
 * ones, and raises m_evReviewAll, m_evReviewIncomplete, m_evReviewFlagged or m_evEndTest. The
 * incomplete and flagged reviews are offered only when they hold a question. FormMain sets Learner
 * before each Show.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Holds no test logic of its own: each button only forwards its click, with this form as
	/// sender and the click's EventArgs, to the matching event, and the subscriber decides what
	/// happens next.
	/// </summary>
	public class FormReview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblQuestions;
		private System.Windows.Forms.Label lblComplete;
		private System.Windows.Forms.Label lblIncomplete;
		private System.Windows.Forms.Label lblFlagged;
		private System.Windows.Forms.Button btnReviewAll;
		private System.Windows.Forms.Button btnReviewIncomplete;
		private System.Windows.Forms.Button btnReviewFlagged;
		private System.Windows.Forms.Button btnEndTest;
		private System.ComponentModel.Container components = null;

		public event ReviewAllEventHandler m_evReviewAll;
		public event ReviewIncompleteEventHandler m_evReviewIncomplete;
		public event ReviewFlaggedEventHandler m_evReviewFlagged;
		public event EndTestEventHandler m_evEndTest;

		/// <summary>
		/// Set only through Learner; the labels and button states show the counts read at that
		/// moment and are not refreshed while the form stays open.
		/// </summary>
		private CLearner m_oLearner;

		public FormReview()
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
			this.lblQuestions = new System.Windows.Forms.Label();
			this.lblComplete = new System.Windows.Forms.Label();
			this.lblIncomplete = new System.Windows.Forms.Label();
			this.lblFlagged = new System.Windows.Forms.Label();
			this.btnReviewAll = new System.Windows.Forms.Button();
			this.btnReviewIncomplete = new System.Windows.Forms.Button();
			this.btnReviewFlagged = new System.Windows.Forms.Button();
			this.btnEndTest = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(24, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Review your test";
			// 
			// lblQuestions
			// 
			this.lblQuestions.Location = new System.Drawing.Point(24, 72);
			this.lblQuestions.Name = "lblQuestions";
			this.lblQuestions.Size = new System.Drawing.Size(400, 24);
			this.lblQuestions.TabIndex = 1;
			// 
			// lblComplete
			// 
			this.lblComplete.Location = new System.Drawing.Point(24, 96);
			this.lblComplete.Name = "lblComplete";
			this.lblComplete.Size = new System.Drawing.Size(400, 24);
			this.lblComplete.TabIndex = 2;
			// 
			// lblIncomplete
			// 
			this.lblIncomplete.Location = new System.Drawing.Point(24, 120);
			this.lblIncomplete.Name = "lblIncomplete";
			this.lblIncomplete.Size = new System.Drawing.Size(400, 24);
			this.lblIncomplete.TabIndex = 3;
			// 
			// lblFlagged
			// 
			this.lblFlagged.Location = new System.Drawing.Point(24, 144);
			this.lblFlagged.Name = "lblFlagged";
			this.lblFlagged.Size = new System.Drawing.Size(400, 24);
			this.lblFlagged.TabIndex = 4;
			// 
			// btnReviewAll
			// 
			this.btnReviewAll.Location = new System.Drawing.Point(24, 184);
			this.btnReviewAll.Name = "btnReviewAll";
			this.btnReviewAll.Size = new System.Drawing.Size(136, 32);
			this.btnReviewAll.TabIndex = 5;
			this.btnReviewAll.Text = "Review all";
			this.btnReviewAll.Click += new System.EventHandler(this.btnReviewAll_Click);
			// 
			// btnReviewIncomplete
			// 
			this.btnReviewIncomplete.Location = new System.Drawing.Point(168, 184);
			this.btnReviewIncomplete.Name = "btnReviewIncomplete";
			this.btnReviewIncomplete.Size = new System.Drawing.Size(136, 32);
			this.btnReviewIncomplete.TabIndex = 6;
			this.btnReviewIncomplete.Text = "Review incomplete";
			this.btnReviewIncomplete.Click += new System.EventHandler(this.btnReviewIncomplete_Click);
			// 
			// btnReviewFlagged
			// 
			this.btnReviewFlagged.Location = new System.Drawing.Point(312, 184);
			this.btnReviewFlagged.Name = "btnReviewFlagged";
			this.btnReviewFlagged.Size = new System.Drawing.Size(136, 32);
			this.btnReviewFlagged.TabIndex = 7;
			this.btnReviewFlagged.Text = "Review flagged";
			this.btnReviewFlagged.Click += new System.EventHandler(this.btnReviewFlagged_Click);
			// 
			// btnEndTest
			// 
			this.btnEndTest.Location = new System.Drawing.Point(456, 184);
			this.btnEndTest.Name = "btnEndTest";
			this.btnEndTest.Size = new System.Drawing.Size(136, 32);
			this.btnEndTest.TabIndex = 8;
			this.btnEndTest.Text = "End test";
			this.btnEndTest.Click += new System.EventHandler(this.btnEndTest_Click);
			// 
			// FormReview
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblQuestions);
			this.Controls.Add(this.lblComplete);
			this.Controls.Add(this.lblIncomplete);
			this.Controls.Add(this.lblFlagged);
			this.Controls.Add(this.btnReviewAll);
			this.Controls.Add(this.btnReviewIncomplete);
			this.Controls.Add(this.btnReviewFlagged);
			this.Controls.Add(this.btnEndTest);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FormReview";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Review";
			this.Load += new System.EventHandler(this.FormReview_Load);
			this.ResumeLayout(false);
		}

		public CLearner Learner
		{
			get { return m_oLearner; }
			set
			{
				// Learner and its CurrentProgress must be non-null, because both are read straight
				// away. For example, 40 questions with 0 incomplete and 3 flagged give "Questions:
				// 40" and "Flagged: 3", disable Review incomplete and enable Review flagged.
				m_oLearner = value;
				CTestProgress oProgress = m_oLearner.CurrentProgress;
				lblQuestions.Text = "Questions: " + oProgress.NoOfQuestions;
				lblComplete.Text = "Complete: " + oProgress.NoOfCompleteQuestions;
				lblIncomplete.Text = "Incomplete: " + oProgress.NoOfIncompleteQuestions;
				lblFlagged.Text = "Flagged: " + oProgress.NoOfFlaggedQuestions;
				btnReviewIncomplete.Enabled = oProgress.NoOfIncompleteQuestions > 0;
				btnReviewFlagged.Enabled = oProgress.NoOfFlaggedQuestions > 0;
			}
		}

		private void FormReview_Load(object sender, System.EventArgs e)
		{
			// Fills the parent's client area, so the form must be hosted inside a parent control
			// before it loads; the labels and buttons keep their design positions.
			Size = Parent.ClientSize;
		}

		private void btnReviewAll_Click(object sender, System.EventArgs e)
		{
			// An event with no subscriber is null, so a click then does nothing.
			if (m_evReviewAll != null)
				m_evReviewAll(this, e);
		}

		private void btnReviewIncomplete_Click(object sender, System.EventArgs e)
		{
			if (m_evReviewIncomplete != null)
				m_evReviewIncomplete(this, e);
		}

		private void btnReviewFlagged_Click(object sender, System.EventArgs e)
		{
			if (m_evReviewFlagged != null)
				m_evReviewFlagged(this, e);
		}

		private void btnEndTest_Click(object sender, System.EventArgs e)
		{
			if (m_evEndTest != null)
				m_evEndTest(this, e);
		}
	}
}
