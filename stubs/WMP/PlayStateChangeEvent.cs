/*
 * STAND-IN for the Windows Media Player ActiveX wrapper (AxWMPLib): the arguments and handler
 * type of the PlayStateChange event.
 */
namespace AxWMPLib
{
	public class _WMPOCXEvents_PlayStateChangeEvent
	{
		public int newState;

		public _WMPOCXEvents_PlayStateChangeEvent(int newState)
		{
			this.newState = newState;
		}
	}

	public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
}
