/*
 * STAND-IN for the Windows Media Player ActiveX wrapper (AxWMPLib): the arguments and handler
 * type of the ClickEvent event.
 */
namespace AxWMPLib
{
	public class _WMPOCXEvents_ClickEvent
	{
		public short nButton;
		public short nShiftState;
		public int fX;
		public int fY;

		public _WMPOCXEvents_ClickEvent(short nButton, short nShiftState, int fX, int fY)
		{
			this.nButton = nButton;
			this.nShiftState = nShiftState;
			this.fX = fX;
			this.fY = fY;
		}
	}

	public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);
}
