/*
 * Runs the main window that hosts every screen of a driving-theory practice program as MDI
 * children, plus the toolbar that switches between them. The constructor shows an entry form; its
 * logon event leads to OnLogon, which loads the question bank, voice-over and picture gallery,
 * then creates the remaining child forms and wires their events back to handlers here. All screens
 * share one CLearner object (m_oLearner), and CLearner.QB holds the question bank for use
 * elsewhere. Most handlers hide the active child, give the learner to the target form and show it.
 * Closing the window can offer a last review of wrong answers, then saves the learner with
 * BinaryFormatter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
//
// Added this to use File class:
//
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
namespace AutoTest
{
    /// <summary>
    /// Main MDI window of the application.
    /// </summary>
    public class FormMain : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Used by the Information button to open the local HTML home page; SynchronizingObject is
        /// set to this form in InitializeComponent.
        /// </summary>
        private System.Diagnostics.Process processIE;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnInformation;
        private System.Windows.Forms.Button btnQuestionBank;
        private System.Windows.Forms.Button btnMockTest;
        private System.Windows.Forms.Button btnProgress;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.Button btnHazardPerception;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These child forms, from m_formTests to m_formFailTest, are created together in
        /// CreateChildForms after a successful logon and are reused, hidden and shown, instead of
        /// being recreated.
        /// </summary>
        private FormTests m_formTests;
        private FormReview m_formReview;
        private FormQuest m_formQuest;
        private FormQuestBank m_formQuestBank;
        private FormHistory m_formHistory;
        /// <summary>
        /// Created lazily on the first admin click of the Information button and kept for later
        /// clicks.
        /// </summary>
        private Form1 m_formAdmin;
        private FormEndTest m_formEndTest;
        private FormFailTest m_formFailTest;
        /// <summary>
        /// Exists only while the logon screen is showing; OnLogon closes it and sets it to null
        /// once a learner is accepted.
        /// </summary>
        private FormLogon m_formLogon;
        /// <summary>
        /// Created in the constructor and closed and nulled in OnLogon when it is no longer needed.
        /// </summary>
        private FormEntry m_formEntry;
        private Welcome m_formWelcome;
        /// <summary>
        /// Created lazily by the Hazard perception button; it is disposed and nulled if it cannot
        /// be activated.
        /// </summary>
        private formDSAClips m_formDSAClips;
        //
        // Added this declaration to refer to
        // the CLearner object:
        //
        private CLearner m_oLearner;
        //
        // Added this declaration to hold the
        // Question Bank:
        //
        private CQuestionBank m_oQuestionBank;
        //
        // Added this declaration to store an image.
        //
        private System.Drawing.Image m_im;		
        //
        // Added this constructor to display
        // the entry page:
        //
        public FormMain()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The entry form's logon event goes to OnLogon, the same handler the logon form uses,
            // so every later step of start-up begins from there.
            m_formEntry = new FormEntry();
            m_formEntry.MdiParent = this;
            m_formEntry.m_evLogon += new LogonEventHandler(OnLogon);
            m_formEntry.Show();
        }	
        //
        // Added the following code to clean up any resources being used.
        //
        protected override void Dispose( bool disposing )
        {
            // Only managed components are released, and only on an explicit Dispose; the finalizer
            // path goes straight to the base class.
            if( disposing )
            {				
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            //
            // Added this to set the current visual style.
            //
            System.Windows.Forms.Application.EnableVisualStyles();
            //
            // Added this to handle mouse clicks
            // properly.
            //
            System.Windows.Forms.Application.DoEvents();			
            //
            // Add this to run our code.
            //
            System.Windows.Forms.Application.Run( new FormMain() );
        }		
        #region Windows Form Designer generated code
        //
        // Since this is a GUI program (it's operation
        // relies on user responses), methods in the designer
        // generated code are called when the program runs.
        //
        //
        // Start by initializing the form component:
        //
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMain));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.processIE = new System.Diagnostics.Process();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnInformation = new System.Windows.Forms.Button();
            this.btnQuestionBank = new System.Windows.Forms.Button();
            this.btnMockTest = new System.Windows.Forms.Button();
            this.btnProgress = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.btnHazardPerception = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // processIE
            // 
            this.processIE.SynchronizingObject = this;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.PaleGreen;
            this.panel1.Controls.Add(this.btnInformation);
            this.panel1.Controls.Add(this.btnQuestionBank);
            this.panel1.Controls.Add(this.btnMockTest);
            this.panel1.Controls.Add(this.btnProgress);
            this.panel1.Controls.Add(this.btnOptions);
            this.panel1.Controls.Add(this.btnHazardPerception);
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(792, 56);
            this.panel1.TabIndex = 2;
            this.panel1.Visible = false;
            // 
            // btnInformation
            // 
            this.btnInformation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnInformation.BackgroundImage")));
            this.btnInformation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnInformation.ForeColor = System.Drawing.Color.Red;
            this.btnInformation.Image = ((System.Drawing.Image)(resources.GetObject("btnInformation.Image")));
            this.btnInformation.Location = new System.Drawing.Point(8, 8);
            this.btnInformation.Name = "btnInformation";
            this.btnInformation.Size = new System.Drawing.Size(96, 40);
            this.btnInformation.TabIndex = 0;
            this.btnInformation.Click += new System.EventHandler(this.btnInformation_Click);
            this.btnInformation.MouseEnter += new System.EventHandler(this.btnInformation_MouseEnter);
            this.btnInformation.MouseLeave += new System.EventHandler(this.btnInformation_MouseLeave);
            // 
            // btnQuestionBank
            // 
            this.btnQuestionBank.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnQuestionBank.BackgroundImage")));
            this.btnQuestionBank.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuestionBank.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnQuestionBank.ForeColor = System.Drawing.Color.Red;
            this.btnQuestionBank.Image = ((System.Drawing.Image)(resources.GetObject("btnQuestionBank.Image")));
            this.btnQuestionBank.Location = new System.Drawing.Point(112, 8);
            this.btnQuestionBank.Name = "btnQuestionBank";
            this.btnQuestionBank.Size = new System.Drawing.Size(104, 40);
            this.btnQuestionBank.TabIndex = 0;
            this.btnQuestionBank.Click += new System.EventHandler(this.btnQuestionBank_Click);
            this.btnQuestionBank.MouseEnter += new System.EventHandler(this.btnQuestionBank_MouseEnter);
            this.btnQuestionBank.MouseLeave += new System.EventHandler(this.btnQuestionBank_MouseLeave);
            // 
            // btnMockTest
            // 
            this.btnMockTest.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMockTest.BackgroundImage")));
            this.btnMockTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMockTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnMockTest.ForeColor = System.Drawing.Color.Red;
            this.btnMockTest.Image = ((System.Drawing.Image)(resources.GetObject("btnMockTest.Image")));
            this.btnMockTest.Location = new System.Drawing.Point(224, 8);
            this.btnMockTest.Name = "btnMockTest";
            this.btnMockTest.Size = new System.Drawing.Size(104, 40);
            this.btnMockTest.TabIndex = 0;
            this.btnMockTest.Click += new System.EventHandler(this.btnMockTest_Click);
            this.btnMockTest.MouseEnter += new System.EventHandler(this.btnMockTest_MouseEnter);
            this.btnMockTest.MouseLeave += new System.EventHandler(this.btnMockTest_MouseLeave);
            // 
            // btnProgress
            // 
            this.btnProgress.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnProgress.BackgroundImage")));
            this.btnProgress.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnProgress.ForeColor = System.Drawing.Color.Red;
            this.btnProgress.Image = ((System.Drawing.Image)(resources.GetObject("btnProgress.Image")));
            this.btnProgress.Location = new System.Drawing.Point(336, 8);
            this.btnProgress.Name = "btnProgress";
            this.btnProgress.Size = new System.Drawing.Size(104, 40);
            this.btnProgress.TabIndex = 0;
            this.btnProgress.Click += new System.EventHandler(this.btnProgress_Click);
            this.btnProgress.MouseEnter += new System.EventHandler(this.btnProgress_MouseEnter);
            this.btnProgress.MouseLeave += new System.EventHandler(this.btnProgress_MouseLeave);
            // 
            // btnOptions
            // 
            this.btnOptions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOptions.BackgroundImage")));
            this.btnOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnOptions.ForeColor = System.Drawing.Color.Red;
            this.btnOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnOptions.Image")));
            this.btnOptions.Location = new System.Drawing.Point(448, 8);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(104, 40);
            this.btnOptions.TabIndex = 0;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            this.btnOptions.MouseEnter += new System.EventHandler(this.btnOptions_MouseEnter);
            this.btnOptions.MouseLeave += new System.EventHandler(this.btnOptions_MouseLeave);
            // 
            // btnHazardPerception
            // 
            this.btnHazardPerception.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnHazardPerception.BackgroundImage")));
            this.btnHazardPerception.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHazardPerception.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnHazardPerception.ForeColor = System.Drawing.Color.Red;
            this.btnHazardPerception.Image = ((System.Drawing.Image)(resources.GetObject("btnHazardPerception.Image")));
            this.btnHazardPerception.Location = new System.Drawing.Point(560, 8);
            this.btnHazardPerception.Name = "btnHazardPerception";
            this.btnHazardPerception.Size = new System.Drawing.Size(104, 40);
            this.btnHazardPerception.TabIndex = 0;
            this.btnHazardPerception.Click += new System.EventHandler(this.btnHazardPerception_Click);
            this.btnHazardPerception.MouseEnter += new System.EventHandler(this.btnHazardPerception_MouseEnter);
            this.btnHazardPerception.MouseLeave += new System.EventHandler(this.btnHazardPerception_MouseLeave);
            // 
            // btnExit
            // 
            this.btnExit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExit.BackgroundImage")));
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnExit.ForeColor = System.Drawing.Color.Red;
            this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.Location = new System.Drawing.Point(672, 8);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(104, 40);
            this.btnExit.TabIndex = 0;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.btnExit.MouseEnter += new System.EventHandler(this.btnExit_MouseEnter);
            this.btnExit.MouseLeave += new System.EventHandler(this.btnExit_MouseLeave);
            // 
            // FormMain
            // 
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(792, 568);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.Name = "FormMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AutoTest - driving theory practice";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMain_Closing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        //
        // This method hides the current child window, if it exists:
        //
        private void HideCurrentChild()
        {
            // Only the active child is hidden, so callers can show another child without ending up
            // with two screens on top of each other.
            if (this.ActiveMdiChild != null)
            {
                this.ActiveMdiChild.Hide();
            }
        }
        // This method creates all the child windows:
        //
        private void CreateChildForms()
        {
            // Called once from OnLogon after the learner and CLearner.QB are set; none of these
            // forms is shown here, and their events are subscribed before any user action can
            // raise them.
            m_formWelcome = new Welcome();
            m_formWelcome.MdiParent = this;
            m_formReview = new FormReview();
            m_formReview.MdiParent = this;
            m_formReview.m_evReviewAll += new ReviewAllEventHandler(ReviewAllRequested);
            m_formReview.m_evReviewIncomplete += new ReviewIncompleteEventHandler(ReviewIncompleteRequested);
            m_formReview.m_evReviewFlagged += new ReviewFlaggedEventHandler(ReviewFlaggedRequested);
            m_formReview.m_evEndTest += new EndTestEventHandler(EndTestRequested);
            m_formTests = new FormTests();
            m_formTests.MdiParent = this;
            m_formTests.m_evStartTest += new StartTestHandler(StartTestRequested);
            m_formTests.m_evResumeTest += new ResumeTestHandler(ResumeTestRequested);
            m_formHistory = new FormHistory();
            m_formHistory.MdiParent = this;
            m_formHistory.m_evRepeatTest += new RepeatTestEventHandler(RepeatTestRequested);
            m_formHistory.m_evReviewErrors += new ReviewErrorsEventHandler(ReviewErrorsRequested);
            m_formQuest = new FormQuest();
            m_formQuest.MdiParent = this;
            // The question form is sized to the parent's client area.
            m_formQuest.Size = ClientSize;
            m_formQuestBank = new FormQuestBank();
            m_formQuestBank.MdiParent = this;
            m_formQuest.m_evTimeout += new TimeoutEventHandler(TestTimedOut);
            m_formQuest.m_evReview += new ReviewEventHandler(TestReviewRequested);
            m_formQuestBank.m_evStartTest += new StartTestHandler(StartTestRequested);
            m_formQuestBank.m_evResumeTest += new ResumeTestHandler(ResumeTestRequested);
            m_formQuestBank.m_evDisplay += new DisplayEventHandler(DisplayRequested);
            m_formEndTest = new FormEndTest();
            m_formEndTest.MdiParent = this;
            m_formEndTest.m_evRepeatTest += new RepeatTestEventHandler(RepeatTestRequested);
            m_formEndTest.m_evReviewErrors += new ReviewErrorsEventHandler(ReviewErrorsRequested);
            m_formFailTest = new FormFailTest();
            m_formFailTest.MdiParent = this;
            m_formFailTest.m_evRepeatTest += new RepeatTestEventHandler(RepeatTestRequested);
            m_formFailTest.m_evReviewErrors += new ReviewErrorsEventHandler(ReviewErrorsRequested);
        }
        //
        // Event handlers for events raised from child forms:
        //
        private void StartTestRequested(object sender, EventArgs e)
        {
            // Shared by the Tests and Question bank forms. The form is given the learner again
            // before each Show so that it reads the learner's current state.
            HideCurrentChild();
            m_formQuest.Learner = m_oLearner;
            m_formQuest.Show();
        }
        private void ResumeTestRequested(object sender, EventArgs e)
        {
            // With no current progress to resume, nothing happens and the current screen stays
            // visible.
            if (m_oLearner.CurrentProgress != null)
            {
                HideCurrentChild();
                m_formQuest.Learner = m_oLearner;
                m_formQuest.Show();
            }
        }
        /// <summary>
        /// A timeout ends the test exactly as a user request would, including the pass or fail
        /// screen.
        /// </summary>
        private void TestTimedOut(object sender, EventArgs e)
        {
            EndTestRequested(sender, e);
        }
        private void TestReviewRequested(object sender, EventArgs e)
        {
            // The review screen opens only for progress tied to a test; otherwise the question
            // screen stays as it is.
            if (m_oLearner.CurrentProgress.BoundToTest)
            {
                HideCurrentChild();
                m_formReview.Learner = m_oLearner;
                m_formReview.Show();
            }
        }
        private void ReviewAllRequested(object sender, EventArgs e)
        {
            HideCurrentChild();
            // The three review handlers differ only in which sequence flag they set on the current
            // progress before the question form is shown again.
            m_oLearner.CurrentProgress.FullSequence = true;
            m_formQuest.Learner = m_oLearner;
            m_formQuest.Show();
        }
        private void ReviewIncompleteRequested(object sender, EventArgs e)
        {
            HideCurrentChild();
            m_oLearner.CurrentProgress.IncompleteSequence = true;
            m_formQuest.Learner = m_oLearner;
            m_formQuest.Show();
        }
        private void ReviewFlaggedRequested(object sender, EventArgs e)
        {
            HideCurrentChild();
            m_oLearner.CurrentProgress.FlaggedSequence = true;
            m_formQuest.Learner = m_oLearner;
            m_formQuest.Show();
        }
        private void EndTestRequested(object sender, EventArgs e)
        {
            // The test timer is reset first. AddToHistory must run before LastProgress is read,
            // because the pass or fail choice depends on the entry it records.
            m_formQuest.TestTimerCounter = 0;
            HideCurrentChild();
            m_oLearner.AddToHistory();
            // A passed test shows the end-of-test form; anything else shows the fail form. Both
            // raise the same repeat and review-errors events.
            if (m_oLearner.LastProgress.Pass)
            {
                m_formEndTest.Learner = m_oLearner;
                m_formEndTest.Show();
            }
            else
            {
                m_formFailTest.Learner = m_oLearner;
                m_formFailTest.Show();
            }
        }
        private void ReturnToWelcomeRequested(object sender, AutoTestEventArgs e)
        {
            // Raised by the hazard perception clips form. The test timer is reset and the welcome
            // screen is shown.
            m_formQuest.TestTimerCounter = 0;
            HideCurrentChild();
            m_formWelcome.Show();
        }
        /// <summary>
        /// Load does nothing; start-up work waits for the logon event instead.
        /// </summary>
        private void FormMain_Load(object sender, System.EventArgs e)
        {
        }
        private void ReviewErrorsRequested(object sender, AutoTestEventArgs e)
        {
            // The history index from the event selects the test. A null result changes nothing and
            // leaves the current screen showing.
            CTestProgress oTestProgress = m_oLearner.RetrieveErrorReviewProgressFromHistory(e.HistoryIndex);
            if (oTestProgress != null)
            {
                HideCurrentChild();
                m_oLearner.CurrentProgress = oTestProgress;
                m_formQuest.Learner = m_oLearner;
                m_formQuest.Show();
            }
        }
        private void RepeatTestRequested(object sender, AutoTestEventArgs e)
        {
            HideCurrentChild();
            // The progress from the chosen history entry is loaded into the learner, and the
            // question form then picks it up through Learner.
            m_oLearner.RetrieveProgressFromHistory(e.HistoryIndex);
            m_formQuest.Learner = m_oLearner;
            m_formQuest.Show();
        }
        /// <summary>
        /// Handles both the entry form and the logon form. A null learner means the logon screen
        /// should be shown. A non-null learner starts loading data, and any failure closes the main
        /// window.
        /// </summary>
        private void OnLogon(object sender, AutoTestEventArgs e)
        {
            //
            // This method controls logon, and calls everything
            // else going forward:
            //
            //
            // This local variable is used as a
            // flag to control initialisation according to which
            // user has logged on.
            //
            bool bProceed = true;
            // The wait cursor stays on for the whole of loading and is restored in the finally
            // block, whatever the outcome.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The entry form is closed first, so only the logon form is left, and its own
                // logon event comes back here.
                if (e.Learner == null) // Logon was abandoned...
                {
                    //
                    // Hide the entry form if it is current,
                    // then
                    // create the logon form and handle OnLogon
                    // event:
                    //
                    if (m_formEntry != null)
                    {
                        m_formEntry.Close();
                        m_formEntry = null;
                    }
                    m_formLogon = new FormLogon();
                    m_formLogon.MdiParent = this;
                    m_formLogon.Show();
                    // The handler is attached after Show; the form raises the event only on user
                    // action, so no logon can be missed in between.
                    m_formLogon.m_evLogon += new LogonEventHandler(OnLogon);
                }
                else
                {
                    //
                    // ...Otherwise e.Learner should be good:
                    //
                    // Copy it here:
                    //
                    m_oLearner = e.Learner;
                    //
                    // Logon form is no longer needed:
                    //
                    if (m_formLogon != null)
                    {
                        // Both start-up forms are closed and nulled so that this branch, and later
                        // code, never touch a closed form.
                        m_formLogon.Close();
                        m_formLogon = null;
                    }
                    //
                    // Entry form is no longer needed:
                    //
                    if (m_formEntry != null)
                    {
                        m_formEntry.Close();
                        m_formEntry = null;
                    }
                    //
                    // Handle initialisation
                    // depending on which user has logged on...
                    //
                    if (bProceed)
                    {
                        //
                        // Initialise the question bank:
                        //
                        //
                        // Because all operations are performed
                        // on m_oQuestionBank, we first store a reference
                        // to it in CLearner's static:
                        //
                        bProceed = false;
                        // For this password the bank is built from the XML file and serialized,
                        // and the voice-over and picture gallery are created fresh with Admin set,
                        // instead of being deserialized.
                        if (m_oLearner.Password == "B A C H")
                        {
                            m_oQuestionBank = new CQuestionBank();
                            m_oQuestionBank.FileName = m_oLearner.QuestionBankFile;
                            // If the XML load fails, bProceed stays false and the window closes
                            // further down.
                            if (m_oQuestionBank.CreateFromXML())
                            {
                                // The static must be set before CreateChildForms and before
                                // Weightings is sized, because both of those use CLearner.QB.
                                CLearner.QB = m_oQuestionBank;
                                m_oQuestionBank.Serialize();
                                m_oLearner.VoiceOver = new CVoiceOver();
                                m_oLearner.VoiceOver.Language = m_oLearner.VoiceOverLanguage;
                                m_oLearner.VoiceOver.Admin = true;
                                m_oLearner.PictureGallery = new CPictureGallery();
                                m_oLearner.PictureGallery.Admin = true;
                                // This panel is also shown later under bProceed; showing it twice
                                // does no harm.
                                panel1.Show();
                                bProceed = true;
                            }
                        }
                        else // non-Admin logon
                        {
                            //
                            // For a non-Admin logon the question bank is
                            // deserialized from file. For Admin logon the QB
                            // is created from XML file on each logon in this class.
                            //
                            m_oQuestionBank = CQuestionBank.Deserialize(m_oLearner.QuestionBankFile);
                            // A null result means the bank file could not be read; bProceed then
                            // stays false and the window closes.
                            if (m_oQuestionBank != null)
                            {
                                //
                                // This line changed so that the reference of
                                // the question bank is set to the deserialised
                                // object, rather than creating a new one:
                                //
                                CLearner.QB = m_oQuestionBank;
                                // Set to true here so that the gallery check below can turn it
                                // back to false if loading fails.
                                bProceed = true;
                                //
                                // Deserialize voiceover
                                //
                                m_oLearner.VoiceOver = CVoiceOver.Deserialize(m_oLearner.VoiceOverLanguage);
                                //
                                // Deserialize picture gallery
                                //
                                if (bProceed)
                                {
                                    // A missing gallery is reported to the user and blocks
                                    // start-up; no such check is made on the voice-over above.
                                    m_oLearner.PictureGallery = CPictureGallery.Deserialize();
                                    if (m_oLearner.PictureGallery == null)
                                    {
                                        MessageBox.Show("Cannot deserialize picture gallery");
                                        bProceed = false;
                                    }
                                }
                            }

                        }
                        // Reached with true only when the question bank, and for ordinary users
                        // the gallery, loaded without trouble.
                        if (bProceed)
                        {
                            //
                            // We are clear to proceed to
                            // the main user interface so bring
                            // up the welcome screen:
                            //
                            panel1.Show();
                            //
                            // Initialise the effect of tooltips setting:
                            //
                            if (m_oLearner.Options.ToolTips == true)
                            {
                                // Tooltips are turned on and set only if the learner's options ask
                                // for them; otherwise toolTip1 keeps its designer defaults.
                                toolTip1.Active = true;
                                toolTip1.SetToolTip(btnInformation, "Opens your web browser with information about the program and the theory test");
                                toolTip1.SetToolTip(btnQuestionBank, "Gives you access to the full DSA question bank for learning and revision");
                                toolTip1.SetToolTip(btnMockTest, "Lets you do tests just like the real thing");
                                toolTip1.SetToolTip(btnProgress, "Records your test results and reports on your progress");
                                toolTip1.SetToolTip(btnOptions, "Lets you choose how you want to work with the questions");
                                toolTip1.SetToolTip(btnHazardPerception, "Lets you work with official HP practice clips, if installed");
                                toolTip1.SetToolTip(btnExit, "Updates your records and closes the program");
                            }
                            // The child forms are created only now, once the learner and the bank
                            // exist, and the welcome screen becomes the first child shown.
                            CreateChildForms();
                            m_formWelcome.Show();
                            // A new learner gets one slot more than the question count; for
                            // example, 50 questions gives an int array of 51 zeros.
                            if (m_oLearner.Weightings == null)
                            {
                                //
                                // No weightings stored yet, so
                                // initialise the default weightings:
                                //
                                m_oLearner.Weightings = new int[CLearner.QB.TotalNoOfQuestions + 1];
                            }
                            //
                            // The following are calculated here
                            // and not stored:
                            //
                            m_oLearner.GenerateTheQuestionsInErrorArray();
                        }
                    } // <End> if (bProceed)
                    // Every failed load path ends here: the learner is dropped so the Closing
                    // handler saves nothing, and the main window closes.
                    if (bProceed == false)
                    {
                        m_oLearner = null;
                        this.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                //
                // If anything goes wrong then report it and exit:
                //
                MessageBox.Show("Error on initialising user. Reason: " + ex.Message);
                // Any exception while starting up is shown to the user and ends the session. By
                // then m_oLearner may already be set, so the Closing handler can still save it.
                this.Close();
            }
            finally
            {
                // Runs on success, failure and exception alike.
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Runs for the Exit button, the window's close box and the Close calls in OnLogon. The
        /// only save of learner data happens here.
        /// </summary>
        private void FormMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Starts out allowing the close; only a Yes to the review offer below can cancel it.
            e.Cancel = false;
            if (m_oLearner != null)
            {
                //
                // Make sure event handlers are
                // not serialized:
                //
                if (m_oLearner.CurrentProgress != null)
                {
                    // Event delegates are detached before the offer below is made, so the learner
                    // object does not carry subscribers from the question screen.
                    m_oLearner.CurrentProgress.RemoveQuestionEventDelegates();
                }
                //
                // Check questions in error, and ask if Learner wants
                // to look at them once again:
                //
                if (m_oLearner.NoOfQuestionsInError() > 0)
                {
                    // Builds the message from the error count: 1 gives "question" and "look at it
                    // again", while 3 gives "questions" and "go over them again".
                    string sPlural = "";
                    string sPlural2 = "Would you like to look at it again?";
                    if (m_oLearner.NoOfQuestionsInError() > 1)
                    {
                        sPlural = "s";
                        sPlural2 = "Would you like to go over them again?";
                    }
                    if (MessageBox.Show("You answered " + m_oLearner.NoOfQuestionsInError() + " question" + sPlural +
                        " wrongly during this session. " + sPlural2, "AutoTest",
                        MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Cancelling keeps the application open, and the wrong answers become the
                        // current progress in the question form. The user has to close the window
                        // again to save.
                        e.Cancel = true;
                        HideCurrentChild();
                        m_oLearner.RetrieveProgressFromQuestionsInError();
                        m_formQuest.Learner = m_oLearner;
                        m_formQuest.Show();
                    }
                }
                //
                // If user hasn't decided to do more, then
                // store the CLearner object:
                //
                if (!e.Cancel)
                {
                    // The learner is serialized into memory first, so the file on disk is written
                    // only after serialization has succeeded.
                    MemoryStream ms = new MemoryStream();
                    BinaryFormatter bf = new BinaryFormatter();
                    try
                    {
                        //
                        // Chop off event delegates to avoid getting
                        // into trouble with BinaryFormat:
                        //
                        if (m_oLearner.CurrentProgress != null)
                        {
                            // All three progress objects are stripped of question event delegates,
                            // because BinaryFormatter would otherwise try to serialize their
                            // subscribers, such as the forms.
                            m_oLearner.CurrentProgress.RemoveQuestionEventDelegates();
                        }
                        if (m_oLearner.SequenceProgress != null)
                        {
                            m_oLearner.SequenceProgress.RemoveQuestionEventDelegates();
                        }
                        if (m_oLearner.TestProgress != null)
                        {
                            m_oLearner.TestProgress.RemoveQuestionEventDelegates();
                        }
                        bf.Serialize(ms, m_oLearner);
                        //
                        // Written only once serialized, so a failure
                        // leaves the learner's earlier file whole:
                        //
                        File.WriteAllBytes(m_oLearner.FileName, ms.ToArray());
                    }
                    catch (SerializationException ex)
                    {
                        // A save failure is reported but does not stop the close, so changes from
                        // this session are lost.
                        MessageBox.Show("Could not save user data. Reason: " + ex.Message);
                    }
                    finally
                    {
                        // The stream is closed whether or not the write succeeded.
                        ms.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Raised by the question bank form; with no current progress the request is ignored.
        /// </summary>
        private void DisplayRequested(object sender, AutoTestEventArgs e)
        {
            if (m_oLearner.CurrentProgress != null)
            {
                HideCurrentChild();
                m_formQuest.Learner = m_oLearner;
                m_formQuest.Show();
            }
        }
        /// <summary>
        /// The image saved on mouse enter is restored and the label removed. All seven buttons
        /// share m_im, and each one's enter and leave come as a pair.
        /// </summary>
        private void btnInformation_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnInformation.Image = m_im;
            //
            // Reset text:
            //
            this.btnInformation.Text = null;
        }
        /// <summary>
        /// On hover the button swaps its picture for a text label. The picture is kept in m_im so
        /// that the matching leave handler can put it back.
        /// </summary>
        private void btnInformation_MouseEnter(object sender, System.EventArgs e)
        {
            m_im = this.btnInformation.Image;
            this.btnInformation.Image = null;
            //
            // Set text:
            //
            this.btnInformation.Text = "Information";
        }
        /// <summary>
        /// Same hover swap as the Information button, storing this button's image in the shared
        /// m_im.
        /// </summary>
        private void btnQuestionBank_MouseEnter(object sender, System.EventArgs e)
        {
            m_im = this.btnQuestionBank.Image;
            this.btnQuestionBank.Image = null;
            //
            // Set text:
            //
            this.btnQuestionBank.Text = "Question bank";
        }
        /// <summary>
        /// Restores the image taken by btnQuestionBank_MouseEnter.
        /// </summary>
        private void btnQuestionBank_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnQuestionBank.Image = m_im;
            //
            // Reset text:
            //
            this.btnQuestionBank.Text = null;
        }
        /// <summary>
        /// Hover swap for the Mock test button.
        /// </summary>
        private void btnMockTest_MouseEnter(object sender, System.EventArgs e)
        {
            m_im = this.btnMockTest.Image;
            this.btnMockTest.Image = null;
            //
            // Set text:
            //
            this.btnMockTest.Text = "Mock test";
        }
        /// <summary>
        /// Restores the Mock test image from m_im.
        /// </summary>
        private void btnMockTest_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnMockTest.Image = m_im;
            //
            // Reset text:
            //
            this.btnMockTest.Text = null;
        }
        /// <summary>
        /// Hover swap for the Progress button.
        /// </summary>
        private void btnProgress_MouseEnter(object sender, System.EventArgs e)
        {
            m_im = this.btnProgress.Image;
            this.btnProgress.Image = null;
            //
            // Set text:
            //
            this.btnProgress.Text = "Progress";
        }
        /// <summary>
        /// Restores the Progress image from m_im.
        /// </summary>
        private void btnProgress_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnProgress.Image = m_im;
            //
            // Reset text:
            //
            this.btnProgress.Text = null;
        }
        /// <summary>
        /// Hover swap for the Options button.
        /// </summary>
        private void btnOptions_MouseEnter(object sender, System.EventArgs e)
        {
            m_im = this.btnOptions.Image;
            this.btnOptions.Image = null;
            //
            // Set text:
            //
            this.btnOptions.Text = "Options";
        }
        /// <summary>
        /// Restores the Options image from m_im.
        /// </summary>
        private void btnOptions_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnOptions.Image = m_im;
            //
            // Reset text:
            //
            this.btnOptions.Text = null;
        }
        /// <summary>
        /// Hover swap for the Hazard perception button.
        /// </summary>
        private void btnHazardPerception_MouseEnter(object sender, System.EventArgs e)
        {
            m_im = this.btnHazardPerception.Image;
            this.btnHazardPerception.Image = null;
            //
            // Set text:
            //
            this.btnHazardPerception.Text = "Hazard perception";
        }
        /// <summary>
        /// Restores the Hazard perception image from m_im.
        /// </summary>
        private void btnHazardPerception_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnHazardPerception.Image = m_im;
            //
            // Reset text:
            //
            this.btnHazardPerception.Text = null;
        }
        /// <summary>
        /// Hover swap for the Exit button.
        /// </summary>
        private void btnExit_MouseEnter(object sender, System.EventArgs e)
        {
            m_im = this.btnExit.Image;
            this.btnExit.Image = null;
            //
            // Set text:
            //
            this.btnExit.Text = "Exit";
        }
        /// <summary>
        /// Restores the Exit image from m_im.
        /// </summary>
        private void btnExit_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnExit.Image = m_im;
            //
            // Reset text:
            //
            this.btnExit.Text = null;
        }
        /// <summary>
        /// The same password test as in OnLogon sends this learner to the Form1 admin screen
        /// instead of the home page.
        /// </summary>
        private void btnInformation_Click(object sender, System.EventArgs e)
        {
            if (m_oLearner.Password == "B A C H") // Admin
            {
                HideCurrentChild();
                if (m_formAdmin == null)
                {
                    m_formAdmin = new Form1();
                    m_formAdmin.MdiParent = this;
                }
                m_formAdmin.Learner = m_oLearner;
                m_formAdmin.Show();
                return;
            }
            // The home page path is built from the process's current directory, so it depends on
            // where the program was started.
            string sHomePage = Directory.GetCurrentDirectory();
            sHomePage += "/HTML/HomePage.htm";
            processIE.StartInfo.FileName = sHomePage;
            // StartInfo holds only a file name, so with the framework's default shell execution
            // the .htm file opens in whatever program is associated with it.
            processIE.Start();
        }
        private void btnQuestionBank_Click(object sender, System.EventArgs e)
        {
            HideCurrentChild();
            m_formQuestBank.Learner = m_oLearner;
            m_formQuestBank.Show();
        }
        private void btnMockTest_Click(object sender, System.EventArgs e)
        {
            // The test timer is cleared before the Tests form opens, as in the end-of-test path.
            m_formQuest.TestTimerCounter = 0;
            HideCurrentChild();
            m_formTests.Learner = m_oLearner;
            m_formTests.Show();

        }
        private void btnProgress_Click(object sender, System.EventArgs e)
        {
            HideCurrentChild();
            m_formHistory.Learner = m_oLearner;
            m_formHistory.Show();
        }
        private void btnOptions_Click(object sender, System.EventArgs e)
        {
            // A new modal options dialog is made on each click; the learner's options are edited
            // in place on the shared object.
            FormOptions oForm = new FormOptions();
            oForm.Learner = m_oLearner;
            oForm.ShowDialog(this);
        }
        private void btnHazardPerception_Click(object sender, System.EventArgs e)
        {
            // The clip folder counts as valid only if its intro file's creation time equals this
            // fixed value exactly, down to midnight.
            DateTime myDate = new DateTime(2006, 11, 6);
            string sRoot = @"Video";
            string sFile = "Video/HPT Intro.bin";
            if (File.Exists(sFile))
            {
                if (File.GetCreationTime(sFile) != myDate)
                {
                    // If the intro file exists but the time differs, the whole Video folder is
                    // deleted recursively, so the check below sends the user to the prompt instead
                    // of the clips.
                    Directory.Delete(sRoot, true);
                }
            }
            // With no Video folder the clips form is never created, and a modal prompt is shown
            // instead.
            if (Directory.Exists(sRoot))
            {
                HideCurrentChild();
                // Created once and reused. Its return event leads to ReturnToWelcomeRequested,
                // which shows the welcome screen.
                if (m_formDSAClips == null)
                {
                    m_formDSAClips = new formDSAClips();
                    m_formDSAClips.MdiParent = this;
                    m_formDSAClips.m_evReturnToWelcome += new ReturnToWelcomeEventHandler(ReturnToWelcomeRequested);
                }
                m_formDSAClips.Learner = m_oLearner;
                // CanBeActivated is read after the learner is set; if it is false the form is
                // thrown away, so the next click builds a fresh one.
                if (m_formDSAClips.CanBeActivated)
                {
                    m_formDSAClips.Show();
                }
                else
                {
                    // The current child has already been hidden at this point, so no child may be
                    // visible until the user picks another button.
                    m_formDSAClips.Dispose();
                    m_formDSAClips = null;
                }
            }
            else
            {
                FormHPprompt oForm = new FormHPprompt();
                oForm.ShowDialog(this);
            }
        }
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            // Close raises the Closing event, which can offer a review of wrong answers and save
            // the learner.
            this.Close();
        }
    }
}
