/*
 * STAND-IN for the Windows sound device (winmm.dll), built as libwinmm.so beside AutoTest.exe,
 * where Mono finds it for [DllImport("winmm.dll")]. It plays nothing: for each sound it is given
 * it writes one line to standard output, the file name for sndPlaySoundA, or the byte count and
 * sample rate of the WAV held in memory for PlaySound, and keeps that last sound as played.wav in
 * the working folder. The signatures match the P/Invoke declarations in CVoiceOver.cs and
 * FormQuest.cs: (string, int) and (byte[], IntPtr, int), as the real winmm functions take them.
 */
#include <stdio.h>
#include <stdint.h>
#include <string.h>

static uint32_t le32(const unsigned char *p)
{
	return p[0] | (p[1] << 8) | (p[2] << 16) | ((uint32_t)p[3] << 24);
}

/* Both calls return 1, as the real ones do when the sound plays, or 0 when a file cannot be opened. */
int sndPlaySoundA(const char *lpszSoundName, int uFlags)
{
	unsigned char arrBuffer[4096];
	size_t iCount;
	FILE *fIn;
	FILE *fOut;

	printf("sndPlaySoundA %s\n", lpszSoundName);
	fflush(stdout);
	fIn = fopen(lpszSoundName, "rb");
	if (fIn == NULL)
		return 0;
	fOut = fopen("played.wav", "wb");
	if (fOut == NULL)
	{
		fclose(fIn);
		return 0;
	}
	while ((iCount = fread(arrBuffer, 1, sizeof(arrBuffer), fIn)) > 0)
		fwrite(arrBuffer, 1, iCount, fOut);
	fclose(fIn);
	fclose(fOut);
	return 1;
}

/* The WAV is "RIFF", its length less 8, "WAVE", then chunks; "fmt " holds the sample rate. */
int PlaySound(const unsigned char *pszSound, void *hMod, uint32_t fdwSound)
{
	uint32_t uLength = le32(pszSound + 4) + 8;
	uint32_t uRate = 0;
	uint32_t uPos = 12;
	FILE *fOut;

	while (uPos + 8 <= uLength)
	{
		if (memcmp(pszSound + uPos, "fmt ", 4) == 0)
		{
			uRate = le32(pszSound + uPos + 12);
			break;
		}
		uPos += 8 + le32(pszSound + uPos + 4);
	}
	printf("PlaySound %u bytes %u Hz\n", uLength, uRate);
	fflush(stdout);
	fOut = fopen("played.wav", "wb");
	if (fOut == NULL)
		return 0;
	fwrite(pszSound, 1, uLength, fOut);
	fclose(fOut);
	return 1;
}
