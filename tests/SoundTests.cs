/*
 * Checks that Sound.PlaySound answers true for a temporary file that exists, and false for the
 * same path with a suffix that names no file.
 */
using System;
using System.IO;
using GarreLix.Resources;
using Xunit;

namespace GarreLix.Tests
{
    public class SoundTests
    {
        [Fact]
        public void PlaySoundAnswersForAFileThatExistsOnly()
        {
            // GetTempFileName creates the file, empty, so the first call gets a path that exists.
            string file = Path.GetTempFileName();
            try
            {
                Assert.True(Sound.PlaySound(file, IntPtr.Zero, Sound.Flags.SND_FILENAME | Sound.Flags.SND_ASYNC));
                Assert.False(Sound.PlaySound(file + ".missing", IntPtr.Zero, Sound.Flags.SND_FILENAME));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
