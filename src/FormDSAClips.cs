/*
 * Hosts a media player control beside a column of buttons, and each clip button calls
 * StartNewClip, which loads a CHPClip by name and hands it the player and the overlay labels. From
 * then on every user action (stop, pause, practice, the two replays, clicks on the player or the
 * form) becomes an Event passed to m_CurrentClip through PassEvent. A 100 ms timer calls
 * TimerPulse, and player state changes go to StateChange, so the clip drives playback and scoring
 * while the form only routes input. If the player control cannot be created or configured, the
 * form offers to run a local setup program.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AutoTest
{
	public class formDSAClips : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnIntroduction;
		private System.Windows.Forms.Button btnClip1;
		private System.Windows.Forms.TextBox txtPosition;
		private System.Windows.Forms.Button btnPosition;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label lblTimer;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label lblFlags;
		private System.Windows.Forms.Button btnPractise;
		private System.Windows.Forms.Button btnShowHits;
		private System.Windows.Forms.Button btnCommentary;
		/// <summary>
		/// Backing delegate for m_evReturnToWelcome; it is raised only when configuring the player
		/// fails during Load.
		/// </summary>
		private ReturnToWelcomeEventHandler m_ReturnToWelcome;
		/// <summary>
		/// Clip that receives all forwarded events, or null when nothing is loaded; every handler
		/// checks for null before using it.
		/// </summary>
		private CHPClip m_CurrentClip;
		/// <summary>
		/// Button highlighted for the loaded clip; it is restored to SkyBlue on black when another
		/// clip replaces it.
		/// </summary>
		private System.Windows.Forms.Button m_btnCurrent=null;
		private System.Windows.Forms.Label lblTimerDisplay;
		private System.Windows.Forms.Button btnClip2;
		private System.Windows.Forms.Button btnClip3;
		private System.Windows.Forms.Button btnClip4;
		private System.Windows.Forms.Button btnClip5;
		private System.Windows.Forms.Button btnClip6;
		private System.Windows.Forms.Button btnClip7;
		private System.Windows.Forms.Button btnClip8;
		private System.Windows.Forms.Button btnReadMe;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Set to true only if InitializeComponent finished without throwing, which is what
		/// CanBeActivated reports.
		/// </summary>
		private bool m_bActivate = false;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.CheckBox cbPause;
		private AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer2;
	
		public event ReturnToWelcomeEventHandler m_evReturnToWelcome
		{
			add { m_ReturnToWelcome += value; }
			remove { m_ReturnToWelcome -= value; }
		}

		private CLearner m_oLearner;
		/// <summary>
		/// The setter reads Options straight away, so a null learner throws; it must be set before
		/// Load, which reads Password.
		/// </summary>
		public CLearner Learner
		{
			set
			{
				m_oLearner=value;
				toolTip1.Active=m_oLearner.Options.ToolTips;
			}
		}

		public bool CanBeActivated
		{
			get { return m_bActivate; }
		}

		public formDSAClips()
		{
			// Any exception while building the controls, such as the player control failing to
			// load, leads to the install offer, and m_bActivate stays false.
			try
			{
				InitializeComponent();
				m_bActivate=true;
			}
			catch
			{
				InstallWindowsMedia();
			}
			
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDSAClips));
			this.btnIntroduction = new System.Windows.Forms.Button();
			this.btnClip1 = new System.Windows.Forms.Button();
			this.txtPosition = new System.Windows.Forms.TextBox();
			this.btnPosition = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.lblTimer = new System.Windows.Forms.Label();
			this.btnStop = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lblFlags = new System.Windows.Forms.Label();
			this.btnPractise = new System.Windows.Forms.Button();
			this.btnShowHits = new System.Windows.Forms.Button();
			this.btnCommentary = new System.Windows.Forms.Button();
			this.lblTimerDisplay = new System.Windows.Forms.Label();
			this.btnClip2 = new System.Windows.Forms.Button();
			this.btnClip3 = new System.Windows.Forms.Button();
			this.btnClip4 = new System.Windows.Forms.Button();
			this.btnClip5 = new System.Windows.Forms.Button();
			this.btnClip6 = new System.Windows.Forms.Button();
			this.btnClip7 = new System.Windows.Forms.Button();
			this.btnClip8 = new System.Windows.Forms.Button();
			this.btnReadMe = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cbPause = new System.Windows.Forms.CheckBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.axWindowsMediaPlayer2 = new AxWMPLib.AxWindowsMediaPlayer();
			((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer2)).BeginInit();
			this.SuspendLayout();
			// 
			// btnIntroduction
			// 
			this.btnIntroduction.BackColor = System.Drawing.Color.SkyBlue;
			this.btnIntroduction.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnIntroduction.Location = new System.Drawing.Point(664, 40);
			this.btnIntroduction.Name = "btnIntroduction";
			this.btnIntroduction.TabIndex = 1;
			this.btnIntroduction.Text = "Introduction";
			this.btnIntroduction.Click += new System.EventHandler(this.btnIntroduction_Click);
			// 
			// btnClip1
			// 
			this.btnClip1.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip1.Location = new System.Drawing.Point(664, 112);
			this.btnClip1.Name = "btnClip1";
			this.btnClip1.TabIndex = 2;
			this.btnClip1.Text = "Clip 1";
			this.btnClip1.Click += new System.EventHandler(this.btnClip1_Click);
			// 
			// txtPosition
			// 
			this.txtPosition.Location = new System.Drawing.Point(504, 488);
			this.txtPosition.Name = "txtPosition";
			this.txtPosition.Size = new System.Drawing.Size(56, 20);
			this.txtPosition.TabIndex = 4;
			this.txtPosition.Text = "";
			this.txtPosition.Visible = false;
			// 
			// btnPosition
			// 
			this.btnPosition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPosition.Location = new System.Drawing.Point(592, 480);
			this.btnPosition.Name = "btnPosition";
			this.btnPosition.Size = new System.Drawing.Size(40, 23);
			this.btnPosition.TabIndex = 5;
			this.btnPosition.Text = "Pos";
			this.btnPosition.Visible = false;
			this.btnPosition.Click += new System.EventHandler(this.btnPosition_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// lblTimer
			// 
			this.lblTimer.BackColor = System.Drawing.Color.Transparent;
			this.lblTimer.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTimer.ForeColor = System.Drawing.Color.Red;
			this.lblTimer.Location = new System.Drawing.Point(200, 480);
			this.lblTimer.Name = "lblTimer";
			this.lblTimer.Size = new System.Drawing.Size(384, 40);
			this.lblTimer.TabIndex = 6;
			this.lblTimer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnStop
			// 
			this.btnStop.BackColor = System.Drawing.Color.SkyBlue;
			this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStop.Location = new System.Drawing.Point(672, 472);
			this.btnStop.Name = "btnStop";
			this.btnStop.TabIndex = 8;
			this.btnStop.Text = "Stop";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lblFlags
			// 
			this.lblFlags.BackColor = System.Drawing.Color.GhostWhite;
			this.lblFlags.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblFlags.Location = new System.Drawing.Point(0, 456);
			this.lblFlags.Name = "lblFlags";
			this.lblFlags.Size = new System.Drawing.Size(640, 24);
			this.lblFlags.TabIndex = 10;
			this.lblFlags.Paint += new System.Windows.Forms.PaintEventHandler(this.lblFlags_Paint);
			// 
			// btnPractise
			// 
			this.btnPractise.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPractise.Location = new System.Drawing.Point(664, 72);
			this.btnPractise.Name = "btnPractise";
			this.btnPractise.TabIndex = 11;
			this.btnPractise.Text = "Practice";
			this.btnPractise.Click += new System.EventHandler(this.btnPractise_Click);
			// 
			// btnShowHits
			// 
			this.btnShowHits.BackColor = System.Drawing.Color.SkyBlue;
			this.btnShowHits.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnShowHits.Location = new System.Drawing.Point(664, 320);
			this.btnShowHits.Name = "btnShowHits";
			this.btnShowHits.Size = new System.Drawing.Size(88, 48);
			this.btnShowHits.TabIndex = 12;
			this.btnShowHits.Text = "Replay showing hits";
			this.btnShowHits.Click += new System.EventHandler(this.btnShowHits_Click);
			// 
			// btnCommentary
			// 
			this.btnCommentary.BackColor = System.Drawing.Color.SkyBlue;
			this.btnCommentary.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCommentary.Location = new System.Drawing.Point(664, 376);
			this.btnCommentary.Name = "btnCommentary";
			this.btnCommentary.Size = new System.Drawing.Size(88, 48);
			this.btnCommentary.TabIndex = 12;
			this.btnCommentary.Text = "Replay showing DSA hit zone";
			this.btnCommentary.Click += new System.EventHandler(this.btnCommentary_Click);
			// 
			// lblTimerDisplay
			// 
			this.lblTimerDisplay.BackColor = System.Drawing.Color.Transparent;
			this.lblTimerDisplay.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTimerDisplay.Location = new System.Drawing.Point(288, 208);
			this.lblTimerDisplay.Name = "lblTimerDisplay";
			this.lblTimerDisplay.Size = new System.Drawing.Size(56, 56);
			this.lblTimerDisplay.TabIndex = 13;
			this.lblTimerDisplay.Text = "2";
			this.lblTimerDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblTimerDisplay.UseMnemonic = false;
			this.lblTimerDisplay.Visible = false;
			// 
			// btnClip2
			// 
			this.btnClip2.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip2.Location = new System.Drawing.Point(664, 136);
			this.btnClip2.Name = "btnClip2";
			this.btnClip2.TabIndex = 14;
			this.btnClip2.Text = "Clip 2";
			this.btnClip2.Click += new System.EventHandler(this.btnClip2_Click);
			// 
			// btnClip3
			// 
			this.btnClip3.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip3.Location = new System.Drawing.Point(664, 160);
			this.btnClip3.Name = "btnClip3";
			this.btnClip3.TabIndex = 15;
			this.btnClip3.Text = "Clip 3";
			this.btnClip3.Click += new System.EventHandler(this.btnClip3_Click);
			// 
			// btnClip4
			// 
			this.btnClip4.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip4.Location = new System.Drawing.Point(664, 184);
			this.btnClip4.Name = "btnClip4";
			this.btnClip4.TabIndex = 16;
			this.btnClip4.Text = "Clip 4";
			this.btnClip4.Click += new System.EventHandler(this.btnClip4_Click);
			// 
			// btnClip5
			// 
			this.btnClip5.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip5.Location = new System.Drawing.Point(664, 208);
			this.btnClip5.Name = "btnClip5";
			this.btnClip5.TabIndex = 17;
			this.btnClip5.Text = "Clip 5";
			this.btnClip5.Click += new System.EventHandler(this.btnClip5_Click);
			// 
			// btnClip6
			// 
			this.btnClip6.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip6.Location = new System.Drawing.Point(664, 232);
			this.btnClip6.Name = "btnClip6";
			this.btnClip6.TabIndex = 18;
			this.btnClip6.Text = "Clip 6";
			this.btnClip6.Click += new System.EventHandler(this.btnClip6_Click);
			// 
			// btnClip7
			// 
			this.btnClip7.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip7.Location = new System.Drawing.Point(664, 256);
			this.btnClip7.Name = "btnClip7";
			this.btnClip7.TabIndex = 19;
			this.btnClip7.Text = "Clip 7";
			this.btnClip7.Click += new System.EventHandler(this.btnClip7_Click);
			// 
			// btnClip8
			// 
			this.btnClip8.BackColor = System.Drawing.Color.SkyBlue;
			this.btnClip8.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClip8.Location = new System.Drawing.Point(664, 280);
			this.btnClip8.Name = "btnClip8";
			this.btnClip8.TabIndex = 20;
			this.btnClip8.Text = "Clip 8";
			this.btnClip8.Click += new System.EventHandler(this.btnClip8_Click);
			// 
			// btnReadMe
			// 
			this.btnReadMe.BackColor = System.Drawing.Color.SkyBlue;
			this.btnReadMe.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnReadMe.Location = new System.Drawing.Point(656, 8);
			this.btnReadMe.Name = "btnReadMe";
			this.btnReadMe.Size = new System.Drawing.Size(96, 23);
			this.btnReadMe.TabIndex = 21;
			this.btnReadMe.Text = "Read me first";
			this.btnReadMe.Click += new System.EventHandler(this.btnReadMe_Click);
			// 
			// cbPause
			// 
			this.cbPause.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbPause.BackColor = System.Drawing.Color.SkyBlue;
			this.cbPause.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbPause.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbPause.Location = new System.Drawing.Point(672, 440);
			this.cbPause.Name = "cbPause";
			this.cbPause.Size = new System.Drawing.Size(72, 24);
			this.cbPause.TabIndex = 23;
			this.cbPause.Text = "Pause";
			this.cbPause.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.cbPause, "Pauses the current video clip");
			this.cbPause.CheckedChanged += new System.EventHandler(this.cbPause_CheckedChanged);
			// 
			// lblMessage
			// 
			this.lblMessage.BackColor = System.Drawing.Color.Transparent;
			this.lblMessage.Location = new System.Drawing.Point(240, 264);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(144, 23);
			this.lblMessage.TabIndex = 22;
			this.lblMessage.Text = "Message";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblMessage.Visible = false;
			// 
			// axWindowsMediaPlayer2
			// 
			this.axWindowsMediaPlayer2.Enabled = true;
			this.axWindowsMediaPlayer2.Location = new System.Drawing.Point(0, 0);
			this.axWindowsMediaPlayer2.Name = "axWindowsMediaPlayer2";
			this.axWindowsMediaPlayer2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer2.OcxState")));
			this.axWindowsMediaPlayer2.Size = new System.Drawing.Size(640, 480);
			this.axWindowsMediaPlayer2.TabIndex = 25;
			this.axWindowsMediaPlayer2.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.axWindowsMediaPlayer2_PlayStateChange);
			this.axWindowsMediaPlayer2.ClickEvent += new AxWMPLib._WMPOCXEvents_ClickEventHandler(this.axWindowsMediaPlayer2_ClickEvent);
			// 
			// formDSAClips
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.ClientSize = new System.Drawing.Size(790, 512);
			this.ControlBox = false;
			this.Controls.Add(this.cbPause);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnReadMe);
			this.Controls.Add(this.btnClip8);
			this.Controls.Add(this.btnClip7);
			this.Controls.Add(this.btnClip6);
			this.Controls.Add(this.btnClip5);
			this.Controls.Add(this.btnClip4);
			this.Controls.Add(this.btnClip3);
			this.Controls.Add(this.btnClip2);
			this.Controls.Add(this.lblTimerDisplay);
			this.Controls.Add(this.btnShowHits);
			this.Controls.Add(this.btnPractise);
			this.Controls.Add(this.lblFlags);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.lblTimer);
			this.Controls.Add(this.btnPosition);
			this.Controls.Add(this.txtPosition);
			this.Controls.Add(this.btnClip1);
			this.Controls.Add(this.btnIntroduction);
			this.Controls.Add(this.btnCommentary);
			this.Controls.Add(this.axWindowsMediaPlayer2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "formDSAClips";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DSA practice clips";
			this.Click += new System.EventHandler(this.formDSAClips_Click);
			this.Load += new System.EventHandler(this.formDSAClips_Load);
			this.Leave += new System.EventHandler(this.formDSAClips_Leave);
			((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer2)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// If the requested name is already loaded, the same object is reset and restarted without
		/// reloading and the highlight is left alone. A null name clears the clip, which Leave
		/// relies on. Otherwise the old clip is stopped, the new one is deserialized, the highlight
		/// moves and the controls are handed over. For example, clicking Clip 3 twice loads it
		/// once, then only reinitialises it.
		/// </summary>
		private void StartNewClip(string sName,System.Windows.Forms.Button btn)
		{
			if (m_CurrentClip!=null && m_CurrentClip.VideoFileName==sName)
			{
				m_CurrentClip.Initialise();
				m_CurrentClip.DecisionTable.Initialise();
				m_CurrentClip.PassEvent(Event.StartClip,0);
			}
			else
			{
				if (sName==null)
				{
					m_CurrentClip=null;
				}
				else
				{
					// Stop the old clip before replacing it so its playback ends first.
					if (m_CurrentClip!=null)
						m_CurrentClip.PassEvent(Event.Stop,0);
					m_CurrentClip=CHPClip.Deserialize(sName);
				}
				if (m_btnCurrent!=null)
				{	
					m_btnCurrent.BackColor=System.Drawing.Color.SkyBlue;
					m_btnCurrent.ForeColor=System.Drawing.Color.Black;
				}
				m_btnCurrent=btn;
				if (m_btnCurrent!=null)
				{	
					m_btnCurrent.BackColor=System.Drawing.Color.RoyalBlue;
					m_btnCurrent.ForeColor=System.Drawing.Color.Yellow;
				}
				if (m_CurrentClip!=null)
				{
					// Only a newly loaded clip gets the player and label references; the restart
					// path above calls the parameterless Initialise and uses the ones it received
					// earlier.
					m_CurrentClip.Initialise(axWindowsMediaPlayer2,this.lblTimer,this.lblTimerDisplay,this.lblMessage,this.lblFlags,this.btnShowHits,this.btnCommentary,this.cbPause);
					m_CurrentClip.DecisionTable.Initialise();
					m_CurrentClip.PassEvent(Event.StartClip,0);
				}
			}
			// Reset the flag strip to one row, since a click may have widened it to 48.
			lblFlags.Height=24;
			lblFlags.Invalidate();			
		}

		private void InstallWindowsMedia()
		{
			if (System.Windows.Forms.MessageBox.Show("You probably don't have Windows Media 9 Series or higher installed on your PC.  Do you want to install it now?","Windows Media install",MessageBoxButtons.YesNo)==DialogResult.Yes)
			{
				// The path is relative, so it resolves against the current directory, and the
				// setup process is started without waiting for it.
				string sFilename="Video\\MPSetup.exe";
				if (System.IO.File.Exists(sFilename))
				{
					System.Diagnostics.Process.Start(sFilename);
				}
				else
					System.Windows.Forms.MessageBox.Show("The setup file for Windows Media 9 Series cannot be found. Try downloading from http://www.microsoft.com/windows/windowsmedia/player/9series/default.aspx");
			}
		}
		private void btnIntroduction_Click(object sender, System.EventArgs e)
		{
			StartNewClip("HPT Intro",btnIntroduction);
		}

		private void formDSAClips_Load(object sender, System.EventArgs e)
		{
			// This needs a non-null Parent, so the form has to be hosted inside another control.
			this.Size = this.Parent.ClientSize;

			toolTip1.SetToolTip(this.btnReadMe, "Displays information to help you to work with the HP clips");
			toolTip1.SetToolTip(this.btnIntroduction, "Starts the introduction video clip");
			toolTip1.SetToolTip(this.btnPractise, "Repeats a section of the introduction clip to let you practise");
			toolTip1.SetToolTip(this.btnClip1, "Starts the HP video clip 1");
			toolTip1.SetToolTip(this.btnClip2, "Starts the HP video clip 2");
			toolTip1.SetToolTip(this.btnClip3, "Starts the HP video clip 3");
			toolTip1.SetToolTip(this.btnClip4, "Starts the HP video clip 4");
			toolTip1.SetToolTip(this.btnClip5, "Starts the HP video clip 5");
			toolTip1.SetToolTip(this.btnClip6, "Starts the HP video clip 6");
			toolTip1.SetToolTip(this.btnClip7, "Starts the HP video clip 7");
			toolTip1.SetToolTip(this.btnClip8, "Starts the HP video clip 8");
			toolTip1.SetToolTip(this.btnShowHits, "Repeats the last clip you played, showing how your clicks scored");
			toolTip1.SetToolTip(this.btnCommentary, "Repeats the last clip you played, showing how DSA see the hazard and the scoring window");
			toolTip1.SetToolTip(this.cbPause, "Pauses/Continues the current video clip");
			toolTip1.SetToolTip(this.btnStop, "Stops the current video clip");
		
			// Only a learner whose password matches this fixed value sees the position box and
			// button.
			if (m_oLearner.Password=="B A C H")
			{
				btnPosition.Visible=true;
				txtPosition.Visible=true;
			}

			try
			{
				// This is the first call into the player after construction; if it throws, the
				// user gets the install offer and the welcome event is raised, and the timer still
				// starts afterwards.
				axWindowsMediaPlayer2.uiMode="none";
			}
			catch
			{
				InstallWindowsMedia();
				AutoTestEventArgs oEventArgs=new AutoTestEventArgs();
				if (m_ReturnToWelcome != null) 
				{
					m_ReturnToWelcome(this,oEventArgs);
				}
			}
			// Ten ticks a second drive the clip's TimerPulse.
			timer1.Interval=100;
			timer1.Start();
		}

		private void formDSAClips_Leave(object sender, System.EventArgs e)
		{
			// Reset the pause toggle and hide the overlays so the screen is clean when it is next
			// shown, then stop and clear the clip before closing the player.
			cbPause.Checked=false;
			cbPause.BackColor=System.Drawing.Color.SkyBlue;
			cbPause.Text="Pause";
			lblMessage.Visible=false;
			lblTimerDisplay.Visible=false;
			if (m_CurrentClip!=null)
			{
				m_CurrentClip.PassEvent(Event.Stop,0);
				StartNewClip(null,null);
			}
			axWindowsMediaPlayer2.close();
		}

		private void btnPosition_Click(object sender, System.EventArgs e)
		{
			// Shows the position only while playing, so it does nothing when paused or stopped.
			if (axWindowsMediaPlayer2.playState==WMPLib.WMPPlayState.wmppsPlaying)	
				txtPosition.Text=axWindowsMediaPlayer2.Ctlcontrols.currentPosition.ToString();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (m_CurrentClip!=null)
				m_CurrentClip.TimerPulse();
		}

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentClip!=null)
				m_CurrentClip.PassEvent(Event.Stop,0);
		}

		private void lblFlags_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (m_CurrentClip!=null)
				m_CurrentClip.ClickMonitor.Paint(imageList1,e,32767);
		}

		private void formDSAClips_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentClip!=null)
			{
				m_CurrentClip.PassEvent(Event.UserClick,0);
				// After the click is recorded, the strip grows to 48 pixels if the monitor needs a
				// wide display, and Invalidate triggers lblFlags_Paint.
				if (m_CurrentClip.ClickMonitor.IsWideDisplay())
					this.lblFlags.Height=48;
				else
					this.lblFlags.Height=24;
				lblFlags.Invalidate();
			}
		}

		private void btnPractise_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentClip!=null)
				m_CurrentClip.PassEvent(Event.Practise,0);
		}

		private void btnShowHits_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentClip!=null)
				m_CurrentClip.PassEvent(Event.ShowHits,0);
		}

		private void btnCommentary_Click(object sender, System.EventArgs e)
		{
			if (m_CurrentClip!=null)
			 m_CurrentClip.PassEvent(Event.Commentary,0);
		}


		private void btnReadMe_Click(object sender, System.EventArgs e)
		{
			// The page path is built from the current directory and opened through its default
			// file association.
			string sFilePath=System.IO.Directory.GetCurrentDirectory();
			sFilePath+="/HTML/HPInfo.htm";
			System.Diagnostics.Process myProcess=new System.Diagnostics.Process();
			myProcess.StartInfo.FileName=sFilePath;
			myProcess.Start();
			myProcess.Dispose();
		}

		private void btnClip1_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 1",btnClip1);
		}

		private void btnClip2_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 2",btnClip2);
		}

		private void btnClip3_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 3",btnClip3);
		}

		private void btnClip4_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 4",btnClip4);
		}

		private void btnClip5_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 5",btnClip5);
		}

		private void btnClip6_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 6",btnClip6);
		}

		private void btnClip7_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 7",btnClip7);
		}

		private void btnClip8_Click(object sender, System.EventArgs e)
		{
			StartNewClip("Clip 8",btnClip8);
		}

		private void cbPause_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_CurrentClip!=null)
			{
				// The player's state decides the action: paused continues and playing pauses,
				// while any other state does nothing. With no clip the box is unchecked again, and
				// that re-entry into this handler changes nothing more.
				if (axWindowsMediaPlayer2.playState==WMPLib.WMPPlayState.wmppsPaused)	
					m_CurrentClip.PassEvent(Event.ContinueClip,0);
				else
					if (axWindowsMediaPlayer2.playState==WMPLib.WMPPlayState.wmppsPlaying)	
						m_CurrentClip.PassEvent(Event.Pause,0);
			}
			else
				cbPause.Checked=false;
		}

		private void axWindowsMediaPlayer2_ClickEvent(object sender, AxWMPLib._WMPOCXEvents_ClickEvent e)
		{
			// Clicks on the player go to the same handler as clicks on the form, so both count as
			// a user click.
			formDSAClips_Click(sender,new System.EventArgs());
		}

		private void axWindowsMediaPlayer2_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
		{
			if (m_CurrentClip!=null)
				m_CurrentClip.StateChange(e.newState);
		}
	}
}
