/*
 * STAND-IN for the Windows Media Player type library (WMPLib): the play states with the player's
 * own numbers.
 */
namespace WMPLib
{
	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsStopped = 1,
		wmppsPaused = 2,
		wmppsPlaying = 3,
		wmppsScanForward = 4,
		wmppsScanReverse = 5,
		wmppsBuffering = 6,
		wmppsWaiting = 7,
		wmppsMediaEnded = 8,
		wmppsTransitioning = 9,
		wmppsReady = 10,
		wmppsReconnecting = 11,
		wmppsLast = 12
	}
}
