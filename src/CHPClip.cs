/*
 * Plays a video clip under the control of a CDecisionTable. Outside events (a tenth-second clock
 * pulse through TimerPulse, player state changes and marker hits) all go into PassEvent. PassEvent
 * keeps asking the table for the next Action and applies it to the Windows Media Player control
 * and the form widgets until the table clears ContinueAction. A clip's table is built from a CSV
 * file, or saved and loaded as Video/<name>.bin with BinaryFormatter. Player, widget and timing
 * fields are NonSerialized, so the eight-argument Initialise must run after loading and before any
 * event is passed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using AxWMPLib;
using WMPLib;
using System.IO;

namespace AutoTest
{
  [Serializable]
  public class CHPClip
  {
    /// <summary>
    /// Guard held while PassEvent runs its action loop; an event arriving during that loop, such as
    /// one raised from inside a player call, is ignored rather than nested.
    /// </summary>
    [NonSerialized]
    private bool m_bActionInProgress = false;
    [NonSerialized]
    private AxWindowsMediaPlayer m_axWindowsMediaPlayer;//ref to player
    [NonSerialized]
    private System.Windows.Forms.Label m_lblTimer;//ref to display
    [NonSerialized]
    private System.Windows.Forms.Label m_lblTimeDisplay;//ref to time display
    [NonSerialized]
    private System.Windows.Forms.Label m_lblMessage;//ref to message display
    [NonSerialized]
    private System.Windows.Forms.Label m_lblFlags;//ref to flag display
    [NonSerialized]
    private System.Windows.Forms.Button m_btnShowHits;//ref to show hits button
    [NonSerialized]
    private System.Windows.Forms.Button m_btnCommentary;//ref to commentary button
    [NonSerialized]
    private System.Windows.Forms.CheckBox m_cbPause;
    /// <summary>
    /// Counts timer pulses, so tenths of a second despite the name; TimerPulse lowers it by one and
    /// raises Event.Timeout on reaching zero, and zero means no timeout is pending.
    /// </summary>
    [NonSerialized]
    private long m_lSecondsFromTimeout = 0;
    /// <summary>
    /// Playback position in tenths of a second at which TimerPulse raises Event.Trigger; zero means
    /// disarmed.
    /// </summary>
    [NonSerialized]
    private long m_lPositionTrigger = 0;
    /// <summary>
    /// BinaryFormatter runs no field initialisers when deserializing, so on a loaded clip this is
    /// null until Initialise; each Initialise starts a fresh monitor and drops logged clicks.
    /// </summary>
    [NonSerialized]
    private CClickMonitor m_oClickMonitor = new CClickMonitor();
    private CDecisionTable m_DT;
    private string m_sVideoFileName;
    private string m_sComment = null;
    private string m_sSpare = null;
    private long m_lSpare = 0;
    private bool m_bSpare = false;

    public CHPClip()
    {}

    public Label TimerDisplay
    {
      set
      {
        m_lblTimer = value;
      }
    }
    public CDecisionTable DecisionTable
    {
      get
      {
        return m_DT;
      }
      set
      {
        m_DT = value;
      }
    }
    public string VideoFileName
    {
      get
      {
        return m_sVideoFileName;
      }
      set
      {
        m_sVideoFileName = value;
      }
    }
    public CClickMonitor ClickMonitor
    {
      get
      {
        return m_oClickMonitor;
      }
    }
    public string Comment
    {
      get
      {
        return m_sComment;
      }
      set
      {
        m_sComment = value;
      }
    }
    public bool ActionInProgress
    {
      get
      {
        return m_bActionInProgress;
      }
    }
    public string SpareString
    {
      get
      {
        return m_sSpare;
      }
      set
      {
        m_sSpare = value;
      }
    }
    public long SpareLong
    {
      get
      {
        return m_lSpare;
      }
      set
      {
        m_lSpare = value;
      }
    }
    public bool SpareBool
    {
      get
      {
        return m_bSpare;
      }
      set
      {
        m_bSpare = value;
      }
    }
    /// <summary>
    /// Keeps the pause check box in step with the player: checked means paused, and its text names
    /// what pressing it does next.
    /// </summary>
    private void PauseClip()
    {
      m_axWindowsMediaPlayer.Ctlcontrols.pause();
      m_cbPause.Checked = true;
      m_cbPause.BackColor = Color.Azure;
      m_cbPause.Text = "Continue";
    }
    private void ContinueClip()
    {
      m_cbPause.Checked = false;
      m_cbPause.BackColor = Color.SkyBlue;
      m_cbPause.Text = "Pause";
      m_axWindowsMediaPlayer.Ctlcontrols.play();
    }
    /// <summary>
    /// Writes the clip and its decision table, but no NonSerialized field, to
    /// Video/&lt;VideoFileName&gt;.bin under the working directory. Only a SerializationException
    /// is caught and turned into false; a failure to create the file is thrown outside the try and
    /// reaches the caller.
    /// </summary>
    public bool Serialize()
    {
      //serializes the object
      bool bSuccess = true;
      string sFullPath = "Video/" + m_sVideoFileName + ".bin";
      FileStream outFileStream = new FileStream(sFullPath, FileMode.Create);
      try
      {
        BinaryFormatter bFormatter = new BinaryFormatter();
        bFormatter.Serialize(outFileStream, this);
      }
      catch (System.Runtime.Serialization.SerializationException ex)
      {
        MessageBox.Show("Video clip object failed to serialize. Reason: " + ex.Message);
        bSuccess = false;
      }
      finally
      {
        outFileStream.Close();
      }
      return bSuccess;
    }
    /// <summary>
    /// The file is opened outside the try, so a missing file throws to the caller; any later
    /// failure is shown in a message box and gives null. The stored name is replaced by sFileName
    /// so the clip refers to the files it was loaded from.
    /// </summary>
    public static CHPClip Deserialize(string sFileName)
    {
      //deserializes the object
      CHPClip oHPClip = null;
      string sFullPath = "Video/" + sFileName + ".bin";
      FileStream inFileStream = new FileStream(sFullPath, FileMode.Open);
      try
      {
        BinaryFormatter bFormatter = new BinaryFormatter();
        inFileStream.Position = 0;
        oHPClip = (CHPClip)bFormatter.Deserialize(inFileStream);
        oHPClip.m_sVideoFileName = sFileName;
      }
      catch (System.Runtime.Serialization.SerializationException ex)
      {
        MessageBox.Show("Video clip object failed to deserialize. Reason: " + ex.Message);
        oHPClip = null;
      }
      catch (Exception ex)
      {
        MessageBox.Show("Error: " + ex.Message);
        oHPClip = null;
      }
      finally
      {
        if (inFileStream != null)
          inFileStream.Close();
      }
      return oHPClip;
    }
    /// <summary>
    /// Builds a clip whose table comes from Video/&lt;sFileName&gt;.csv, skipping the header line.
    /// VideoFileName is left unset, so the caller sets it before Serialize or StartClip; a missing
    /// file or malformed row throws.
    /// </summary>
    public static CHPClip CreateFromCsvFile(string sFileName)
    {
      CHPClip oHPClip = null;
      CDTRow oDTRow = null;
      try
      {
        string sFullPath = "Video/" + sFileName + ".csv";
        if (File.Exists(sFullPath))
        {
          using (StreamReader inFile = new StreamReader(sFullPath))
          {
            oHPClip = new CHPClip();
            oHPClip.m_DT = new CDecisionTable();
            string sLine;
            bool bFirstRow = true;//skip header row

            while ((sLine = inFile.ReadLine()) != null)
            {
              if (bFirstRow)
              {
                bFirstRow = false;
              }
              else
              {
                // Plain comma split with no quoting, so fewer than nine fields throws; Event and
                // Action must be enum member names, numbers go through Convert.ToUInt32 so
                // negatives fail, and EndStop must read True or False.
                string[] sFields = sLine.Split(',');
                //[Label], [Event], [EventValue], [NextTrue], [NextFalse], [PopLabel], [Action], [ActionValue], [EndStop]
                oDTRow = new CDTRow(sFields[0], (Event)Enum.Parse(typeof(Event), sFields[1]),
                  Convert.ToUInt32(sFields[2]),
                  sFields[3], sFields[4], sFields[5], (Action)Enum.Parse(typeof(Action), sFields[6]),
                  Convert.ToUInt32(sFields[7]), Convert.ToBoolean(sFields[8]));
                oHPClip.m_DT.AddRow(sFields[0],oDTRow);
              }
            }
          }
        }
        else
          throw new Exception("file " + sFullPath + "does not exist");
      }
      catch (Exception Ex)
      {
        throw Ex;
      }
      return oHPClip;
    }
    /// <summary>
    /// Runs only when no chain is in progress and ContinueAction is clear. Each pass asks the table
    /// again with the same event and value, so one event can drive several actions; the loop ends
    /// only when the table clears ContinueAction.
    /// </summary>
    public void PassEvent(Event Event, long lEventValue)
    {
      if (!m_bActionInProgress && !DecisionTable.ContinueAction)
      {
        m_bActionInProgress = true;
        DecisionTable.ContinueAction = true;      //set this so that we can multiple Actions being performed with single Event event 
        while (DecisionTable.ContinueAction)
        {
          Action Action = DecisionTable.GetAction(Event, lEventValue);
          switch (Action)
          {
            // Initialise resets the countdown, trigger, click monitor and labels before the clip
            // is loaded and played from the start.
            case Action.StartClip:
              Initialise();
              m_cbPause.Checked = false;
              m_cbPause.Text = "Pause";
              m_cbPause.BackColor = Color.SkyBlue;
              m_axWindowsMediaPlayer.URL = "Video/" + VideoFileName + ".wmv";
              m_axWindowsMediaPlayer.Ctlcontrols.play();
              break;
            case Action.ContinueClip:
              ContinueClip();
              break;
            case Action.StartTimeOut:
              // ActionValue counts pulses: 50 raises Event.Timeout five seconds later.
              m_lSecondsFromTimeout = DecisionTable.ActionValue;
              break;
            case Action.ContAndTime:
              m_lSecondsFromTimeout = DecisionTable.ActionValue;
              ContinueClip();
              break;
            case Action.SetTrigger:
              m_lPositionTrigger = DecisionTable.ActionValue;
              break;
            case Action.ContAndSetTrigger:
              m_lPositionTrigger = DecisionTable.ActionValue;
              ContinueClip();
              break;
            case Action.PauseClip:
              PauseClip();
              break;
            case Action.StopClip:
              m_axWindowsMediaPlayer.Ctlcontrols.stop();
              break;
            // ActionValue is tenths of a second, held as a double so the fraction survives: 125
            // seeks to 12.5 seconds.
            case Action.SetPosition:
              double dSetPosition = DecisionTable.ActionValue;
              m_axWindowsMediaPlayer.Ctlcontrols.currentPosition = dSetPosition / 10;
              m_axWindowsMediaPlayer.Ctlcontrols.play();
              break;
            case Action.LogClick:
              // Position converted to tenths and truncated: 12.37 seconds logs as 123.
              long lClickTicks = (long)(m_axWindowsMediaPlayer.Ctlcontrols.currentPosition * 10);
              ClickMonitor.LogClick(lClickTicks, (int)DecisionTable.ActionValue);
              break;
            case Action.TimeDisplayOn:
              m_lblTimeDisplay.Visible = true;
              break;
            case Action.TimeDisplayOff:
              m_lblTimeDisplay.Visible = false;
              break;
            // Setting the URL again restarts the clip from the beginning after StartClickReview;
            // invalidating the flags label makes it repaint.
            case Action.StartReview:
              ClickMonitor.StartClickReview();
              m_lblFlags.Invalidate();
              m_axWindowsMediaPlayer.URL = "Video/" + VideoFileName + ".wmv";
              m_axWindowsMediaPlayer.Ctlcontrols.play();
              break;
            // Clears the existing monitor in place, then seeks to ActionValue tenths of a second
            // and plays.
            case Action.StartCommentary:
              ClickMonitor.Initialise();
              m_lblFlags.Invalidate();
              double dPosition = DecisionTable.ActionValue;
              m_axWindowsMediaPlayer.Ctlcontrols.currentPosition = dPosition / 10;
              m_axWindowsMediaPlayer.Ctlcontrols.play();
              break;
            case Action.ShowScore:
              m_lblTimer.Text = ClickMonitor.ScoreMessage;
              break;
            case Action.MessageON:
              m_lblMessage.Visible = true;
              long lMessageNo = DecisionTable.ActionValue;
              if (lMessageNo <= 1 && lMessageNo >= 0)
              {
                switch (lMessageNo)
                {
                  case 0:
                    m_lblMessage.Text = "Connecting";
                    break;
                  case 1:
                    m_lblMessage.Text = "Click to start";
                    break;
                }
              }
              else
                m_lblMessage.Text = "Unknown message";
              break;
            case Action.MessageOFF:
              m_lblMessage.Text = "";
              m_lblMessage.Visible = false;
              break;
            case Action.NoAction:
              break;
          }
        }
        // Cleared only once the table ends the chain.
        m_bActionInProgress = false;
      }
    }
    public void TimerPulse()
    {// occurs every tenth second
      // ClockTick goes first, so a timeout or trigger its action sets is checked in this same
      // pulse: a StartTimeOut of 30 drops to 29 here and raises Timeout 29 pulses later.
      PassEvent(Event.ClockTick, 0);
      if (m_lSecondsFromTimeout > 0)
      {
        --m_lSecondsFromTimeout;
        if (m_lSecondsFromTimeout == 0)
          PassEvent(Event.Timeout, 0);
        // Whole seconds left by integer division: 25 pulses show "2".
        m_lblTimeDisplay.Text = (m_lSecondsFromTimeout / 10).ToString();
      }
      double dCurrentPosition = m_axWindowsMediaPlayer.Ctlcontrols.currentPosition;
      // Fires only while playing and once the position reaches the trigger; the trigger is cleared
      // before PassEvent so an action that sets a new one keeps it.
      if (m_lPositionTrigger > 0 && m_axWindowsMediaPlayer.playState == WMPPlayState.wmppsPlaying
        && m_lPositionTrigger <= (long)(dCurrentPosition * 10))
      {
        m_lPositionTrigger = 0;
        PassEvent(Event.Trigger, 0);
      }
      //deal with click review
      if (m_oClickMonitor.IsClickReviewEvent((long)(dCurrentPosition * 10)))
      {
        PassEvent(Event.ReviewClick, 0);
        m_lblFlags.Invalidate();
      }
    }
    public void StateChange(int iState)
    {
      // The player's state code becomes the event value.
      PassEvent(Event.StateChange, iState);
    }
    public void MarkerHit(int iMarkerNum)
    {
      PassEvent(Event.MarkerHit, iMarkerNum);
    }
    /// <summary>
    /// Needs the labels supplied by the overload below; before that call they are null.
    /// </summary>
    public void Initialise()
    {
      m_lSecondsFromTimeout = 0;
      m_lPositionTrigger = 0;
      m_oClickMonitor = new CClickMonitor();
      m_lblTimer.Text = "";
      m_lblTimeDisplay.Visible = false;
    }
    /// <summary>
    /// Stores the player and controls the clip drives, then resets run state; call after
    /// construction or loading and before any event.
    /// </summary>
    public void Initialise(AxWindowsMediaPlayer axWindowsMediaPlayer, System.Windows.Forms.Label lblTimer,
      System.Windows.Forms.Label lblTimerDisplay, Label lblMessage, Label lblFlags,
      Button btnShowHits, System.Windows.Forms.Button btnCommentary, System.Windows.Forms.CheckBox cbPause)
    {
      m_axWindowsMediaPlayer = axWindowsMediaPlayer;
      m_lblTimer = lblTimer;
      m_lblTimeDisplay = lblTimerDisplay;
      m_lblFlags = lblFlags;
      m_lblMessage = lblMessage;
      m_btnShowHits = btnShowHits;
      m_btnCommentary = btnCommentary;
      m_cbPause = cbPause;
      Initialise();
    }
  }
}
