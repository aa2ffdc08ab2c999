/*
 * The actions a decision table row asks CHPClip.PassEvent to carry out on the player and the
 * labels. GetAction returns NoMatch when an end-stop row fails and NoAction when no row applies.
 */
namespace AutoTest
{
	public enum Action
	{
		NoAction,
		NoMatch,
		StartClip,
		ContinueClip,
		PauseClip,
		StopClip,
		StartTimeOut,
		ContAndTime,
		SetTrigger,
		ContAndSetTrigger,
		SetPosition,
		LogClick,
		TimeDisplayOn,
		TimeDisplayOff,
		StartReview,
		StartCommentary,
		ShowScore,
		MessageON,
		MessageOFF
	}
}
