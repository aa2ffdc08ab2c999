/*
 * The Progress screen. It lists the learner's History, one row a test: date and time, score out of
 * the number of questions, pass or fail, whether it was a repeat and whether time ran out. Repeat
 * test and Review errors raise m_evRepeatTest and m_evReviewErrors for the chosen row, with
 * HistoryIndex set to its place in History; Delete removes the chosen rows with
 * CLearner.RemoveFromHistory. FormMain sets Learner before each Show.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class FormHistory : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ListView lvHistory;
		private System.Windows.Forms.ColumnHeader colDate;
		private System.Windows.Forms.ColumnHeader colScore;
		private System.Windows.Forms.ColumnHeader colResult;
		private System.Windows.Forms.ColumnHeader colRepeated;
		private System.Windows.Forms.ColumnHeader colTimedOut;
		private System.Windows.Forms.Button btnRepeat;
		private System.Windows.Forms.Button btnReviewErrors;
		private System.Windows.Forms.Button btnDelete;
		private System.ComponentModel.Container components = null;

		public event RepeatTestEventHandler m_evRepeatTest;
		public event ReviewErrorsEventHandler m_evReviewErrors;

		private CLearner m_oLearner;

		public FormHistory()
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
			this.lvHistory = new System.Windows.Forms.ListView();
			this.colDate = new System.Windows.Forms.ColumnHeader();
			this.colScore = new System.Windows.Forms.ColumnHeader();
			this.colResult = new System.Windows.Forms.ColumnHeader();
			this.colRepeated = new System.Windows.Forms.ColumnHeader();
			this.colTimedOut = new System.Windows.Forms.ColumnHeader();
			this.btnRepeat = new System.Windows.Forms.Button();
			this.btnReviewErrors = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(24, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 32);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Your progress";
			// 
			// lvHistory
			// 
			this.lvHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colDate, this.colScore, this.colResult, this.colRepeated, this.colTimedOut});
			this.lvHistory.FullRowSelect = true;
			this.lvHistory.HideSelection = false;
			this.lvHistory.Location = new System.Drawing.Point(24, 64);
			this.lvHistory.Name = "lvHistory";
			this.lvHistory.Size = new System.Drawing.Size(504, 320);
			this.lvHistory.TabIndex = 1;
			this.lvHistory.View = System.Windows.Forms.View.Details;
			this.lvHistory.SelectedIndexChanged += new System.EventHandler(this.lvHistory_SelectedIndexChanged);
			this.colDate.Text = "Date and time";
			this.colDate.Width = 120;
			this.colScore.Text = "Score";
			this.colScore.Width = 96;
			this.colResult.Text = "Result";
			this.colResult.Width = 96;
			this.colRepeated.Text = "Repeated";
			this.colRepeated.Width = 88;
			this.colTimedOut.Text = "Timed out";
			this.colTimedOut.Width = 88;
			// 
			// btnRepeat
			// 
			this.btnRepeat.Location = new System.Drawing.Point(24, 400);
			this.btnRepeat.Name = "btnRepeat";
			this.btnRepeat.Size = new System.Drawing.Size(136, 32);
			this.btnRepeat.TabIndex = 2;
			this.btnRepeat.Text = "Repeat test";
			this.btnRepeat.Click += new System.EventHandler(this.btnRepeat_Click);
			// 
			// btnReviewErrors
			// 
			this.btnReviewErrors.Location = new System.Drawing.Point(168, 400);
			this.btnReviewErrors.Name = "btnReviewErrors";
			this.btnReviewErrors.Size = new System.Drawing.Size(136, 32);
			this.btnReviewErrors.TabIndex = 3;
			this.btnReviewErrors.Text = "Review errors";
			this.btnReviewErrors.Click += new System.EventHandler(this.btnReviewErrors_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(392, 400);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(136, 32);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// FormHistory
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lvHistory);
			this.Controls.Add(this.btnRepeat);
			this.Controls.Add(this.btnReviewErrors);
			this.Controls.Add(this.btnDelete);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FormHistory";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Progress";
			this.Load += new System.EventHandler(this.FormHistory_Load);
			this.VisibleChanged += new System.EventHandler(this.FormHistory_VisibleChanged);
			this.ResumeLayout(false);
		}

		public CLearner Learner
		{
			get { return m_oLearner; }
			// The setter only stores the learner; the list is filled when the form becomes
			// visible, so Learner must be set before Show.
			set { m_oLearner = value; }
		}

		/// <summary>
		/// Rebuilds the list from scratch, one row for each History entry in History's order, so a
		/// row's index is its index in History, which ChosenTestArgs and btnDelete_Click rely on.
		/// </summary>
		private void FillList()
		{
			lvHistory.Items.Clear();
			foreach (CTestProgress oProgress in m_oLearner.History)
			{
				lvHistory.Items.Add(new ListViewItem(new string[] {
					oProgress.TimeStamp,
					oProgress.Score + " out of " + oProgress.NoOfQuestions,
					oProgress.Pass ? "Pass" : "Fail",
					oProgress.Repeated ? "Yes" : "No",
					oProgress.TimedOut ? "Yes" : "No"}));
			}
			// After a refill nothing is selected, so this disables all three buttons.
			lvHistory_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private void FormHistory_Load(object sender, System.EventArgs e)
		{
			Size = Parent.ClientSize;
		}

		/// <summary>
		/// The list is filled once the form shows: under Mono a details ListView filled while
		/// hidden loses its column headers.
		/// </summary>
		private void FormHistory_VisibleChanged(object sender, System.EventArgs e)
		{
			// VisibleChanged also fires when the form hides, and the list is refilled only when it
			// shows.
			if (Visible)
				FillList();
		}

		private void lvHistory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Repeat and Review errors need exactly one row because ChosenTestArgs reads only
			// SelectedIndices[0], while Delete works on any number of rows.
			btnRepeat.Enabled = lvHistory.SelectedIndices.Count == 1;
			btnReviewErrors.Enabled = lvHistory.SelectedIndices.Count == 1;
			btnDelete.Enabled = lvHistory.SelectedIndices.Count > 0;
		}

		private AutoTestEventArgs ChosenTestArgs()
		{
			AutoTestEventArgs oArgs = new AutoTestEventArgs();
			oArgs.Learner = m_oLearner;
			// The buttons that call this are enabled only with one row chosen, so index 0 is that
			// row and, by FillList's order, its place in History.
			oArgs.HistoryIndex = lvHistory.SelectedIndices[0];
			return oArgs;
		}

		private void btnRepeat_Click(object sender, System.EventArgs e)
		{
			if (m_evRepeatTest != null)
				m_evRepeatTest(this, ChosenTestArgs());
		}

		private void btnReviewErrors_Click(object sender, System.EventArgs e)
		{
			if (m_evReviewErrors != null)
				m_evReviewErrors(this, ChosenTestArgs());
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Works from the highest selected index down, so if each call removes that entry the
			// lower indices still name the same tests: with rows 1 and 3 chosen, 3 goes first and
			// 1 is unaffected.
			for (int i = lvHistory.SelectedIndices.Count - 1; i >= 0; i--)
				m_oLearner.RemoveFromHistory(lvHistory.SelectedIndices[i], lvHistory.SelectedIndices[i]);
			// The refill makes the list match History again and resets the buttons.
			FillList();
		}
	}
}
