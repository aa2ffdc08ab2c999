/*
 * The winmm sound flags that CVoiceOver adds together before it calls sndPlaySoundA or PlaySound.
 */
namespace AutoTest
{
	public enum SoundFlags
	{
		SND_ASYNC = 0x0001,
		SND_NODEFAULT = 0x0002,
		SND_MEMORY = 0x0004,
		SND_LOOP = 0x0008,
		SND_NOSTOP = 0x0010
	}
}
