/*
 * STAND-IN for the Windows Media Player type library (WMPLib): the transport controls the
 * project calls through AxWindowsMediaPlayer.Ctlcontrols.
 */
namespace WMPLib
{
	public interface IWMPControls
	{
		void play();
		void pause();
		void stop();
		double currentPosition { get; set; }
	}
}
