/*
 * Stand-in for Windows' winmm.dll, so that Sound.PlaySound runs on Linux under Mono. It is built
 * into stubs/libwinmm.so, which Mono loads for "winmm.dll" through LD_LIBRARY_PATH. It plays
 * nothing: PlaySound answers true when the flags hold SND_FILENAME and the named file opens for
 * reading, else false.
 */
#include <stdio.h>

#define SND_FILENAME 0x00020000

int PlaySound(const char *name, void *hmod, unsigned int flags)
{
	FILE *f;

	(void)hmod;
	if (!(flags & SND_FILENAME) || name == NULL)
		return 0;
	f = fopen(name, "rb");
	if (f == NULL)
		return 0;
	fclose(f);
	return 1;
}
