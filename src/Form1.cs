/*
 * Gives one window over the question bank held by a CLearner. Setting Learner loads the bank's
 * file map and lists the question XML files and bitmap pictures on disk. The buttons then group,
 * search and preview questions, compare files on disk with the bank, rename recordings, and pack
 * audio and pictures. Folder paths are relative to the current directory. Most handlers read the
 * shared CLearner.QB, m_oBank or m_lnr, so Learner must be set before they run. One FormQuest
 * preview window is reused and is dropped when it raises its review or closed event.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace AutoTest {
	public class Form1 : System.Windows.Forms.Form {
		private System.Windows.Forms.TextBox txtNoOfQuests;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnAudioFileNames;
		private System.Windows.Forms.Button btnGroups;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListBox lbUsedGroups;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox lbGroup;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.CheckBox chbCase;
		private System.Windows.Forms.ListBox lbMatches;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox chbWhole;
		private System.Windows.Forms.CheckBox chbQuestion;
		private System.Windows.Forms.CheckBox chbOptions;
		private System.Windows.Forms.CheckBox chbHelp;
		private System.Windows.Forms.TextBox txtKeys;
		
		/// <summary>
		/// The constructor sizes for these lists are only starting capacities, not limits.
		/// </summary>
		private ArrayList m_arrFileNames = new ArrayList(900);
		private ArrayList m_arrAudioFileNames = new ArrayList(7000);
		private ArrayList m_arrPics = new ArrayList(500);
		/// <summary>
		/// Maps a three-digit group string to an ArrayList of the CQuestion objects in that group;
		/// btnGroups_Click fills it.
		/// </summary>
		private Hashtable m_htGroups = new Hashtable();
		private CQuestionBank m_oBank;
		private CTest m_test = new CTest();
		/// <summary>
		/// Holds the single preview window, or null when none is open; the event handlers reset it.
		/// </summary>
		private FormQuest m_formQuest;
		private System.Windows.Forms.TextBox txtNoOfFiles;
		private System.Windows.Forms.Label label6;
		private CLearner m_lnr;
		private System.Windows.Forms.ListBox lbOrphanFiles;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ListBox lbOrphanPics;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnShowOrphans;
		private System.Windows.Forms.TextBox txtNoOfPics;
		private System.Windows.Forms.Label lblNoOfPics;
		private System.Windows.Forms.ListBox lbFileName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnCheckAudio;
		private System.Windows.Forms.Button btnPackageAudio;
		private System.Windows.Forms.Button btnPackageImages;
		private System.Windows.Forms.Button btnVideo;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public Form1() {
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.txtNoOfQuests = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnAudioFileNames = new System.Windows.Forms.Button();
			this.btnGroups = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chbHelp = new System.Windows.Forms.CheckBox();
			this.chbOptions = new System.Windows.Forms.CheckBox();
			this.chbQuestion = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.lbMatches = new System.Windows.Forms.ListBox();
			this.chbWhole = new System.Windows.Forms.CheckBox();
			this.chbCase = new System.Windows.Forms.CheckBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.txtKeys = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.lbGroup = new System.Windows.Forms.ListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lbUsedGroups = new System.Windows.Forms.ListBox();
			this.txtNoOfFiles = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.lbOrphanFiles = new System.Windows.Forms.ListBox();
			this.label7 = new System.Windows.Forms.Label();
			this.lbOrphanPics = new System.Windows.Forms.ListBox();
			this.label8 = new System.Windows.Forms.Label();
			this.txtNoOfPics = new System.Windows.Forms.TextBox();
			this.lblNoOfPics = new System.Windows.Forms.Label();
			this.btnShowOrphans = new System.Windows.Forms.Button();
			this.lbFileName = new System.Windows.Forms.ListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCheckAudio = new System.Windows.Forms.Button();
			this.btnPackageAudio = new System.Windows.Forms.Button();
			this.btnPackageImages = new System.Windows.Forms.Button();
			this.btnVideo = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtNoOfQuests
			// 
			this.txtNoOfQuests.Location = new System.Drawing.Point(80, 8);
			this.txtNoOfQuests.Name = "txtNoOfQuests";
			this.txtNoOfQuests.Size = new System.Drawing.Size(56, 20);
			this.txtNoOfQuests.TabIndex = 6;
			this.txtNoOfQuests.Text = "total no of questions";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 7;
			this.label1.Text = "No of questions";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnAudioFileNames
			// 
			this.btnAudioFileNames.Location = new System.Drawing.Point(160, 8);
			this.btnAudioFileNames.Name = "btnAudioFileNames";
			this.btnAudioFileNames.Size = new System.Drawing.Size(96, 23);
			this.btnAudioFileNames.TabIndex = 8;
			this.btnAudioFileNames.Text = "Audio Filenames";
			this.btnAudioFileNames.Click += new System.EventHandler(this.btnAudioFileNames_Click);
			// 
			// btnGroups
			// 
			this.btnGroups.Location = new System.Drawing.Point(40, 96);
			this.btnGroups.Name = "btnGroups";
			this.btnGroups.Size = new System.Drawing.Size(75, 24);
			this.btnGroups.TabIndex = 9;
			this.btnGroups.Text = "Compile";
			this.btnGroups.Click += new System.EventHandler(this.btnGroups_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chbHelp);
			this.groupBox2.Controls.Add(this.chbOptions);
			this.groupBox2.Controls.Add(this.chbQuestion);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.lbMatches);
			this.groupBox2.Controls.Add(this.chbWhole);
			this.groupBox2.Controls.Add(this.chbCase);
			this.groupBox2.Controls.Add(this.btnSearch);
			this.groupBox2.Controls.Add(this.txtKeys);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.lbGroup);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.lbUsedGroups);
			this.groupBox2.Location = new System.Drawing.Point(8, 80);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(368, 400);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Question Groups";
			// 
			// chbHelp
			// 
			this.chbHelp.Location = new System.Drawing.Point(272, 136);
			this.chbHelp.Name = "chbHelp";
			this.chbHelp.Size = new System.Drawing.Size(48, 24);
			this.chbHelp.TabIndex = 12;
			this.chbHelp.Text = "Help";
			// 
			// chbOptions
			// 
			this.chbOptions.Location = new System.Drawing.Point(176, 136);
			this.chbOptions.Name = "chbOptions";
			this.chbOptions.Size = new System.Drawing.Size(64, 24);
			this.chbOptions.TabIndex = 11;
			this.chbOptions.Text = "Options";
			// 
			// chbQuestion
			// 
			this.chbQuestion.Checked = true;
			this.chbQuestion.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbQuestion.Location = new System.Drawing.Point(88, 136);
			this.chbQuestion.Name = "chbQuestion";
			this.chbQuestion.Size = new System.Drawing.Size(72, 24);
			this.chbQuestion.TabIndex = 10;
			this.chbQuestion.Text = "Question";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(216, 160);
			this.label5.Name = "label5";
			this.label5.TabIndex = 9;
			this.label5.Text = "Matches";
			// 
			// lbMatches
			// 
			this.lbMatches.Location = new System.Drawing.Point(216, 184);
			this.lbMatches.Name = "lbMatches";
			this.lbMatches.Size = new System.Drawing.Size(120, 173);
			this.lbMatches.TabIndex = 8;
			this.lbMatches.DoubleClick += new System.EventHandler(this.lbGroup_DoubleClick);
			// 
			// chbWhole
			// 
			this.chbWhole.Location = new System.Drawing.Point(200, 104);
			this.chbWhole.Name = "chbWhole";
			this.chbWhole.Size = new System.Drawing.Size(136, 24);
			this.chbWhole.TabIndex = 7;
			this.chbWhole.Text = "Match whole words";
			// 
			// chbCase
			// 
			this.chbCase.Location = new System.Drawing.Point(88, 104);
			this.chbCase.Name = "chbCase";
			this.chbCase.TabIndex = 6;
			this.chbCase.Text = "Match case";
			// 
			// btnSearch
			// 
			this.btnSearch.BackColor = System.Drawing.SystemColors.Control;
			this.btnSearch.Location = new System.Drawing.Point(152, 24);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(160, 24);
			this.btnSearch.TabIndex = 5;
			this.btnSearch.Text = "Look for words";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// txtKeys
			// 
			this.txtKeys.Location = new System.Drawing.Point(88, 72);
			this.txtKeys.Name = "txtKeys";
			this.txtKeys.Size = new System.Drawing.Size(256, 20);
			this.txtKeys.TabIndex = 4;
			this.txtKeys.Text = "";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(88, 160);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 16);
			this.label4.TabIndex = 3;
			this.label4.Text = "Group";
			// 
			// lbGroup
			// 
			this.lbGroup.HorizontalScrollbar = true;
			this.lbGroup.Location = new System.Drawing.Point(88, 184);
			this.lbGroup.Name = "lbGroup";
			this.lbGroup.Size = new System.Drawing.Size(112, 173);
			this.lbGroup.TabIndex = 2;
			this.lbGroup.DoubleClick += new System.EventHandler(this.lbGroup_DoubleClick);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Used";
			// 
			// lbUsedGroups
			// 
			this.lbUsedGroups.Location = new System.Drawing.Point(16, 72);
			this.lbUsedGroups.Name = "lbUsedGroups";
			this.lbUsedGroups.Size = new System.Drawing.Size(56, 290);
			this.lbUsedGroups.Sorted = true;
			this.lbUsedGroups.TabIndex = 0;
			this.lbUsedGroups.DoubleClick += new System.EventHandler(this.lbUsedGroups_DoubleClick);
			// 
			// txtNoOfFiles
			// 
			this.txtNoOfFiles.Location = new System.Drawing.Point(80, 40);
			this.txtNoOfFiles.Name = "txtNoOfFiles";
			this.txtNoOfFiles.Size = new System.Drawing.Size(56, 20);
			this.txtNoOfFiles.TabIndex = 11;
			this.txtNoOfFiles.Text = "No of files";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 40);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 23);
			this.label6.TabIndex = 7;
			this.label6.Text = "No of files";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbOrphanFiles
			// 
			this.lbOrphanFiles.Location = new System.Drawing.Point(392, 88);
			this.lbOrphanFiles.Name = "lbOrphanFiles";
			this.lbOrphanFiles.Size = new System.Drawing.Size(120, 173);
			this.lbOrphanFiles.TabIndex = 12;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(392, 72);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 16);
			this.label7.TabIndex = 13;
			this.label7.Text = "Orphan files";
			// 
			// lbOrphanPics
			// 
			this.lbOrphanPics.Location = new System.Drawing.Point(392, 312);
			this.lbOrphanPics.Name = "lbOrphanPics";
			this.lbOrphanPics.Size = new System.Drawing.Size(120, 212);
			this.lbOrphanPics.TabIndex = 14;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(392, 280);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(120, 24);
			this.label8.TabIndex = 15;
			this.label8.Text = "Orphan pics/Missing audio";
			// 
			// txtNoOfPics
			// 
			this.txtNoOfPics.Location = new System.Drawing.Point(216, 40);
			this.txtNoOfPics.Name = "txtNoOfPics";
			this.txtNoOfPics.Size = new System.Drawing.Size(48, 20);
			this.txtNoOfPics.TabIndex = 16;
			this.txtNoOfPics.Text = "textBox1";
			// 
			// lblNoOfPics
			// 
			this.lblNoOfPics.Location = new System.Drawing.Point(152, 40);
			this.lblNoOfPics.Name = "lblNoOfPics";
			this.lblNoOfPics.Size = new System.Drawing.Size(56, 23);
			this.lblNoOfPics.TabIndex = 7;
			this.lblNoOfPics.Text = "No of pics";
			this.lblNoOfPics.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnShowOrphans
			// 
			this.btnShowOrphans.Location = new System.Drawing.Point(416, 8);
			this.btnShowOrphans.Name = "btnShowOrphans";
			this.btnShowOrphans.Size = new System.Drawing.Size(96, 24);
			this.btnShowOrphans.TabIndex = 17;
			this.btnShowOrphans.Text = "Show orphans";
			this.btnShowOrphans.Click += new System.EventHandler(this.btnShowOrphans_Click);
			// 
			// lbFileName
			// 
			this.lbFileName.ColumnWidth = 100;
			this.lbFileName.Location = new System.Drawing.Point(8, 16);
			this.lbFileName.Name = "lbFileName";
			this.lbFileName.Size = new System.Drawing.Size(144, 472);
			this.lbFileName.TabIndex = 1;
			this.lbFileName.DoubleClick += new System.EventHandler(this.lbFileName_DoubleClick);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lbFileName);
			this.groupBox1.Location = new System.Drawing.Point(536, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(160, 496);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "XML file map";
			// 
			// btnCheckAudio
			// 
			this.btnCheckAudio.Location = new System.Drawing.Point(416, 40);
			this.btnCheckAudio.Name = "btnCheckAudio";
			this.btnCheckAudio.Size = new System.Drawing.Size(96, 23);
			this.btnCheckAudio.TabIndex = 18;
			this.btnCheckAudio.Text = "Check audio";
			this.btnCheckAudio.Click += new System.EventHandler(this.btnCheckAudio_Click);
			// 
			// btnPackageAudio
			// 
			this.btnPackageAudio.Location = new System.Drawing.Point(288, 40);
			this.btnPackageAudio.Name = "btnPackageAudio";
			this.btnPackageAudio.Size = new System.Drawing.Size(96, 24);
			this.btnPackageAudio.TabIndex = 19;
			this.btnPackageAudio.Text = "Package audio";
			this.btnPackageAudio.Click += new System.EventHandler(this.btnPackageAudio_Click);
			// 
			// btnPackageImages
			// 
			this.btnPackageImages.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPackageImages.Location = new System.Drawing.Point(288, 8);
			this.btnPackageImages.Name = "btnPackageImages";
			this.btnPackageImages.Size = new System.Drawing.Size(96, 24);
			this.btnPackageImages.TabIndex = 20;
			this.btnPackageImages.Text = "Package images";
			this.btnPackageImages.Click += new System.EventHandler(this.btnPackageImages_Click);
			// 
			// btnVideo
			// 
			this.btnVideo.Location = new System.Drawing.Point(704, 24);
			this.btnVideo.Name = "btnVideo";
			this.btnVideo.TabIndex = 21;
			this.btnVideo.Text = "Video...";
			this.btnVideo.Click += new System.EventHandler(this.btnVideo_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScrollMargin = new System.Drawing.Size(500, 500);
			this.ClientSize = new System.Drawing.Size(784, 533);
			this.ControlBox = false;
			this.Controls.Add(this.btnVideo);
			this.Controls.Add(this.btnPackageImages);
			this.Controls.Add(this.btnPackageAudio);
			this.Controls.Add(this.btnCheckAudio);
			this.Controls.Add(this.btnShowOrphans);
			this.Controls.Add(this.txtNoOfPics);
			this.Controls.Add(this.txtNoOfFiles);
			this.Controls.Add(this.txtNoOfQuests);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.lbOrphanPics);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lbOrphanFiles);
			this.Controls.Add(this.btnGroups);
			this.Controls.Add(this.btnAudioFileNames);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.lblNoOfPics);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Manage AutoTest groups and map";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The setter loads the bank first because the listings and later handlers rely on m_oBank
		/// and m_lnr being set; the order of the three calls has no other dependency.
		/// </summary>
		public CLearner Learner {
			set {
				m_lnr = value;
				CompileXMLFileMap();
				GetQuestionFileNames();
				GetPicsFileNames();
			}
			get {return m_lnr;}
		}

		/// <summary>
		/// Builds a fresh CQuestionBank from the learner's bank file each time. The question count
		/// shown comes from the shared CLearner.QB, not from m_oBank.
		/// </summary>
		private void CompileXMLFileMap() {
			m_oBank = new CQuestionBank();
			m_oBank.FileName = m_lnr.QuestionBankFile;
			m_oBank.CreateFromXML();
			txtNoOfQuests.Text = CLearner.QB.TotalNoOfQuestions.ToString();
			ListBox.ObjectCollection items = lbFileName.Items;
			items.Clear();
			m_oBank.DisplayMapInListBox(lbFileName);
		}

		private void GetQuestionFileNames()
		{
			m_arrFileNames.Clear();
			// The entries keep the "Quest/" prefix, so later comparisons see relative paths rather
			// than bare names.
			string[] xmlPaths = Directory.GetFiles("Quest/", "*.xml");
			foreach ( string path in xmlPaths )	{
				if (!File.Exists(path)) {
					MessageBox.Show(path + " does not exist");
				}
				else {
					m_arrFileNames.Add(path);
				}
			}
			m_arrFileNames.Sort();
			txtNoOfFiles.Text = m_arrFileNames.Count.ToString();
		}

		/// <summary>
		/// Collects the bare names of the voice-over wav files that match the expected naming
		/// pattern, then sorts them for btnCheckAudio_Click.
		/// </summary>
		private void GetAudioFileNames()
		{
			bool fail = false;
			const string VOICEOVER="VoiceOver";
			m_arrAudioFileNames.Clear();
			if ( !Directory.Exists("VoiceOver") ) {
				try {
					throw new Exception("VoiceOver Directory not present");
				}
				catch (Exception ex) {
					MessageBox.Show(ex.Message);
					fail = true;
				}
			}
			if ( !fail )
			{
				Cursor.Current = Cursors.WaitCursor;
				string[] wavPaths = Directory.GetFiles(VOICEOVER, "*.wav");
				foreach ( string wavPath in wavPaths )
				{
					// Counts dashes with a search starting at index 1. The path starts with
					// "VoiceOver/", so no dash is missed, and the loop ends when IndexOf returns
					// -1.
					int noOfDashes = 0;
					int pos = 0;
					while (pos>=0)
					{
						pos = wavPath.IndexOf('-',pos+1);
						if (pos>0) noOfDashes++;
					}
					
					// Strips "VoiceOver/" (the nine letters plus the separator) to leave the bare
					// file name.
					string fileName = wavPath.Remove(0,VOICEOVER.Length+1);
					bool exp = ( fileName.Substring(0,2)=="xx" ||
						fileName.Substring(0,2)=="xy" ||
						fileName.Substring(0,2)=="yy" );
					// Example: "ab1234-en.wav" has one dash and is kept, and "xx12-34-en.wav" has
					// two dashes and a listed prefix and is kept. "ab12-34-en.wav" is skipped.
					if (noOfDashes==1 || (noOfDashes==2 && exp!=false) ) {
						if (!File.Exists(wavPath)) {
							MessageBox.Show(wavPath + " does not exist");
						}
						else {
							m_arrAudioFileNames.Add(fileName);
						}
					}
				}
				m_arrAudioFileNames.Sort();
				txtNoOfFiles.Text = m_arrAudioFileNames.Count.ToString();
				Cursor.Current = Cursors.Default;
			}
		}

		private void GetPicsFileNames()
		{
			m_arrPics.Clear();
			string[] bmpPaths = Directory.GetFiles("pics/", "*.bmp");
			foreach ( string path in bmpPaths )	{
				if (!File.Exists(path)) {
					MessageBox.Show(path + " does not exist");
				}
				else {
					m_arrPics.Add(path);
				}
			}
			m_arrPics.Sort();
			txtNoOfPics.Text = m_arrPics.Count.ToString();
		}

		/// <summary>
		/// Does nothing for a null question. The preview's MDI parent is this form's grandparent
		/// control, so this form must be hosted two levels inside an MDI form. Each call attaches a
		/// new CTestProgress in full-sequence mode to the learner before the learner is handed to
		/// the preview.
		/// </summary>
		private void DisplayQuestion(CQuestion question) {
			if (question != null ) {
				if ( m_formQuest == null ) {
					m_formQuest = new FormQuest();
					m_formQuest.MdiParent = (Form)Parent.Parent;
					m_formQuest.m_evReview += new ReviewEventHandler(this.ReviewRequested);
					m_formQuest.m_evClosed += new ClosedEventHandler(this.TestHasClosed);
				}

				CTestProgress tp = new CTestProgress();
				m_lnr.CurrentProgress = tp;
				tp.FullSequence = true;
				m_formQuest.Learner = m_lnr;
				m_formQuest.Question = question;
				m_formQuest.ControlBox = true;
				m_formQuest.WindowState = FormWindowState.Normal;
				m_formQuest.Show();
			}
		}

		/// <summary>
		/// File.CreateText replaces any earlier lists. Each file starts with a header line,
		/// followed by one list item per line.
		/// </summary>
		private void WriteListsToFiles(ListBox lbOrphans, ListBox lbVoids) {
			StreamWriter swOrphans = null;
			StreamWriter swVoids = null;
			try {
				ListBox.ObjectCollection orphans = lbOrphans.Items;
				ListBox.ObjectCollection voids = lbVoids.Items;
				string pathOrphans = @"c:\AutoTest\Orphans.csv";
				string pathVoids = @"c:\AutoTest\Voids.csv";

				swOrphans = File.CreateText(pathOrphans);
				swVoids = File.CreateText(pathVoids);
				swOrphans.WriteLine("ORPHANS");
				swVoids.WriteLine("VOIDS");
				for (int i=0;i<orphans.Count;i++)
					swOrphans.WriteLine(orphans[i]);
				for (int i=0;i<voids.Count;i++)
					swVoids.WriteLine(voids[i]);
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message);
			}
			finally {
				if (swOrphans != null) swOrphans.Close();
				if (swVoids != null) swVoids.Close();
			}
		}

		/// <summary>
		/// Closes the preview and forgets it, so the next DisplayQuestion builds a new one.
		/// </summary>
		private void ReviewRequested(object sender, EventArgs ea) {
			if ( m_formQuest != null ) 
			{
				m_formQuest.Close();
				m_formQuest = null;
			}
		}

		private void TestHasClosed(object sender, EventArgs ea) {
			if ( m_formQuest != null )
				m_formQuest = null;
		}

		/// <summary>
		/// Renames each wav in the Audio folder. Example: "ab1234_A01.wav" keeps characters 0 to 5,
		/// drops character 6, and adds "01" because character 7 is not Q, which gives
		/// "Audio/ab123401-en.wav". "ab1234_Q.wav" becomes "Audio/ab1234-en.wav". If the target
		/// name already exists, the file is left unchanged.
		/// </summary>
		private void btnAudioFileNames_Click(object sender, System.EventArgs e) {
			Cursor.Current = Cursors.WaitCursor;
			if ( Directory.Exists("Audio") )
			{
				string[] wavPaths = Directory.GetFiles("Audio/", "*.wav");
				foreach ( string path in wavPaths )	{
					if (!File.Exists(path)) {
						MessageBox.Show(path + " does not exist");
					}
					else {
						string pathWithoutAudio = Path.GetFileName(path);

						string fileName = "Audio/";
						fileName += pathWithoutAudio.Substring(0,2);
						fileName += pathWithoutAudio.Substring(2,4);
						// The test ignores case. When it fails, characters 8 and 9 are read, so
						// the name needs at least ten characters.
						if ( String.Compare(pathWithoutAudio.Substring(7,1),"Q",true) != 0 )
							fileName += pathWithoutAudio.Substring(8,2);
						fileName += "-en.wav";
						if (File.Exists(fileName))
						{
							MessageBox.Show(fileName + " exists already");
						}
						else 
						{
							try 
							{
								File.Move(path,fileName);
								File.SetCreationTime(fileName,DateTime.Now);
								File.Delete(path);
							}
							catch (System.Exception ex)
							{
								MessageBox.Show(fileName + " :new file creation fails, because " + ex.Message);
							}
						}
					}
				}
			}
			Cursor.Current = Cursors.Default;
		}

		private void btnGroups_Click(object sender, System.EventArgs e) {
			m_htGroups.Clear();
			// fill the hashtable for groups
			CQuestion[] questList = CLearner.QB.FullQuestionArray;
			foreach ( CQuestion question in questList ) {
				int grp = question.QuestionGroup;
				// The "d3" format pads with zeros, for example group 7 becomes "007", so the
				// sorted list box orders groups numerically up to 999.
				string strGrp = grp.ToString("d3");
				ArrayList questions = (ArrayList)m_htGroups[strGrp];
				if ( questions == null ) {
					questions = new ArrayList();
					m_htGroups.Add(strGrp,questions);
				}
				questions.Add(question);
			}
			{
				ListBox.ObjectCollection items = lbUsedGroups.Items;
				items.Clear();
				ICollection grpNos = m_htGroups.Keys;
				string[] arr = new string[grpNos.Count];
				grpNos.CopyTo(arr,0);
				foreach ( string grp in arr )
					items.Add(grp);
			}
		}

		/// <summary>
		/// Lists the question ids of the chosen group as Id.Text, the form that lbGroup_DoubleClick
		/// parses back with CQuestionId.CreateFromText.
		/// </summary>
		private void lbUsedGroups_DoubleClick(object sender, System.EventArgs e) {
			string selItem = (string)lbUsedGroups.SelectedItem;
			if ( selItem != null ) {
				ListBox.ObjectCollection items = lbGroup.Items;
				items.Clear();
				ArrayList questList = (ArrayList)m_htGroups[selItem];
				foreach ( CQuestion question in questList ) {
					items.Add(question.Id.Text);
				}
			}
		}

		/// <summary>
		/// Shared by lbGroup and lbMatches. Items in lbMatches are the id text followed by two
		/// spaces and the group number.
		/// </summary>
		private void lbGroup_DoubleClick(object sender, System.EventArgs e) {
			ListBox lb = (ListBox)sender;
			string selItem = (string)lb.SelectedItem;
			if ( selItem != null ) {
				CQuestionId key = CQuestionId.CreateFromText(selItem);
				CQuestion question = CLearner.QB.GetQuestion(key);
				DisplayQuestion(question);
			}
		}

		private void btnSearch_Click(object sender, System.EventArgs e) {
			// Split(null) splits on any whitespace. Repeated spaces yield empty entries, and empty
			// input yields one empty key, all of which are passed to SearchForTextMatches.
			string[] keyWords = txtKeys.Text.Split(null);
			ListBox.ObjectCollection items = lbMatches.Items;
			items.Clear();
			CQuestion[] questList = CLearner.QB.FullQuestionArray;
			foreach ( CQuestion question in questList ) {
				if ( question.SearchForTextMatches ( keyWords, chbQuestion.Checked, 
					chbOptions.Checked, chbHelp.Checked, chbCase.Checked, chbWhole.Checked  ) )
				{
					items.Add(question.Id.Text + "  " + question.QuestionGroup.ToString("d3"));
				}
			}
		}

		/// <summary>
		/// Unlike DisplayQuestion, this binds the new progress to m_test and shows the preview
		/// without a fixed question.
		/// </summary>
		private void btnTestStart_Click(object sender, System.EventArgs e) {
			if ( m_test != null )
			{
				if ( m_formQuest == null ) {
					m_formQuest = new FormQuest();
					m_formQuest.MdiParent = (Form)Parent.Parent;
					m_formQuest.m_evReview += new ReviewEventHandler(this.ReviewRequested);
					m_formQuest.m_evClosed += new ClosedEventHandler(this.TestHasClosed);
				}
			
				CTestProgress tp = new CTestProgress();
				tp.BindToTest(m_test);
				m_lnr.CurrentProgress = tp;
				tp.FullSequence = true;
				m_formQuest.Learner = m_lnr;
				m_formQuest.Show();
			}
			else {
				MessageBox.Show("No test available");
			}
		}

		/// <summary>
		/// Needs m_oBank, which exists only after Learner is set. The lists are written to CSV
		/// after they are filled, so the files match the screen.
		/// </summary>
		private void btnShowOrphans_Click(object sender, System.EventArgs e) {
			m_oBank.DisplayUnusedResources(m_arrFileNames,m_arrPics,lbOrphanFiles,lbOrphanPics);
			WriteListsToFiles(lbOrphanFiles,lbOrphanPics);
		}

		private void lbFileName_DoubleClick(object sender, System.EventArgs e) {
			string selItem = (string)lbFileName.SelectedItem;
			if ( selItem != null ) {
				CQuestionId key = CQuestionId.CreateFromText(selItem);
				CQuestion question = CLearner.QB.GetQuestion(key);
				DisplayQuestion(question);
			}
		}

		/// <summary>
		/// Reloads the wav names first so the check sees the current folder. The results go into
		/// the same two list boxes that the orphan report uses.
		/// </summary>
		private void btnCheckAudio_Click(object sender, System.EventArgs e) {
			GetAudioFileNames();
			m_oBank.DisplayAudioResources(m_lnr, m_arrAudioFileNames, lbOrphanFiles,lbOrphanPics);

		}

		/// <summary>
		/// Appends each wav file's bytes to one output file and records its offset and length under
		/// its lowercase bare name. Example: a 1000-byte file at offset 0 is followed by the next
		/// file at offset 1000. The index is then serialized with the learner's voice-over
		/// language.
		/// </summary>
		private void btnPackageAudio_Click(object sender, System.EventArgs e) {
			// Creates a binary file with the audio units, "aa00001.bin"
			FileStream fWrite = null;
			int noOfFiles = 0;
			const string VOICEOVER="VoiceOver";
			CVoiceOver VO = m_lnr.VoiceOver;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// The listing is taken before the output is created, and the exact ".wav" test
				// below also excludes ".bin", so the output is never packed into itself. Names
				// with other letter case, such as ".WAV", are skipped.
				string[] filePaths = Directory.GetFiles(VOICEOVER);
				fWrite = File.Create(VOICEOVER + "/aa00001.bin");
				VO.Clear();
				foreach ( string wavPath in filePaths )	{
					if ( Path.GetExtension(wavPath)  != ".wav" ) 
						continue;

					if (!File.Exists(wavPath)) {
						MessageBox.Show(wavPath + " does not exist");
                    }
					else
					{
						noOfFiles++;
						txtNoOfFiles.Text = noOfFiles.ToString();
						FileStream fRead = File.OpenRead(wavPath);
						long len = fRead.Length;
						long pos = fWrite.Position;
						BinaryReader br = new BinaryReader(fRead);
						// The int cast limits each packed file to int.MaxValue bytes.
						byte[] buffer = br.ReadBytes((int)len);
						fRead.Close();
						fWrite.Write(buffer,0,(int)len);
						CAudioUnit unit = new CAudioUnit(pos,len);
						string wavFile = Path.GetFileName(wavPath).ToLower();
						VO.Add(wavFile,unit);
					}
				}
				VO.Language = m_lnr.VoiceOverLanguage;
				VO.Serialize();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (fWrite != null) fWrite.Close();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Packs every file in the pics folder except its own ".bin" output, in the same offset and
		/// length way as btnPackageAudio_Click. Here the index key is the lowercase relative path,
		/// for example "pics/x.bmp", not the bare name.
		/// </summary>
		private void btnPackageImages_Click(object sender, System.EventArgs e) {
			FileStream fWrite = null;
			int noOfFiles = 0;
			CPictureGallery PG = m_lnr.PictureGallery;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				const string PICS="pics";
				string[] filePaths = Directory.GetFiles(PICS + "/");
				fWrite = File.Create(PICS + "/aardvark1.bin");
				PG.Clear();
				foreach ( string picPath in filePaths )	{
					if (picPath.EndsWith(".bin"))
						continue;
					if (!File.Exists(picPath)) {
						MessageBox.Show(picPath + " does not exist");
                    }
					else
					{
						noOfFiles++;
						txtNoOfFiles.Text = noOfFiles.ToString();
						FileStream fRead = File.OpenRead(picPath);
						long len = fRead.Length;
						long pos = fWrite.Position;
						BinaryReader br = new BinaryReader(fRead);
						byte[] buffer = br.ReadBytes((int)len);
						fRead.Close();
						fWrite.Write(buffer,0,(int)len);
						CPicture pic = new CPicture(pos,len);
						string picFile = picPath.ToLower();
						PG.Add(picFile,pic);
					}
				}
				PG.Serialize();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (fWrite != null) fWrite.Close();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Shown modally with this form as owner, so this form waits until the dialog closes.
		/// </summary>
		private void btnVideo_Click(object sender, System.EventArgs e) {
			FormVideoSetup fv = new FormVideoSetup();
			fv.ShowDialog(this);
		}

		private void Form1_Load(object sender, System.EventArgs e) {
			toolTip1.Active = true;
			toolTip1.SetToolTip(this.btnPackageAudio,"Packages the voice over files into a pair of aggregate files");
			toolTip1.SetToolTip(this.btnAudioFileNames,"Converts voice-over file names from DSA to Velsanex");
		}
	}
}
