/*
 * Shows one multiple-choice question at a time inside a host control and records which answers the
 * learner checks in the current result held by the CTestProgress. A host assigns Learner, which
 * sets TestProgress and, when the progress is bound to a test, calls InitiateTest to load the
 * first question through the Question setter; that setter needs both Learner and TestProgress set
 * first. Clicks on option panels and pictures toggle entries in CurrentResult.CheckedArray and
 * repaint through ReflectCheckedState and ReflectState. The navigation buttons score the result
 * and fetch another question, and QuestionHandler decides which buttons show. One 500 ms timer
 * flashes the mark text and counts the test time down in half-second ticks, raising m_evTimeout at
 * zero.
 */
namespace AutoTest
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;
	using System.IO;
	using System.Runtime.InteropServices;

	public class FormQuest : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelBack;
		private System.Windows.Forms.Panel panelOp1;
		private System.Windows.Forms.Panel panelOp2;
		private System.Windows.Forms.Panel panelOp3;
		private System.Windows.Forms.Panel panelOp4;
		private System.Windows.Forms.Panel panelOp5;
		private System.Windows.Forms.Panel panelOp6;
		private System.Windows.Forms.Label lblQuestion;
		private System.Windows.Forms.Label lblOp1;
		private System.Windows.Forms.Label lblOp2;
		private System.Windows.Forms.Label lblOp3;
		private System.Windows.Forms.Label lblOp4;
		private System.Windows.Forms.Label lblOp5;
		private System.Windows.Forms.Label lblOp6;
		private System.Windows.Forms.Button btnPrev;
		private System.Windows.Forms.Button btnFlag;
		private System.Windows.Forms.Button btnReview;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.PictureBox picQuest;
		private System.Windows.Forms.TextBox txtMark;
		private System.Windows.Forms.Panel pnlPicBack2;
		private System.Windows.Forms.Panel pnlPicBack3;
		private System.Windows.Forms.Panel pnlPicBack4;
		private System.Windows.Forms.PictureBox picOp2;
		private System.Windows.Forms.PictureBox picOp3;
		private System.Windows.Forms.PictureBox picOp4;
		private System.Windows.Forms.Panel pnlPicBack1;
		private System.Windows.Forms.PictureBox picOp1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Timer timerText;
		private System.Windows.Forms.Button btnDSAText;
		private System.Windows.Forms.Button btnShowAnswer;
		private System.Windows.Forms.Button btnCheckAnswer;
		private System.Windows.Forms.TextBox txtDSAText;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label lblQuestText;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblTimer;
		private System.Windows.Forms.Label lblPracticeText;
		private System.Windows.Forms.Label lblSection;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Instruction such as "Mark two answers", built by CompileMarkText from the number of
		/// correct answers and restored into txtMark whenever the flashing stops or an option is
		/// repainted.
		/// </summary>
		private string m_sMarkText;
		/// <summary>
		/// Remaining half-second ticks of mark-text flashing; odd values blank txtMark and even
		/// values show it, so the flashing always ends with the text visible.
		/// </summary>
		private int m_iMarkTextFlashCounter;

		private string m_sTestTimerText;
		/// <summary>
		/// Remaining test time in timer ticks of 500 ms, so two ticks make one second; zero means
		/// no countdown runs, which is how practice mode keeps lblTimer free for other text.
		/// </summary>
		private int m_iTestTimerCounter;

		private CQuestion m_oQuestion				= null;
		private CTestProgress m_oProgress;
		private CLearner m_oLearner;
		/// <summary>
		/// Index 0 holds the question itself and indexes 1 to 6 the answer options, so an option
		/// number shown on screen is also its index here.
		/// </summary>
		private CAnswerOption[] m_arrAnswerOptions	= null;
		/// <summary>
		/// Toggled by IsQuestionRepeated so that a question with the wrong number of checked
		/// answers holds the learner back on the first navigation attempt and lets them through on
		/// the next.
		/// </summary>
		private bool m_bRepeatAttempt;
		/// <summary>
		/// Result of the question just left, used to show its score in lblTimer when
		/// ScoreLastQuestion is set; InitiateTest clears it.
		/// </summary>
		private CQuestionResult m_oLastResult;

		/// <summary>
		/// Only builds the controls; nothing works until Learner is assigned, because the handlers
		/// read m_oLearner and m_oProgress.
		/// </summary>
		public FormQuest()
		{
			InitializeComponent();
		}

		protected override void Dispose(
			bool		disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: option labels, option panels and picture panels all start hidden and
		/// the Question setter shows only those the question uses. timerText is enabled here at 500
		/// ms, so ticks begin as soon as the form exists and drive both the mark-text flash and the
		/// countdown. The panelBack colour set here is the same colour ReflectState uses for an
		/// unchecked option, which makes unchecked options blend into the background.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormQuest));
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblQuestText = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblTimer = new System.Windows.Forms.Label();
			this.panelBack = new System.Windows.Forms.Panel();
			this.txtDSAText = new System.Windows.Forms.TextBox();
			this.lblPracticeText = new System.Windows.Forms.Label();
			this.pnlPicBack1 = new System.Windows.Forms.Panel();
			this.picOp1 = new System.Windows.Forms.PictureBox();
			this.pnlPicBack4 = new System.Windows.Forms.Panel();
			this.picOp4 = new System.Windows.Forms.PictureBox();
			this.pnlPicBack3 = new System.Windows.Forms.Panel();
			this.picOp3 = new System.Windows.Forms.PictureBox();
			this.pnlPicBack2 = new System.Windows.Forms.Panel();
			this.picOp2 = new System.Windows.Forms.PictureBox();
			this.picQuest = new System.Windows.Forms.PictureBox();
			this.lblOp1 = new System.Windows.Forms.Label();
			this.lblQuestion = new System.Windows.Forms.Label();
			this.panelOp1 = new System.Windows.Forms.Panel();
			this.panelOp2 = new System.Windows.Forms.Panel();
			this.panelOp3 = new System.Windows.Forms.Panel();
			this.panelOp4 = new System.Windows.Forms.Panel();
			this.panelOp5 = new System.Windows.Forms.Panel();
			this.panelOp6 = new System.Windows.Forms.Panel();
			this.lblOp2 = new System.Windows.Forms.Label();
			this.lblOp3 = new System.Windows.Forms.Label();
			this.lblOp4 = new System.Windows.Forms.Label();
			this.lblOp5 = new System.Windows.Forms.Label();
			this.lblOp6 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.btnPrev = new System.Windows.Forms.Button();
			this.btnFlag = new System.Windows.Forms.Button();
			this.btnReview = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.txtMark = new System.Windows.Forms.TextBox();
			this.timerText = new System.Windows.Forms.Timer(this.components);
			this.btnDSAText = new System.Windows.Forms.Button();
			this.btnShowAnswer = new System.Windows.Forms.Button();
			this.btnCheckAnswer = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.lblSection = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panelBack.SuspendLayout();
			this.pnlPicBack1.SuspendLayout();
			this.pnlPicBack4.SuspendLayout();
			this.pnlPicBack3.SuspendLayout();
			this.pnlPicBack2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.lblQuestText);
			this.panel1.Controls.Add(this.lblName);
			this.panel1.Controls.Add(this.lblTimer);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(792, 24);
			this.panel1.TabIndex = 0;
			// 
			// lblQuestText
			// 
			this.lblQuestText.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblQuestText.Location = new System.Drawing.Point(16, 0);
			this.lblQuestText.Name = "lblQuestText";
			this.lblQuestText.Size = new System.Drawing.Size(208, 23);
			this.lblQuestText.TabIndex = 0;
			this.lblQuestText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblName.Location = new System.Drawing.Point(238, 0);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(316, 23);
			this.lblName.TabIndex = 0;
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblTimer
			// 
			this.lblTimer.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTimer.Location = new System.Drawing.Point(640, 0);
			this.lblTimer.Name = "lblTimer";
			this.lblTimer.Size = new System.Drawing.Size(144, 23);
			this.lblTimer.TabIndex = 0;
			this.lblTimer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelBack
			// 
			this.panelBack.BackColor = System.Drawing.Color.FromArgb(255, 255, 206);
			this.panelBack.Controls.Add(this.txtDSAText);
			this.panelBack.Controls.Add(this.lblPracticeText);
			this.panelBack.Controls.Add(this.pnlPicBack1);
			this.panelBack.Controls.Add(this.pnlPicBack4);
			this.panelBack.Controls.Add(this.pnlPicBack3);
			this.panelBack.Controls.Add(this.pnlPicBack2);
			this.panelBack.Controls.Add(this.picQuest);
			this.panelBack.Controls.Add(this.lblOp1);
			this.panelBack.Controls.Add(this.lblQuestion);
			this.panelBack.Controls.Add(this.panelOp1);
			this.panelBack.Controls.Add(this.panelOp2);
			this.panelBack.Controls.Add(this.panelOp3);
			this.panelBack.Controls.Add(this.panelOp4);
			this.panelBack.Controls.Add(this.panelOp5);
			this.panelBack.Controls.Add(this.panelOp6);
			this.panelBack.Controls.Add(this.lblOp2);
			this.panelBack.Controls.Add(this.lblOp3);
			this.panelBack.Controls.Add(this.lblOp4);
			this.panelBack.Controls.Add(this.lblOp5);
			this.panelBack.Controls.Add(this.lblOp6);
			this.panelBack.Controls.Add(this.pictureBox2);
			this.panelBack.Location = new System.Drawing.Point(0, 56);
			this.panelBack.Name = "panelBack";
			this.panelBack.Size = new System.Drawing.Size(792, 360);
			this.panelBack.TabIndex = 1;
			// 
			// txtDSAText
			// 
			this.txtDSAText.AcceptsReturn = true;
			this.txtDSAText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDSAText.AutoSize = false;
			this.txtDSAText.BackColor = System.Drawing.SystemColors.Info;
			this.txtDSAText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDSAText.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtDSAText.ForeColor = System.Drawing.Color.Purple;
			this.txtDSAText.Location = new System.Drawing.Point(88, 24);
			this.txtDSAText.Multiline = true;
			this.txtDSAText.Name = "txtDSAText";
			this.txtDSAText.ReadOnly = true;
			this.txtDSAText.Size = new System.Drawing.Size(648, 320);
			this.txtDSAText.TabIndex = 5;
			this.txtDSAText.TabStop = false;
			this.txtDSAText.Text = "";
			this.txtDSAText.Visible = false;
			// 
			// lblPracticeText
			// 
			this.lblPracticeText.BackColor = System.Drawing.Color.Wheat;
			this.lblPracticeText.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPracticeText.ForeColor = System.Drawing.Color.LightCoral;
			this.lblPracticeText.Location = new System.Drawing.Point(24, 144);
			this.lblPracticeText.Name = "lblPracticeText";
			this.lblPracticeText.Size = new System.Drawing.Size(352, 23);
			this.lblPracticeText.TabIndex = 6;
			this.lblPracticeText.Text = "Trial";
			this.lblPracticeText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPracticeText.Visible = false;
			// 
			// pnlPicBack1
			// 
			this.pnlPicBack1.Controls.Add(this.picOp1);
			this.pnlPicBack1.Location = new System.Drawing.Point(32, 184);
			this.pnlPicBack1.Name = "pnlPicBack1";
			this.pnlPicBack1.Size = new System.Drawing.Size(160, 160);
			this.pnlPicBack1.TabIndex = 4;
			this.pnlPicBack1.Visible = false;
			// 
			// picOp1
			// 
			this.picOp1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.picOp1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picOp1.Location = new System.Drawing.Point(4, 4);
			this.picOp1.Name = "picOp1";
			this.picOp1.Size = new System.Drawing.Size(152, 152);
			this.picOp1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picOp1.TabIndex = 0;
			this.picOp1.TabStop = false;
			this.picOp1.Click += new System.EventHandler(this.picOp1_Click);
			this.picOp1.DoubleClick += new System.EventHandler(this.picOp1_DoubleClick);
			// 
			// pnlPicBack4
			// 
			this.pnlPicBack4.Controls.Add(this.picOp4);
			this.pnlPicBack4.Location = new System.Drawing.Point(608, 184);
			this.pnlPicBack4.Name = "pnlPicBack4";
			this.pnlPicBack4.Size = new System.Drawing.Size(160, 160);
			this.pnlPicBack4.TabIndex = 4;
			this.pnlPicBack4.Visible = false;
			// 
			// picOp4
			// 
			this.picOp4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.picOp4.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picOp4.Location = new System.Drawing.Point(4, 4);
			this.picOp4.Name = "picOp4";
			this.picOp4.Size = new System.Drawing.Size(152, 152);
			this.picOp4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picOp4.TabIndex = 0;
			this.picOp4.TabStop = false;
			this.picOp4.Click += new System.EventHandler(this.picOp4_Click);
			this.picOp4.DoubleClick += new System.EventHandler(this.picOp4_DoubleClick);
			// 
			// pnlPicBack3
			// 
			this.pnlPicBack3.Controls.Add(this.picOp3);
			this.pnlPicBack3.Location = new System.Drawing.Point(416, 184);
			this.pnlPicBack3.Name = "pnlPicBack3";
			this.pnlPicBack3.Size = new System.Drawing.Size(160, 160);
			this.pnlPicBack3.TabIndex = 4;
			this.pnlPicBack3.Visible = false;
			// 
			// picOp3
			// 
			this.picOp3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.picOp3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picOp3.Location = new System.Drawing.Point(4, 4);
			this.picOp3.Name = "picOp3";
			this.picOp3.Size = new System.Drawing.Size(152, 152);
			this.picOp3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picOp3.TabIndex = 0;
			this.picOp3.TabStop = false;
			this.picOp3.Click += new System.EventHandler(this.picOp3_Click);
			this.picOp3.DoubleClick += new System.EventHandler(this.picOp3_DoubleClick);
			// 
			// pnlPicBack2
			// 
			this.pnlPicBack2.Controls.Add(this.picOp2);
			this.pnlPicBack2.Location = new System.Drawing.Point(224, 184);
			this.pnlPicBack2.Name = "pnlPicBack2";
			this.pnlPicBack2.Size = new System.Drawing.Size(160, 160);
			this.pnlPicBack2.TabIndex = 4;
			this.pnlPicBack2.Visible = false;
			// 
			// picOp2
			// 
			this.picOp2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.picOp2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picOp2.Location = new System.Drawing.Point(4, 4);
			this.picOp2.Name = "picOp2";
			this.picOp2.Size = new System.Drawing.Size(152, 152);
			this.picOp2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picOp2.TabIndex = 0;
			this.picOp2.TabStop = false;
			this.picOp2.Click += new System.EventHandler(this.picOp2_Click);
			this.picOp2.DoubleClick += new System.EventHandler(this.picOp2_DoubleClick);
			// 
			// picQuest
			// 
			this.picQuest.Location = new System.Drawing.Point(400, 8);
			this.picQuest.Name = "picQuest";
			this.picQuest.Size = new System.Drawing.Size(376, 160);
			this.picQuest.TabIndex = 3;
			this.picQuest.TabStop = false;
			// 
			// lblOp1
			// 
			this.lblOp1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblOp1.ForeColor = System.Drawing.Color.DarkMagenta;
			this.lblOp1.Location = new System.Drawing.Point(80, 184);
			this.lblOp1.Name = "lblOp1";
			this.lblOp1.Size = new System.Drawing.Size(304, 51);
			this.lblOp1.TabIndex = 2;
			this.lblOp1.Text = "lblOp1";
			this.lblOp1.Visible = false;
			this.lblOp1.Click += new System.EventHandler(this.lblOp1_Click);
			this.lblOp1.MouseEnter += new System.EventHandler(this.lblOp1_MouseEnter);
			this.lblOp1.MouseLeave += new System.EventHandler(this.lblOp1_MouseLeave);
			// 
			// lblQuestion
			// 
			this.lblQuestion.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblQuestion.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblQuestion.Location = new System.Drawing.Point(32, 24);
			this.lblQuestion.Name = "lblQuestion";
			this.lblQuestion.Size = new System.Drawing.Size(328, 96);
			this.lblQuestion.TabIndex = 1;
			this.lblQuestion.Text = "lblQuestion";
			this.lblQuestion.Click += new System.EventHandler(this.lblQuestion_Click);
			this.lblQuestion.MouseEnter += new System.EventHandler(this.lblQuestion_MouseEnter);
			this.lblQuestion.MouseLeave += new System.EventHandler(this.lblQuestion_MouseLeave);
			// 
			// panelOp1
			// 
			this.panelOp1.BackColor = System.Drawing.Color.DarkMagenta;
			this.panelOp1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelOp1.Location = new System.Drawing.Point(32, 184);
			this.panelOp1.Name = "panelOp1";
			this.panelOp1.Size = new System.Drawing.Size(32, 32);
			this.panelOp1.TabIndex = 0;
			this.panelOp1.Visible = false;
			this.panelOp1.Click += new System.EventHandler(this.panelOp1_Click);
			this.panelOp1.DoubleClick += new System.EventHandler(this.panelOp1_DoubleClick);
			// 
			// panelOp2
			// 
			this.panelOp2.BackColor = System.Drawing.Color.DarkMagenta;
			this.panelOp2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelOp2.Location = new System.Drawing.Point(408, 184);
			this.panelOp2.Name = "panelOp2";
			this.panelOp2.Size = new System.Drawing.Size(32, 32);
			this.panelOp2.TabIndex = 0;
			this.panelOp2.Visible = false;
			this.panelOp2.Click += new System.EventHandler(this.panelOp2_Click);
			this.panelOp2.DoubleClick += new System.EventHandler(this.panelOp2_DoubleClick);
			// 
			// panelOp3
			// 
			this.panelOp3.BackColor = System.Drawing.Color.DarkMagenta;
			this.panelOp3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelOp3.Location = new System.Drawing.Point(32, 240);
			this.panelOp3.Name = "panelOp3";
			this.panelOp3.Size = new System.Drawing.Size(32, 32);
			this.panelOp3.TabIndex = 0;
			this.panelOp3.Visible = false;
			this.panelOp3.Click += new System.EventHandler(this.panelOp3_Click);
			this.panelOp3.DoubleClick += new System.EventHandler(this.panelOp3_DoubleClick);
			// 
			// panelOp4
			// 
			this.panelOp4.BackColor = System.Drawing.Color.DarkMagenta;
			this.panelOp4.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelOp4.Location = new System.Drawing.Point(408, 240);
			this.panelOp4.Name = "panelOp4";
			this.panelOp4.Size = new System.Drawing.Size(32, 32);
			this.panelOp4.TabIndex = 0;
			this.panelOp4.Visible = false;
			this.panelOp4.Click += new System.EventHandler(this.panelOp4_Click);
			this.panelOp4.DoubleClick += new System.EventHandler(this.panelOp4_DoubleClick);
			// 
			// panelOp5
			// 
			this.panelOp5.BackColor = System.Drawing.Color.DarkMagenta;
			this.panelOp5.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelOp5.Location = new System.Drawing.Point(32, 296);
			this.panelOp5.Name = "panelOp5";
			this.panelOp5.Size = new System.Drawing.Size(32, 32);
			this.panelOp5.TabIndex = 0;
			this.panelOp5.Visible = false;
			this.panelOp5.Click += new System.EventHandler(this.panelOp5_Click);
			this.panelOp5.DoubleClick += new System.EventHandler(this.panelOp5_DoubleClick);
			// 
			// panelOp6
			// 
			this.panelOp6.BackColor = System.Drawing.Color.DarkMagenta;
			this.panelOp6.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelOp6.Location = new System.Drawing.Point(408, 296);
			this.panelOp6.Name = "panelOp6";
			this.panelOp6.Size = new System.Drawing.Size(32, 32);
			this.panelOp6.TabIndex = 0;
			this.panelOp6.Visible = false;
			this.panelOp6.Click += new System.EventHandler(this.panelOp6_Click);
			this.panelOp6.DoubleClick += new System.EventHandler(this.panelOp6_DoubleClick);
			// 
			// lblOp2
			// 
			this.lblOp2.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblOp2.ForeColor = System.Drawing.Color.DarkMagenta;
			this.lblOp2.Location = new System.Drawing.Point(456, 184);
			this.lblOp2.Name = "lblOp2";
			this.lblOp2.Size = new System.Drawing.Size(304, 51);
			this.lblOp2.TabIndex = 2;
			this.lblOp2.Text = "lblOp2";
			this.lblOp2.Visible = false;
			this.lblOp2.Click += new System.EventHandler(this.lblOp2_Click);
			this.lblOp2.MouseEnter += new System.EventHandler(this.lblOp2_MouseEnter);
			this.lblOp2.MouseLeave += new System.EventHandler(this.lblOp2_MouseLeave);
			// 
			// lblOp3
			// 
			this.lblOp3.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblOp3.ForeColor = System.Drawing.Color.DarkMagenta;
			this.lblOp3.Location = new System.Drawing.Point(80, 240);
			this.lblOp3.Name = "lblOp3";
			this.lblOp3.Size = new System.Drawing.Size(304, 51);
			this.lblOp3.TabIndex = 2;
			this.lblOp3.Text = "lblOp3";
			this.lblOp3.Visible = false;
			this.lblOp3.Click += new System.EventHandler(this.lblOp3_Click);
			this.lblOp3.MouseEnter += new System.EventHandler(this.lblOp3_MouseEnter);
			this.lblOp3.MouseLeave += new System.EventHandler(this.lblOp3_MouseLeave);
			// 
			// lblOp4
			// 
			this.lblOp4.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblOp4.ForeColor = System.Drawing.Color.DarkMagenta;
			this.lblOp4.Location = new System.Drawing.Point(456, 240);
			this.lblOp4.Name = "lblOp4";
			this.lblOp4.Size = new System.Drawing.Size(304, 51);
			this.lblOp4.TabIndex = 2;
			this.lblOp4.Text = "lblOp4";
			this.lblOp4.Visible = false;
			this.lblOp4.Click += new System.EventHandler(this.lblOp4_Click);
			this.lblOp4.MouseEnter += new System.EventHandler(this.lblOp4_MouseEnter);
			this.lblOp4.MouseLeave += new System.EventHandler(this.lblOp4_MouseLeave);
			// 
			// lblOp5
			// 
			this.lblOp5.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblOp5.ForeColor = System.Drawing.Color.DarkMagenta;
			this.lblOp5.Location = new System.Drawing.Point(80, 296);
			this.lblOp5.Name = "lblOp5";
			this.lblOp5.Size = new System.Drawing.Size(304, 51);
			this.lblOp5.TabIndex = 2;
			this.lblOp5.Text = "lblOp5";
			this.lblOp5.Visible = false;
			this.lblOp5.Click += new System.EventHandler(this.lblOp5_Click);
			this.lblOp5.MouseEnter += new System.EventHandler(this.lblOp5_MouseEnter);
			this.lblOp5.MouseLeave += new System.EventHandler(this.lblOp5_MouseLeave);
			// 
			// lblOp6
			// 
			this.lblOp6.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblOp6.ForeColor = System.Drawing.Color.DarkMagenta;
			this.lblOp6.Location = new System.Drawing.Point(456, 296);
			this.lblOp6.Name = "lblOp6";
			this.lblOp6.Size = new System.Drawing.Size(304, 51);
			this.lblOp6.TabIndex = 2;
			this.lblOp6.Text = "lblOp6";
			this.lblOp6.Visible = false;
			this.lblOp6.Click += new System.EventHandler(this.lblOp6_Click);
			this.lblOp6.MouseEnter += new System.EventHandler(this.lblOp6_MouseEnter);
			this.lblOp6.MouseLeave += new System.EventHandler(this.lblOp6_MouseLeave);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Location = new System.Drawing.Point(24, 208);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(152, 144);
			this.pictureBox2.TabIndex = 0;
			this.pictureBox2.TabStop = false;
			// 
			// btnPrev
			// 
			this.btnPrev.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnPrev.Image")));
			this.btnPrev.Location = new System.Drawing.Point(32, 416);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(104, 56);
			this.btnPrev.TabIndex = 2;
			this.btnPrev.TabStop = false;
			this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
			// 
			// btnFlag
			// 
			this.btnFlag.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnFlag.Image = ((System.Drawing.Image)(resources.GetObject("btnFlag.Image")));
			this.btnFlag.Location = new System.Drawing.Point(192, 416);
			this.btnFlag.Name = "btnFlag";
			this.btnFlag.Size = new System.Drawing.Size(104, 56);
			this.btnFlag.TabIndex = 2;
			this.btnFlag.TabStop = false;
			this.btnFlag.Click += new System.EventHandler(this.btnFlag_Click);
			// 
			// btnReview
			// 
			this.btnReview.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnReview.Image = ((System.Drawing.Image)(resources.GetObject("btnReview.Image")));
			this.btnReview.Location = new System.Drawing.Point(344, 416);
			this.btnReview.Name = "btnReview";
			this.btnReview.Size = new System.Drawing.Size(104, 56);
			this.btnReview.TabIndex = 2;
			this.btnReview.TabStop = false;
			this.btnReview.Click += new System.EventHandler(this.btnReview_Click);
			// 
			// btnNext
			// 
			this.btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
			this.btnNext.Location = new System.Drawing.Point(504, 416);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(104, 56);
			this.btnNext.TabIndex = 2;
			this.btnNext.TabStop = false;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// txtMark
			// 
			this.txtMark.BackColor = System.Drawing.SystemColors.HighlightText;
			this.txtMark.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtMark.Font = new System.Drawing.Font("Arial", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtMark.ForeColor = System.Drawing.Color.Red;
			this.txtMark.Location = new System.Drawing.Point(32, 32);
			this.txtMark.Name = "txtMark";
			this.txtMark.ReadOnly = true;
			this.txtMark.Size = new System.Drawing.Size(192, 19);
			this.txtMark.TabIndex = 3;
			this.txtMark.TabStop = false;
			this.txtMark.Text = "";
			// 
			// timerText
			// 
			this.timerText.Enabled = true;
			this.timerText.Interval = 500;
			this.timerText.Tick += new System.EventHandler(this.timerText_Tick);
			// 
			// btnDSAText
			// 
			this.btnDSAText.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnDSAText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDSAText.Location = new System.Drawing.Point(8, 480);
			this.btnDSAText.Name = "btnDSAText";
			this.btnDSAText.Size = new System.Drawing.Size(128, 23);
			this.btnDSAText.TabIndex = 4;
			this.btnDSAText.TabStop = false;
			this.btnDSAText.Text = "Explanation";
			this.btnDSAText.Visible = false;
			this.btnDSAText.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDSAText_MouseUp);
			this.btnDSAText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnDSAText_MouseDown);
			// 
			// btnShowAnswer
			// 
			this.btnShowAnswer.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnShowAnswer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnShowAnswer.Location = new System.Drawing.Point(160, 480);
			this.btnShowAnswer.Name = "btnShowAnswer";
			this.btnShowAnswer.Size = new System.Drawing.Size(128, 23);
			this.btnShowAnswer.TabIndex = 5;
			this.btnShowAnswer.TabStop = false;
			this.btnShowAnswer.Text = "Show correct answer";
			this.btnShowAnswer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnShowAnswer_MouseUp);
			this.btnShowAnswer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnShowAnswer_MouseDown);
			// 
			// btnCheckAnswer
			// 
			this.btnCheckAnswer.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCheckAnswer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAnswer.Location = new System.Drawing.Point(304, 480);
			this.btnCheckAnswer.Name = "btnCheckAnswer";
			this.btnCheckAnswer.Size = new System.Drawing.Size(128, 23);
			this.btnCheckAnswer.TabIndex = 6;
			this.btnCheckAnswer.TabStop = false;
			this.btnCheckAnswer.Text = "Check answer";
			this.btnCheckAnswer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnCheckAnswer_MouseUp);
			this.btnCheckAnswer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnCheckAnswer_MouseDown);
			// 
			// lblSection
			// 
			this.lblSection.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSection.ForeColor = System.Drawing.Color.White;
			this.lblSection.Location = new System.Drawing.Point(464, 480);
			this.lblSection.Name = "lblSection";
			this.lblSection.Size = new System.Drawing.Size(312, 24);
			this.lblSection.TabIndex = 7;
			this.lblSection.Text = "Section";
			this.lblSection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormQuest
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.HighlightText;
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.ControlBox = false;
			this.Controls.Add(this.lblSection);
			this.Controls.Add(this.btnCheckAnswer);
			this.Controls.Add(this.btnShowAnswer);
			this.Controls.Add(this.btnDSAText);
			this.Controls.Add(this.txtMark);
			this.Controls.Add(this.btnPrev);
			this.Controls.Add(this.panelBack);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnFlag);
			this.Controls.Add(this.btnReview);
			this.Controls.Add(this.btnNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormQuest";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.FormQuest_Load);
			this.Closed += new System.EventHandler(this.FormQuest_Closed);
			this.panel1.ResumeLayout(false);
			this.panelBack.ResumeLayout(false);
			this.pnlPicBack1.ResumeLayout(false);
			this.pnlPicBack4.ResumeLayout(false);
			this.pnlPicBack3.ResumeLayout(false);
			this.pnlPicBack2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Draws the picture for one entry of m_arrAnswerOptions when that entry is flagged as a
		/// picture: index 0 goes to picQuest above the question, and indexes 1 to 4 first apply
		/// their checked colour, then show their frame panel and draw into the matching picture
		/// box. Files are looked up under a pics folder, and indexes above 4 are ignored.
		/// </summary>
		protected void PaintPicture(
			int			iOption)
		{
			CAnswerOption oOption = m_arrAnswerOptions[iOption];
			if (oOption.FlagPicture)
			{
				string sFileName = "pics/" + oOption.PicFileName;
				switch (iOption)
				{
					case 0:
						m_oLearner.PictureGallery.PaintPicture(sFileName, picQuest);
						break;
					case 1:
						ReflectCheckedState(1);
						pnlPicBack1.Show();
						m_oLearner.PictureGallery.PaintPicture(sFileName, picOp1);
						break;
					case 2:
						ReflectCheckedState(2);
						pnlPicBack2.Show();
						m_oLearner.PictureGallery.PaintPicture(sFileName, picOp2);
						break;
					case 3:
						ReflectCheckedState(3);
						pnlPicBack3.Show();
						m_oLearner.PictureGallery.PaintPicture(sFileName, picOp3);
						break;
					case 4:
						ReflectCheckedState(4);
						pnlPicBack4.Show();
						m_oLearner.PictureGallery.PaintPicture(sFileName, picOp4);
						break;
				}
			}
		}

		/// <summary>
		/// Swaps the flag button image to match the flag state, loading the bitmap from the Images
		/// folder on each call; a load failure shows its message in a box and leaves the previous
		/// image in place.
		/// </summary>
		protected void ReflectFlaggedState(
			bool		bState)
		{
			try
			{
				System.Drawing.Image imOld = btnFlag.Image;
				if (bState)
					btnFlag.Image = System.Drawing.Image.FromFile("Images/flagredb.bmp");
				else
					btnFlag.Image = System.Drawing.Image.FromFile("Images/flagupbi.bmp");
				if (imOld != null)
					imOld.Dispose();
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// iOption counts from 1 while CheckedArray counts from 0, hence the minus one; nothing is
		/// repainted while there is no current result.
		/// </summary>
		protected void ReflectCheckedState(
			int				iOption)
		{
			// Toggle the active state of the subject option.
			if (TestProgress.CurrentResult != null)
				ReflectState(iOption, TestProgress.CurrentResult.CheckedArray[iOption - 1]);
		}

		/// <summary>
		/// Paints an option with its correct state instead of the learner's choice; btnShowAnswer
		/// uses this while the button is held down.
		/// </summary>
		protected void ReflectCorrectState(
			int				iOption)
		{
			// Toggle the correct state of the subject option.
			ReflectState(iOption, m_arrAnswerOptions[iOption].Correct);
		}

		/// <summary>
		/// Any repaint also resets the flashing, so txtMark shows the instruction steadily again.
		/// Picture options colour only their 160-pixel frame panel, while text options colour both
		/// the small square and the label. The picture branch handles options 1 to 4 and shows a
		/// message box for any other number.
		/// </summary>
		protected void ReflectState(
			int				iOption,
			bool			bState)
		{
			m_iMarkTextFlashCounter = 0;
			txtMark.Text = m_sMarkText;
			if (bState)
			{
				if (m_arrAnswerOptions[iOption].FlagPicture)
				{
					switch (iOption)
					{
						case 1:
							pnlPicBack1.BackColor = Color.LightBlue;
							break;
						case 2:
							pnlPicBack2.BackColor = Color.LightBlue;
							break;
						case 3:
							pnlPicBack3.BackColor = Color.LightBlue;
							break;
						case 4:
							pnlPicBack4.BackColor = Color.LightBlue;
							break;
						default:
							MessageBox.Show("Picture above option 4 cannot be checked");
							break;
					}
				}
				else
				{
					switch (iOption)
					{
						case 1:
							panelOp1.BackColor = Color.DeepSkyBlue;
							lblOp1.BackColor = Color.DeepSkyBlue;
							break;
						case 2:
							panelOp2.BackColor = Color.DeepSkyBlue;
							lblOp2.BackColor = Color.DeepSkyBlue;
							break;
						case 3:
							panelOp3.BackColor = Color.DeepSkyBlue;
							lblOp3.BackColor = Color.DeepSkyBlue;
							break;
						case 4:
							panelOp4.BackColor = Color.DeepSkyBlue;
							lblOp4.BackColor = Color.DeepSkyBlue;
							break;
						case 5:
							panelOp5.BackColor = Color.DeepSkyBlue;
							lblOp5.BackColor = Color.DeepSkyBlue;
							break;
						case 6:
							panelOp6.BackColor = Color.DeepSkyBlue;
							lblOp6.BackColor = Color.DeepSkyBlue;
							break;
					}
				}
			}
			else
			{
				if (m_arrAnswerOptions[iOption].FlagPicture)
				{
					switch (iOption)
					{
						case 1:
							pnlPicBack1.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 2:
							pnlPicBack2.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 3:
							pnlPicBack3.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 4:
							pnlPicBack4.BackColor = Color.FromArgb(255, 255, 206);
							break;
						default:
							MessageBox.Show("Picture above option 4 cannot be checked");
							break;
					}
				}
				else
				{
					switch (iOption)
					{
						case 1:
							panelOp1.BackColor = SystemColors.ControlText;
							lblOp1.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 2:
							panelOp2.BackColor = SystemColors.ControlText;
							lblOp2.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 3:
							panelOp3.BackColor = SystemColors.ControlText;
							lblOp3.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 4:
							panelOp4.BackColor = SystemColors.ControlText;
							lblOp4.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 5:
							panelOp5.BackColor = SystemColors.ControlText;
							lblOp5.BackColor = Color.FromArgb(255, 255, 206);
							break;
						case 6:
							panelOp6.BackColor = SystemColors.ControlText;
							lblOp6.BackColor = Color.FromArgb(255, 255, 206);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns -1 when the number of checked answers differs from the number of correct
		/// answers. When the counts match, it returns 0 for a question with several correct
		/// answers, or the option number of the one checked answer for a single-answer question.
		/// For example, with one correct answer and option 3 checked it returns 3, which
		/// ReverseSingleCheckedOption uses to uncheck 3 when another option is clicked.
		/// </summary>
		protected int CheckCorrectNumberOfOptions()
		{
			int iNumberChecked = -1;
			if (m_oProgress.CurrentResult.CheckedAnswers.GetLength(0)
				== m_oQuestion.CorrectAnswers.GetLength(0))
			{
				iNumberChecked = 0;
				if (m_oQuestion.CorrectAnswers.GetLength(0) == 1)
					iNumberChecked = m_oProgress.CurrentResult.CheckedAnswers[0];
			}
			return iNumberChecked;
		}

		/// <summary>
		/// A question scores as correct only when the progress is bound to a test, at least one
		/// answer is checked and both answer lists have the same length and match position by
		/// position, so both lists must give option numbers in the same order.
		/// </summary>
		protected bool CheckForCorrectAnswer()
		{
			bool		bCorrect = false;
			if (TestProgress.BoundToTest)
			{
				int			iOptions;

				iOptions = m_oProgress.CurrentResult.CheckedAnswers.GetLength(0);
				if (iOptions == 0)
					return false;
				if (m_oQuestion.CorrectAnswers.GetLength(0)
					== m_oProgress.CurrentResult.CheckedAnswers.GetLength(0))
				{
					bCorrect = true;
					for (int i = 0; i < m_oQuestion.CorrectAnswers.GetLength(0); i++)
					{
						if (m_oQuestion.CorrectAnswers[i] != m_oProgress.CurrentResult.CheckedAnswers[i])
							bCorrect = false;
					}
				}
			}
			return bCorrect;
		}

		/// <summary>
		/// Assigning a question rebuilds the whole screen from it, so it needs m_oProgress and
		/// m_oLearner set beforehand.
		/// </summary>
		public CQuestion Question
		{
			get 
			{
				return m_oQuestion;
			}
			set 
			{
				m_oQuestion = value;
				// Entry 0 of the options is the question, so its text goes to lblQuestion and its
				// picture, if any, to picQuest.
				m_arrAnswerOptions = m_oQuestion.OptionsArray;
				lblQuestion.Text = m_arrAnswerOptions[0].OptionText;
				int iQuestionType = m_oQuestion.QuestionType;
				if (m_arrAnswerOptions[0].FlagPicture)
					PaintPicture(0);
				else
					picQuest.Image = null;
				// A positive question type means text answers: four always show, type 5 adds a
				// fifth and type 6 adds a fifth and a sixth. Zero or less means picture answers.
				if (iQuestionType > 0)
				{
					pnlPicBack1.Hide();
					pnlPicBack2.Hide();
					pnlPicBack3.Hide();
					pnlPicBack4.Hide();
					lblOp1.Show();
					lblOp2.Show();
					lblOp3.Show();
					lblOp4.Show();
					lblOp5.Hide();
					lblOp6.Hide();
					panelOp1.Show();
					panelOp2.Show();
					panelOp3.Show();
					panelOp4.Show();
					panelOp5.Hide();
					panelOp6.Hide();
					lblOp1.Text = m_arrAnswerOptions[1].OptionText;
					lblOp2.Text = m_arrAnswerOptions[2].OptionText;
					lblOp3.Text = m_arrAnswerOptions[3].OptionText;
					lblOp4.Text = m_arrAnswerOptions[4].OptionText;
					ReflectCheckedState(1);
					ReflectCheckedState(2);
					ReflectCheckedState(3);
					ReflectCheckedState(4);
					// Cases 5 and 6 share this branch, so option 5 shows for both types; the next
					// switch then adds option 6 for type 6 only.
					switch (iQuestionType)
					{
						case 5:
						case 6:
							lblOp5.Text = m_arrAnswerOptions[5].OptionText;
							lblOp5.Visible = true;
							panelOp5.Visible = true;
							ReflectCheckedState(5);
							break;
					}
					switch (iQuestionType)
					{
						case 6:
							lblOp6.Text = m_arrAnswerOptions[6].OptionText;
							lblOp6.Visible = true;
							panelOp6.Visible = true;
							ReflectCheckedState(6);
							break;
					}
				}
				else
				{
					lblOp1.Hide();
					lblOp2.Hide();
					lblOp3.Hide();
					lblOp4.Hide();
					lblOp5.Hide();
					lblOp6.Hide();
					panelOp1.Hide();
					panelOp2.Hide();
					panelOp3.Hide();
					panelOp4.Hide();
					panelOp5.Hide();
					panelOp6.Hide();
					// PicsType gives how many picture answers to draw, starting at option 1; for a
					// value of 1 or less no answer pictures are drawn. The frames are hidden first,
					// so those of a previous question with more pictures go, and each drawn
					// picture shows its own.
					pnlPicBack1.Hide();
					pnlPicBack2.Hide();
					pnlPicBack3.Hide();
					pnlPicBack4.Hide();
					if (m_oQuestion.PicsType > 1)
					{
						for (int i=0; i< m_oQuestion.PicsType; i++)
						{
							PaintPicture(i + 1);
						}
					}
				}
				// Rebuilt for every question because the instruction depends on how many correct
				// answers this question has.
				CompileMarkText();
				if (m_oProgress.BoundToTest)
				{
					ReflectFlaggedState(m_oProgress.CurrentResult.Flagged);
				}
				// The practice notice shows only for practice questions when the learner is not
				// licensed.
				if (m_oQuestion.Practice && !m_oLearner.Licenced)
				{
					lblPracticeText.Text = CLearner.QB.PracticeText;
					lblPracticeText.Show();
				}
				else
					lblPracticeText.Hide();
			}
		}

		public CTestProgress TestProgress
		{
			get 
			{
				return m_oProgress;
			}
			set 
			{
				m_oProgress		= value;
				// Subscribes QuestionHandler so that the progress object can tell the form where
				// it is in the test and which buttons to show.
				m_oProgress.m_dgQuestionEvent += new QuestionEventHandler(QuestionHandler);
			}
		}

		public CLearner Learner
		{
			get 
			{
				return m_oLearner;
			}
			set 
			{
				// Order matters here: TestProgress must be set before InitiateTest, because
				// InitiateTest reads it and assigns Question, and the Question setter reads both
				// fields.
				m_oLearner = value;
				toolTip1.Active = m_oLearner.Options.ToolTips;
				TestProgress = m_oLearner.CurrentProgress;
				m_bRepeatAttempt = false;
				if (m_oLearner.CurrentProgress.BoundToTest)
				{
					InitiateTest();
				}
			}
		}

		/// <summary>
		/// Lets a host preset the countdown in half-second ticks before Learner is assigned;
		/// InitiateTest keeps any nonzero value instead of starting a fresh allotment.
		/// </summary>
		public int TestTimerCounter 
		{
			get 
			{
				return m_iTestTimerCounter;
			}
			set 
			{
				m_iTestTimerCounter = value;
			}
		}

		/// <summary>
		/// Practice mode shows the help buttons and sets the counter to zero so that no countdown
		/// runs. A timed test hides them and, when the counter is zero, starts it at AllottedTime
		/// minutes times 60 seconds times two ticks, so 57 minutes gives 6840 ticks.
		/// </summary>
		private void InitiateTest()
		{
			lblTimer.BackColor = SystemColors.Control;
			if (TestProgress.Practice)
			{
				btnDSAText.Show();
				btnShowAnswer.Show();
				btnCheckAnswer.Show();
				m_iTestTimerCounter = 0;
				lblTimer.Text = "";
			}
			else
			{
				btnDSAText.Hide();
				btnShowAnswer.Hide();
				btnCheckAnswer.Hide();
				lblSection.Hide();
				if (m_iTestTimerCounter == 0)
				{
					m_iTestTimerCounter = CLearner.QB.AllottedTime * 60 * 2;
				}
			}
			// Loads the first question only after the counter and buttons are set up, so the first
			// redraw already reflects the mode.
			Question = TestProgress.GetNextQuestion();
			m_oLastResult = null;
			if (TestProgress.Practice)
				CLearner.QB.SupplySectionNameAndColour(Question.Id, lblSection);
			TestProgress.SupplyQuestionNoText(lblQuestText);
			TestProgress.SupplyQuestionHeaderText(lblName);
		}

		/// <summary>
		/// Makes sure the double-clicked option ends up checked: it sets the entry to true rather
		/// than toggling it, so the result does not depend on what the preceding click did. It then
		/// moves on through Next, or through Review when Next is hidden, as on the last question.
		/// </summary>
		private void DoubleClickToNext(
			int		iOption)
		{
			if (m_oLearner.Options.DoubleClickToNext)
			{
				ReverseSingleCheckedOption(iOption);
				m_oProgress.CurrentResult.CheckedArray[iOption - 1] = true;
				ReflectCheckedState(iOption);
				if (btnNext.Visible)
					btnNext_Click(this, new EventArgs());
				else
					btnReview_Click(this, new EventArgs());
			}
		}

		/// <summary>
		/// Returns true when navigation should be blocked. It also records in Complete whether the
		/// right number of answers is checked. With OmitCompletionCheck set, a wrong count never
		/// blocks.
		/// </summary>
		private bool IsQuestionRepeated()
		{
		//	If the number of checked options is wrong, the option to check
		//	complete before continuing has been chosen and this is the first pass,
		//	keep the current question on the screen
			if (m_oProgress.CurrentResult == null)
				m_bRepeatAttempt = false;
			else
			{
				if (CheckCorrectNumberOfOptions() < 0)
				{
					m_oProgress.CurrentResult.Complete = false;
					if (!m_oLearner.Options.OmitCompletionCheck)
					{
						// Alternates, so the first attempt with a wrong count blocks and flashes
						// the instruction, and a second attempt goes through; a third attempt
						// would block again.
						m_bRepeatAttempt = !m_bRepeatAttempt;
						if (m_bRepeatAttempt)
						{
							// Thirteen ticks flash txtMark for about six and a half seconds and
							// end on visible text, since 13 counts down to 0, an even number.
							m_iMarkTextFlashCounter = 13;
						}
					}
					else
						m_bRepeatAttempt = false;
				}
				else
				{
					m_oProgress.CurrentResult.Complete = true;
					m_bRepeatAttempt = false;
				}
			}
			return m_bRepeatAttempt;
		}

		/// <summary>
		/// Counts from 1 to 6 produce text; any other count leaves the previous question's text in
		/// place.
		/// </summary>
		protected void CompileMarkText()
		{
			if (m_oQuestion != null)
			{
				int i = m_oQuestion.CorrectAnswers.GetLength(0);
				switch (i)
				{
					case 1:
						m_sMarkText = "Mark one answer";
						break;
					case 2:
						m_sMarkText = "Mark two answers";
						break;
					case 3:
						m_sMarkText = "Mark three answers";
						break;
					case 4:
						m_sMarkText = "Mark four answers";
						break;
					case 5:
						m_sMarkText = "Mark five answers";
						break;
					case 6:
						m_sMarkText = "Mark six answers";
						break;
				}
				txtMark.Text = m_sMarkText;
			}
		}

		/// <summary>
		/// Builds the voice-over file name from the question's base name, a letter suffix for
		/// options 1 to 6 (none for the question itself) and the first two characters of
		/// VoiceOverLanguage. For example, option 2 with a language starting "en" plays
		/// VoiceOverFileName + "-b-en.wav", and option 0 plays VoiceOverFileName + "-en.wav".
		/// </summary>
		private void DoVoiceOver(
			int			iOption)
		{
		//	See if voice-over option has been selected
			if (m_oLearner.Options.VoiceOver)
			{
				if (m_oLearner.VoiceOver != null)
				{
					string sSuffix = "";
					if (iOption >= 0)
					{
						switch (iOption)
						{
							case 1:
								sSuffix = "-a";
								break;
							case 2:
								sSuffix = "-b";
								break;
							case 3:
								sSuffix = "-c";
								break;
							case 4:
								sSuffix = "-d";
								break;
							case 5:
								sSuffix = "-e";
								break;
							case 6:
								sSuffix = "-f";
								break;
						}
						// Substring(0, 2) needs VoiceOverLanguage to hold at least two characters.
						sSuffix = sSuffix + "-" + m_oLearner.VoiceOverLanguage.Substring(0, 2) + ".wav";

					//	Play the sound file
						string sFileName;
						sFileName = m_oQuestion.VoiceOverFileName + sSuffix;
						m_oLearner.VoiceOver.PlayAudio(sFileName);
					}
				}
			}
		}

		/// <summary>
		/// Plays sound data held in memory with the optional flags all off.
		/// </summary>
		public static int PlaySound(
			byte[]		audio,
			bool		bSynchronous,
			bool		bIgnoreErrors)
		{
			return PlaySound(audio, bSynchronous, bIgnoreErrors, false, false, false);
		}


		/// <summary>
		/// Each flag is a separate bit, so adding them works like combining them with OR. For
		/// example, asynchronous and looping gives 0x0004 + 0x0001 + 0x0008 = 0x000D. Memory
		/// playback is always included because the sound comes from the byte array.
		/// </summary>
		public static int PlaySound(
			byte[]		audio,
			bool		bSynchronous,
			bool		bIgnoreErrors,
			bool		bNoDefault,		// Default sound not played if file not found
			bool		bLoop,
			bool		bNoStop)
		{
			const int flag_async		= (int)SoundFlags.SND_ASYNC;
			const int flag_memory		= (int)SoundFlags.SND_MEMORY;
			const int flag_noDefault	= (int)SoundFlags.SND_NODEFAULT;
			const int flag_loop			= (int)SoundFlags.SND_LOOP;
			const int flag_noStop		= (int)SoundFlags.SND_NOSTOP;

			int iFlags = flag_memory;
			if (!bSynchronous)
				iFlags += flag_async;
			if (bNoDefault)
				iFlags += flag_noDefault;
			if (bLoop)
				iFlags += flag_loop;
			if (bNoStop)
				iFlags += flag_noStop;

			try
			{
				return(PlaySound(audio, IntPtr.Zero, iFlags));
			}
			catch (Exception e)
			{
				// With bIgnoreErrors set, any failure is reported as a return value of 0 instead
				// of an exception.
				if (bIgnoreErrors)
					return 0;
				else
					throw e;
			}
		}

		/// <summary>
		/// Plays a sound file found by name with the optional flags all off.
		/// </summary>
		public static int PlaySound(
			string		sSoundFile,
			bool		bSynchronous,
			bool		bIgnoreErrors)
		{
			return PlaySound(sSoundFile, bSynchronous, bIgnoreErrors, false, false, false);
		}

		/// <summary>
		/// A name that is not an existing file is searched for in order: the application folder,
		/// the same with .wav added, then a media folder under the parent of the system directory,
		/// plain and with .wav. The first match wins. If nothing matches and errors are ignored,
		/// the original name is passed on unchanged.
		/// </summary>
		public static int PlaySound(
			string		sSoundFile,
			bool		bSynchronous,
			bool		bIgnoreErrors,
			bool		bNoDefault,		// Default sound not played if file not found
			bool		bLoop,
			bool		bNoStop)
		{
			const int flag_async		= (int)SoundFlags.SND_ASYNC;
			const int flag_noDefault	= (int)SoundFlags.SND_NODEFAULT;
			const int flag_loop			= (int)SoundFlags.SND_LOOP;
			const int flag_noStop		= (int)SoundFlags.SND_NOSTOP;

		//	Prepare file path
			string sSysDir;
			if (!File.Exists(sSoundFile))
			{
				sSysDir = Directory.GetParent(Environment.SystemDirectory).FullName;
				// Adds a trailing backslash only when it is missing, so that the media path joins
				// correctly.
				if (sSysDir.Substring(sSysDir.Length - 1, 1) != "\\")
					sSysDir += "\\";
				if (File.Exists(Application.StartupPath + "\\" + sSoundFile))
					sSoundFile = Application.StartupPath + "\\" + sSoundFile;
				else if (File.Exists(Application.StartupPath + "\\" + sSoundFile + ".wav"))
					sSoundFile = Application.StartupPath + "\\" + sSoundFile + ".wav";
				else if (File.Exists(sSysDir + "media\\" + sSoundFile))
					sSoundFile = sSysDir + "media\\" + sSoundFile;
				else if (File.Exists(sSysDir +"media\\" + sSoundFile + ".wav"))
					sSoundFile = sSysDir +"media\\" + sSoundFile + ".wav";
				else if (!bIgnoreErrors)
					throw new FileNotFoundException("Sound file doesn't exist.");
			}

		//	Prepare sound flags
			int iFlags = 0;					// Synchronous is 0x0000
			// Synchronous playback is the zero value, so only the asynchronous case needs a bit.
			if (!bSynchronous)
				iFlags = flag_async;
			if (bNoDefault)
				iFlags += flag_noDefault;
			if (bLoop)
				iFlags += flag_loop;
			if (bNoStop)
				iFlags += flag_noStop;

			try
			{
				return sndPlaySoundA(sSoundFile, iFlags);
			}
			catch (Exception e)
			{
				if (bIgnoreErrors)
					return 0;
				else
					throw e;
			}
		}


		/// <summary>
		/// Plays a named sound with the flags built above; the string overload returns its int
		/// result unchanged.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint="sndPlaySoundA")]
			private static extern int sndPlaySoundA(
			string lpszSoundName, int uFlags);

		[DllImport("winmm.dll", EntryPoint="PlaySound")]
			private static extern int PlaySound(
			byte[] pszSound, IntPtr hMod, int fdwSound);

		/// <summary>
		/// The previous single answer is cleared before this option toggles, so a single-answer
		/// question behaves like a set of radio buttons while multi-answer questions toggle freely.
		/// </summary>
		private void picOp1_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(1);
			m_oProgress.CurrentResult.CheckedArray[0] = !m_oProgress.CurrentResult.CheckedArray[0];
			ReflectCheckedState(1);
		}

		/// <summary>
		/// Unchecks and repaints the option that is already checked on a single-answer question
		/// when a different one is clicked; clicking the same option is left to the caller's
		/// toggle, which then unchecks it.
		/// </summary>
		protected void ReverseSingleCheckedOption(int iOption)
		{
			int		iOtherOption = CheckCorrectNumberOfOptions();
			if (iOtherOption > 0 && iOtherOption != iOption)
			{
				m_oProgress.CurrentResult.CheckedArray[iOtherOption - 1] = false;
				ReflectCheckedState(iOtherOption);
			}
		}

		private void picOp2_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(2);
			m_oProgress.CurrentResult.CheckedArray[1] = !m_oProgress.CurrentResult.CheckedArray[1];
			ReflectCheckedState(2);
		}

		private void picOp3_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(3);
			m_oProgress.CurrentResult.CheckedArray[2] = !m_oProgress.CurrentResult.CheckedArray[2];
			ReflectCheckedState(3);
		}

		private void picOp4_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(4);
			m_oProgress.CurrentResult.CheckedArray[3] = !m_oProgress.CurrentResult.CheckedArray[3];
			ReflectCheckedState(4);
		}

		private void panelOp1_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(1);
			m_oProgress.CurrentResult.CheckedArray[0] = !m_oProgress.CurrentResult.CheckedArray[0];
			ReflectCheckedState(1);
		}

		private void panelOp2_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(2);
			m_oProgress.CurrentResult.CheckedArray[1] = !m_oProgress.CurrentResult.CheckedArray[1];
			ReflectCheckedState(2);
		}

		private void panelOp3_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(3);
			m_oProgress.CurrentResult.CheckedArray[2] = !m_oProgress.CurrentResult.CheckedArray[2];
			ReflectCheckedState(3);
		}

		private void panelOp4_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(4);
			m_oProgress.CurrentResult.CheckedArray[3] = !m_oProgress.CurrentResult.CheckedArray[3];
			ReflectCheckedState(4);
		}

		private void panelOp5_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(5);
			m_oProgress.CurrentResult.CheckedArray[4] = !m_oProgress.CurrentResult.CheckedArray[4];
			ReflectCheckedState(5);
		}

		private void panelOp6_Click(object sender, System.EventArgs e)
		{
			ReverseSingleCheckedOption(6);
			m_oProgress.CurrentResult.CheckedArray[5] = !m_oProgress.CurrentResult.CheckedArray[5];
			ReflectCheckedState(6);
		}

		/// <summary>
		/// Ticks every 500 ms. Each tick first advances the mark-text flash, then the test
		/// countdown.
		/// </summary>
		private void timerText_Tick(object sender, System.EventArgs e)
		{
			if (m_iMarkTextFlashCounter > 0)
			{
				if ((--m_iMarkTextFlashCounter &  0x1) == 0)
				{
					txtMark.Text = m_sMarkText;
				}
				else
				{
					txtMark.Text = "";
				}
			}
			if (m_iTestTimerCounter > 0)
			{
				// Two ticks make a second, so for example 250 ticks gives 250 / 120 = 2 minutes
				// and 250 % 120 / 2 = 5 seconds, shown as "2:05".
				int iMinutes = m_iTestTimerCounter / 120;
				int iSeconds = m_iTestTimerCounter % 120 / 2;
				m_sTestTimerText = "Time remaining " + iMinutes
					+ ":" + iSeconds.ToString("D2");
				lblTimer.BackColor = SystemColors.Control;
				// Even ticks always write the time. Odd ticks blank it only within the last
				// WarningTrigger seconds, since that limit is doubled into ticks, so the display
				// blinks only near the end.
				if ((m_iTestTimerCounter & 0x1) == 0)
				{
					lblTimer.Text = m_sTestTimerText;
				}
				else
				{
					if (m_iTestTimerCounter <= CLearner.QB.WarningTrigger * 2)
						lblTimer.Text = "";
				}
				// The counter reaches zero just once, so the question on screen is scored, TimedOut
				// set and m_evTimeout raised a single time; after that the countdown branch stops
				// running.
				if (--m_iTestTimerCounter == 0)
				{
					if (m_oProgress.CurrentResult != null)
						m_oProgress.CurrentQuestionResult = CheckForCorrectAnswer();
					m_oProgress.TimedOut = true;
					if (m_evTimeout != null)
					{
						m_evTimeout(this, e);
					}
				}
			}
		}

		/// <summary>
		/// Scores the current result and hands it to the learner's error list before moving on. A
		/// null next question leaves the current one on screen.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if (!IsQuestionRepeated())
			{
				if (m_oProgress.CurrentResult != null)
				{
					m_oProgress.CurrentResult.Correct = this.CheckForCorrectAnswer();
					m_oLastResult = m_oProgress.CurrentResult;
					m_oLearner.AddToQuestionsInError(m_oLastResult);
				}
				CQuestion oQuestion = m_oProgress.GetNextQuestion();
				if (oQuestion != null)
				{
					Question = oQuestion;
					TestProgress.SupplyQuestionNoText(lblQuestText);
					if (TestProgress.Practice)
					{
						CLearner.QB.SupplySectionNameAndColour(Question.Id, lblSection);
						// In practice mode the countdown is zero, so lblTimer is free to show the
						// score of the question just left.
						if (m_oLearner.Options.ScoreLastQuestion)
							m_oLastResult.SupplyResultTextAndColor(lblTimer);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors btnNext_Click but moves backwards, and does not pass the result to
		/// AddToQuestionsInError.
		/// </summary>
		private void btnPrev_Click(object sender, System.EventArgs e)
		{
			if (!IsQuestionRepeated())
			{
				if (m_oProgress.CurrentResult != null)
				{
					m_oProgress.CurrentResult.Correct = this.CheckForCorrectAnswer();
					m_oLastResult = m_oProgress.CurrentResult;
				}
				CQuestion oQuestion = m_oProgress.GetPreviousQuestion();
				if (oQuestion != null)
				{
					Question = oQuestion;
					TestProgress.SupplyQuestionNoText(lblQuestText);
					if (TestProgress.Practice)
					{
						CLearner.QB.SupplySectionNameAndColour(Question.Id, lblSection);
						if (m_oLearner.Options.ScoreLastQuestion)
							m_oLastResult.SupplyResultTextAndColor(lblTimer);
					}
				}
			}
		}

		/// <summary>
		/// Raises the review event before it stores the current question's correctness in
		/// CurrentQuestionResult and hands the result to the learner's error list.
		/// </summary>
		private void btnReview_Click(object sender, System.EventArgs e)
		{
			if (!IsQuestionRepeated())
			{
				if (m_evReview != null)
				{
					m_evReview(this, e);
				}
				if (m_oProgress.CurrentResult != null)
				{
					m_oProgress.CurrentQuestionResult = CheckForCorrectAnswer();
					m_oLearner.AddToQuestionsInError(m_oProgress.CurrentResult);
				}
			}
		}

		/// <summary>
		/// Sets which buttons show from the progress state. Without a test, only Review shows. In
		/// review, search or sequence mode, only Prev and Next show. In a running test, Flag and
		/// Review always show and Prev and Next follow the position, while moving past the end goes
		/// straight to review.
		/// </summary>
		private void QuestionHandler(object sender, AutoTestEventArgs qe)
		{
			if (!TestProgress.BoundToTest)
			{
				btnPrev.Hide();
				btnNext.Hide();
				btnFlag.Hide();
				btnReview.Show();
			}
			else if (TestProgress.Review || TestProgress.Search || TestProgress.Sequence)
			{
				btnPrev.Show();
				btnNext.Show();
				btnFlag.Hide();
				btnReview.Hide();
			}
			else
			{
				btnFlag.Show();
				btnReview.Show();
				// Before the start only Prev is hidden, and Next keeps whatever visibility it
				// already had.
				if (qe.BeforeStart)
					btnPrev.Hide();
				else if (qe.AtStart)
				{
					btnPrev.Hide();
					btnNext.Show();
				}
				else if (qe.AtEnd)
				{
					btnNext.Hide();
					btnPrev.Show();
				}
				else if (qe.AfterEnd)
					this.btnReview_Click(sender, qe);
				else
				{
					btnPrev.Show();
					btnNext.Show();
				}
			}
		}

        /// <summary>
        /// Press and hold: the verdict shows while the mouse button is down and MouseUp restores
        /// the normal label.
        /// </summary>
        private void btnCheckAnswer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        	if (CheckForCorrectAnswer())
        	{
        		btnCheckAnswer.BackColor = Color.LightGreen;
        		btnCheckAnswer.Text = "RIGHT";
        	}
        	else
        	{
        		btnCheckAnswer.BackColor = Color.Red;
        		btnCheckAnswer.Text = "WRONG";
        	}
        }

        private void btnCheckAnswer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			btnCheckAnswer.BackColor = SystemColors.HighlightText;
        	btnCheckAnswer.Text = "Check answer";
        }

        /// <summary>
        /// Starts at 1 to skip the question entry. Holding the button paints each option's correct
        /// state, and MouseUp repaints the learner's own choices.
        /// </summary>
        private void btnShowAnswer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			for (int i = 1; i < m_arrAnswerOptions.GetLength(0); i++)
			{
				if (m_arrAnswerOptions[i] != null)
					ReflectCorrectState(i);
			}
        }

        private void btnShowAnswer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			for (int i = 1; i < m_arrAnswerOptions.GetLength(0); i++)
			{
				if (m_arrAnswerOptions[i] != null)
					ReflectCheckedState(i);
			}
        }

        /// <summary>
        /// Joins the non-empty help items one per line, then converts the line breaks to carriage
        /// return plus newline so that the multiline TextBox shows them as separate lines. The text
        /// shows only while the button is held.
        /// </summary>
        private void btnDSAText_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        	CQuestionHelp oHelp = m_oQuestion.QuestionHelp;
        	string[] arrHelp = oHelp.HelpItems;
        	string sHelp = "";
        	for (int i = 0; i < oHelp.NumberOfItems; i++)
        	{
				if (arrHelp[i] != "")
					sHelp += (arrHelp[i] + '\n');
			}
			sHelp = sHelp.Replace("\n", "\r\n");
        	txtDSAText.Visible = true;
        	txtDSAText.Text = sHelp;
        }

        private void btnDSAText_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			txtDSAText.Visible = false;
        }

        private void FormQuest_Closed(object sender, System.EventArgs e)
        {
			if (m_evClosed != null)
				m_evClosed(this, e);
        }

		/// <summary>
		/// Fills the host's client area, so the form must already be placed inside a parent control
		/// when it loads; Parent is dereferenced here without a check.
		/// </summary>
		private void FormQuest_Load(object sender, System.EventArgs e)
		{
			Size = Parent.ClientSize;
			toolTip1.SetToolTip(btnDSAText, "Click and hold to see the guidance notes on this question");
			toolTip1.SetToolTip(btnShowAnswer, "Click and hold to see the correct answer to this question");
			toolTip1.SetToolTip(btnCheckAnswer, "Click and hold to see whether you have chosen the right answer to this question");
			toolTip1.SetToolTip(lblSection, "The DSA section and the question number within the section");
			toolTip1.SetToolTip(btnPrev, "Takes you back to the previous question");
			toolTip1.SetToolTip(btnNext, "Takes you on to the next question");
			toolTip1.SetToolTip(btnFlag, "Marks this question so you can easily return to it later");
			toolTip1.SetToolTip(btnReview, "Takes you to a screen to monitor and control your progress through the test");
			toolTip1.SetToolTip(panelOp1, "Click to choose this answer: click again to cancel");
			toolTip1.SetToolTip(panelOp2, "Click to choose this answer: click again to cancel");
			toolTip1.SetToolTip(panelOp3, "Click to choose this answer: click again to cancel");
			toolTip1.SetToolTip(panelOp4, "Click to choose this answer: click again to cancel");
			toolTip1.SetToolTip(panelOp5, "Click to choose this answer: click again to cancel");
			toolTip1.SetToolTip(panelOp6, "Click to choose this answer: click again to cancel");
			toolTip1.SetToolTip(lblQuestion, "Click to hear voice-over if available and optioned");
			toolTip1.SetToolTip(lblOp1, "Click to hear voice-over if available and optioned");
			toolTip1.SetToolTip(lblOp2, "Click to hear voice-over if available and optioned");
			toolTip1.SetToolTip(lblOp3, "Click to hear voice-over if available and optioned");
			toolTip1.SetToolTip(lblOp4, "Click to hear voice-over if available and optioned");
			toolTip1.SetToolTip(lblOp5, "Click to hear voice-over if available and optioned");
			toolTip1.SetToolTip(lblOp6, "Click to hear voice-over if available and optioned");
		}

		/// <summary>
		/// Needs a current result, since the flag is stored on it; the button image is then swapped
		/// to match.
		/// </summary>
		private void btnFlag_Click(object sender, System.EventArgs e)
		{
			m_oProgress.CurrentResult.Flagged = !m_oProgress.CurrentResult.Flagged;
			ReflectFlaggedState(m_oProgress.CurrentResult.Flagged);
		}

		private void panelOp1_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(1);
		}

		private void panelOp2_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(2);
		}

		private void panelOp3_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(3);
		}

		private void panelOp4_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(4);
		}

		private void panelOp5_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(5);
		}

		private void panelOp6_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(6);
		}

		private void picOp1_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(1);
		}

		private void picOp2_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(2);
		}

		private void picOp3_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(3);
		}

		private void picOp4_DoubleClick(object sender, System.EventArgs e)
		{
			DoubleClickToNext(4);
		}

		/// <summary>
		/// The ear cursor is loaded from Images/ear.cur on each mouse entry, and only when
		/// voice-over is switched on; MouseLeave restores the default cursor under the same
		/// condition.
		/// </summary>
		private void lblQuestion_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblQuestion.Cursor = new Cursor("Images/ear.cur");
		}

		private void lblQuestion_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblQuestion.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Option 0 reads the question itself aloud, with no letter suffix in the file name.
		/// </summary>
		private void lblQuestion_Click(object sender, System.EventArgs e)
		{
			DoVoiceOver(0);
		}

		private void lblOp1_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp1.Cursor = new Cursor("Images/ear.cur");
		}

		private void lblOp1_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp1.Cursor = Cursors.Default;
		}

		private void lblOp1_Click(object sender, System.EventArgs e)
		{
			DoVoiceOver(1);
		}

		private void lblOp2_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp2.Cursor = new Cursor("Images/ear.cur");
		}

		private void lblOp2_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp2.Cursor = Cursors.Default;
		}

		private void lblOp2_Click(object sender, System.EventArgs e)
		{
			DoVoiceOver(2);
		}

		private void lblOp3_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp3.Cursor = new Cursor("Images/ear.cur");
		}

		private void lblOp3_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp3.Cursor = Cursors.Default;
		}

		private void lblOp3_Click(object sender, System.EventArgs e)
		{
			DoVoiceOver(3);
		}

		private void lblOp4_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp4.Cursor = new Cursor("Images/ear.cur");
		}

		private void lblOp4_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp4.Cursor = Cursors.Default;
		}

		private void lblOp4_Click(object sender, System.EventArgs e)
		{
			DoVoiceOver(4);
		}

		private void lblOp5_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp5.Cursor = new Cursor("Images/ear.cur");
		}

		private void lblOp5_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp5.Cursor = Cursors.Default;
		}

		private void lblOp5_Click(object sender, System.EventArgs e)
		{
			DoVoiceOver(5);
		}

		private void lblOp6_MouseEnter(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp6.Cursor = new Cursor("Images/ear.cur");
		}

		private void lblOp6_MouseLeave(object sender, System.EventArgs e)
		{
			if (m_oLearner.Options.VoiceOver)
				lblOp6.Cursor = Cursors.Default;
		}

		private void lblOp6_Click(object sender, System.EventArgs e)
		{
			DoVoiceOver(6);
		}

		/// <summary>
		/// Raised from btnReview_Click, and so also when QuestionHandler reports that the learner
		/// has moved past the end.
		/// </summary>
		public event ReviewEventHandler m_evReview;
		/// <summary>
		/// Raised when the form closes, passing the form as sender.
		/// </summary>
		public event ClosedEventHandler m_evClosed;
		/// <summary>
		/// Raised once by timerText_Tick when the countdown reaches zero, after TimedOut has been
		/// set on the progress.
		/// </summary>
		public event TimeoutEventHandler m_evTimeout;
	}
}
