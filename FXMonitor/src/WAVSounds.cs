using System.Media;

namespace FXMonitor
{
    /// <summary>
    /// Plays alert sounds from WAV files.
    /// </summary>
    public class WAVSounds
    {
        /// <summary>
        /// Plays the file to its end before it returns.
        /// </summary>
        public static void Play(string strFilePath)
        {
            using (SoundPlayer player = new SoundPlayer(strFilePath))
            {
                player.PlaySync();
            }
        }
    }
}
