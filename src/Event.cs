/*
 * The events a hazard perception clip passes to its decision table: user actions from
 * formDSAClips, the 100 ms timer, the player's state changes and the clip's own timers. A row
 * whose event is None matches any event.
 */
namespace AutoTest
{
	public enum Event
	{
		None,
		StartClip,
		ContinueClip,
		Pause,
		Stop,
		UserClick,
		Practise,
		ShowHits,
		Commentary,
		ClockTick,
		Timeout,
		Trigger,
		ReviewClick,
		StateChange,
		MarkerHit
	}
}
