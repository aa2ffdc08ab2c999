/*
 * STAND-IN for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer). This
 * machine has no media renderer, so the control draws no video: it is a black panel with a clock.
 * URL names the media file; the file is a placeholder whose text may say how long the clip runs
 * ("duration=60", in seconds). play, pause, stop and currentPosition move a position driven by
 * the wall clock, every change of playState raises PlayStateChange with the player's own state
 * number, and the clip's end raises wmppsMediaEnded. A click on the control raises ClickEvent.
 */
namespace AxWMPLib
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using WMPLib;

	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		private string m_sURL = "";
		private string m_sUiMode = "full";
		private double m_dDuration;
		private double m_dStartPosition;
		private Stopwatch m_oClock = new Stopwatch();
		private WMPPlayState m_State = WMPPlayState.wmppsUndefined;
		private PlayerControls m_oControls;
		private Timer m_timerEnd = new Timer();
		private AxHost.State m_oOcxState;

		public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
		public event _WMPOCXEvents_ClickEventHandler ClickEvent;

		public AxWindowsMediaPlayer()
		{
			m_oControls = new PlayerControls(this);
			BackColor = System.Drawing.Color.Black;
			m_timerEnd.Interval = 100;
			m_timerEnd.Tick += new EventHandler(timerEnd_Tick);
		}

		public AxHost.State OcxState
		{
			get { return m_oOcxState; }
			set { m_oOcxState = value; }
		}

		public string uiMode
		{
			get { return m_sUiMode; }
			set { m_sUiMode = value; }
		}

		/// <summary>
		/// Naming a file loads it: the position goes back to 0 and the player is ready. A file
		/// that says no duration plays without an end.
		/// </summary>
		public string URL
		{
			get { return m_sURL; }
			set
			{
				m_sURL = value;
				m_oClock.Reset();
				m_dStartPosition = 0;
				m_dDuration = ReadDuration(value);
				SetState(WMPPlayState.wmppsReady);
			}
		}

		public WMPPlayState playState
		{
			get { return m_State; }
		}

		public IWMPControls Ctlcontrols
		{
			get { return m_oControls; }
		}

		public void close()
		{
			m_oClock.Reset();
			m_timerEnd.Stop();
			m_sURL = "";
			m_dStartPosition = 0;
			SetState(WMPPlayState.wmppsUndefined);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (ClickEvent != null)
			{
				System.Drawing.Point pt = PointToClient(Control.MousePosition);
				ClickEvent(this, new _WMPOCXEvents_ClickEvent(1, 0, pt.X, pt.Y));
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(Position.ToString("0.0") + " s  " + m_State, Font, System.Drawing.Brushes.Gray, 4, 4);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_timerEnd.Dispose();
			base.Dispose(disposing);
		}

		private double Position
		{
			get { return m_dStartPosition + m_oClock.Elapsed.TotalSeconds; }
		}

		private static double ReadDuration(string sFileName)
		{
			double dDuration = 0;
			if (sFileName != null && File.Exists(sFileName))
			{
				Match m = Regex.Match(File.ReadAllText(sFileName), @"duration\s*=\s*([0-9.]+)");
				if (m.Success)
					dDuration = Convert.ToDouble(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			return dDuration;
		}

		private void SetState(WMPPlayState state)
		{
			if (m_State != state)
			{
				m_State = state;
				Invalidate();
				if (PlayStateChange != null)
					PlayStateChange(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
			}
		}

		/// <summary>
		/// Repaints the position and ends the clip when the clock reaches its length, as the real
		/// control's media thread does.
		/// </summary>
		private void timerEnd_Tick(object sender, EventArgs e)
		{
			Invalidate();
			if (m_State == WMPPlayState.wmppsPlaying && m_dDuration > 0 && Position >= m_dDuration)
			{
				m_oClock.Reset();
				m_dStartPosition = m_dDuration;
				m_timerEnd.Stop();
				SetState(WMPPlayState.wmppsMediaEnded);
			}
		}

		private class PlayerControls : IWMPControls
		{
			private AxWindowsMediaPlayer m_oPlayer;

			public PlayerControls(AxWindowsMediaPlayer oPlayer)
			{
				m_oPlayer = oPlayer;
			}

			public void play()
			{
				AxWindowsMediaPlayer p = m_oPlayer;
				if (p.m_sURL == "" || p.m_State == WMPPlayState.wmppsPlaying)
					return;
				if (p.m_dDuration > 0 && p.m_dStartPosition >= p.m_dDuration)
					p.m_dStartPosition = 0;
				p.m_oClock.Reset();
				p.m_oClock.Start();
				p.m_timerEnd.Start();
				p.SetState(WMPPlayState.wmppsPlaying);
			}

			public void pause()
			{
				AxWindowsMediaPlayer p = m_oPlayer;
				if (p.m_State != WMPPlayState.wmppsPlaying)
					return;
				p.m_dStartPosition = p.Position;
				p.m_oClock.Reset();
				p.m_timerEnd.Stop();
				p.SetState(WMPPlayState.wmppsPaused);
			}

			public void stop()
			{
				AxWindowsMediaPlayer p = m_oPlayer;
				p.m_oClock.Reset();
				p.m_timerEnd.Stop();
				p.m_dStartPosition = 0;
				if (p.m_sURL != "")
					p.SetState(WMPPlayState.wmppsStopped);
			}

			public double currentPosition
			{
				get { return m_oPlayer.Position; }
				set
				{
					AxWindowsMediaPlayer p = m_oPlayer;
					p.m_dStartPosition = value;
					if (p.m_oClock.IsRunning)
					{
						p.m_oClock.Reset();
						p.m_oClock.Start();
					}
				}
			}
		}
	}
}
