// Stand-in for the Windows Media Player ActiveX control (its AxMediaPlayer and MediaPlayer
// interop), which these machines cannot have. There is no sound device either: Play() reads the
// WAV file named by FileName and reports mpPlaying for the length its header gives, then
// mpStopped, so that frmGame.PlaySound finds its players busy and free as with the real control.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace MediaPlayer
{
    public enum MPPlayStateConstants
    {
        mpStopped = 0,
        mpPlaying = 2
    }
}

namespace AxMediaPlayer
{
    public class AxMediaPlayer : Control, ISupportInitialize
    {
        private readonly Timer timer = new Timer();

        public AxHost.State OcxState { get; set; }
        public bool AutoStart { get; set; }
        public string FileName { get; set; }
        public MediaPlayer.MPPlayStateConstants PlayState { get; private set; }

        public AxMediaPlayer()
        {
            timer.Tick += delegate
            {
                timer.Stop();
                PlayState = MediaPlayer.MPPlayStateConstants.mpStopped;
            };
        }

        public void BeginInit() { }
        public void EndInit() { }

        public void Play()
        {
            byte[] wav = File.ReadAllBytes(FileName.Replace('\\', Path.DirectorySeparatorChar));
            // RIFF chunks follow the 12-byte header: the "fmt " chunk holds the bytes per second
            // at its 8th byte, and the "data" chunk's size is the sound's length in bytes.
            long bytesPerSecond = 0, dataSize = 0;
            for (int pos = 12; pos + 8 <= wav.Length; pos += 8 + BitConverter.ToInt32(wav, pos + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, pos, 4);
                if (id == "fmt ") bytesPerSecond = BitConverter.ToInt32(wav, pos + 16);
                else if (id == "data") dataSize = BitConverter.ToInt32(wav, pos + 4);
            }
            timer.Stop();
            timer.Interval = (int)Math.Max(1, dataSize * 1000 / Math.Max(1, bytesPerSecond));
            PlayState = MediaPlayer.MPPlayStateConstants.mpPlaying;
            timer.Start();
        }
    }
}
