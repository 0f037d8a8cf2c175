using System;
using System.Runtime.InteropServices;
using System.Media;

namespace GarreLix.Resources
{
    public class Sound
    {
        [DllImport("winmm.dll", SetLastError = true)]
        public static extern Boolean PlaySound(String pszSound, IntPtr hMod, Flags sf);

        [Flags]
        public enum Flags
        {
            /// <summary>
            /// play synchronously (default)
            /// </summary>
            SND_SYNC = 0x0000,
            /// <summary>
            /// play asynchronously
            /// </summary>
            SND_ASYNC = 0x0001,
            /// <summary>
            /// silence (!default) if sound not found
            /// </summary>
            SND_NODEFAULT = 0x0002,
            /// <summary>
            /// pszSound points to a memory file
            /// </summary>
            SND_MEMORY = 0x0004,
            /// <summary>
            /// loop the sound until next sndPlaySound
            /// </summary>
            SND_LOOP = 0x0008,
            /// <summary>
            /// don't stop any currently playing sound
            /// </summary>
            SND_NOSTOP = 0x0010,
            /// <summary>
            /// don't wait if the driver is busy
            /// </summary>
            SND_NOWAIT = 0x00002000,
            /// <summary>
            /// name is a registry alias
            /// </summary>
            SND_ALIAS = 0x00010000,
            /// <summary>
            /// alias is a predefined ID
            /// </summary>
            SND_ALIAS_ID = 0x00110000,
            /// <summary>
            /// name is file name
            /// </summary>
            SND_FILENAME = 0x00020000,
            /// <summary>
            /// name is resource name or atom
            /// </summary>
            SND_RESOURCE = 0x00040004,
        }
    }
}
