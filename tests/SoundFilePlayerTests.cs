/*
 * Tests a sound file player through its output, which the tests expect in a temporary file: the
 * constructor points ALSA at the asound.conf beside the test binaries and names that file in
 * SOUND_OUT. Test WAV samples hold their own positions, so the first sample Heard reads shows
 * where playback started.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace DorvoVan.Game.Tests
{
    public class SoundFilePlayerTests : IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates each file empty; Dispose, which xUnit calls after each
        /// test, deletes them.
        /// </summary>
        string output = Path.GetTempFileName();
        string wav = Path.GetTempFileName();
        string other = Path.GetTempFileName();

        public SoundFilePlayerTests()
        {
            Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "asound.conf"));
            Environment.SetEnvironmentVariable("SOUND_OUT", output);
            WriteWav(wav, 0);
            WriteWav(other, 8000);
        }

        public void Dispose()
        {
            File.Delete(output);
            File.Delete(wav);
            File.Delete(other);
        }

        /// <summary>
        /// Writes 16000 samples, 2 s of 16-bit mono PCM at 8000 Hz with byte rate 16000 and 32000
        /// data bytes, where sample i holds (first + i) % 16000: in wav a value of 4000 lies half a
        /// second in, and other starts at 8000.
        /// </summary>
        static void WriteWav(string path, int first)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write("RIFF".ToCharArray());
                writer.Write(36 + 32000);
                writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(16000);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write("data".ToCharArray());
                writer.Write(32000);
                for (int i = 0; i < 16000; i++)
                    writer.Write((short)((first + i) % 16000));
            }
        }

        // Mono closes a player's old device only when it is collected, and the device then writes the rest
        // of its play into the file it opened: each play gets a new file, so that nothing reaches a later one.
        void Silence()
        {
            File.Delete(output);
            File.WriteAllBytes(output, new byte[0]);
        }

        short Heard()
        {
            long length = 0;
            // Polls every 500 ms, at most 20 times, until the file is non-empty and its length
            // matches the previous check, so it waits for writing to settle.
            for (int wait = 0; wait < 20 && (length == 0 || length != new FileInfo(output).Length); wait++)
            {
                length = new FileInfo(output).Length;
                Thread.Sleep(500);
            }
            byte[] bytes = File.ReadAllBytes(output);
            Silence();
            short[] samples = new short[bytes.Length / 2];
            Buffer.BlockCopy(bytes, 0, samples, 0, bytes.Length);
            // At least 8000 samples, one second, must arrive, and each must follow the one before,
            // wrapping at 16000, so a gap or jump in playback fails here.
            Assert.True(samples.Length >= 8000, samples.Length + " samples heard");
            for (int i = 0; i < samples.Length; i++)
                Assert.Equal((samples[0] + i) % 16000, samples[i]);
            return samples[0];
        }

        [Fact]
        public void PlayPlaysTheFileFromItsStart()
        {
            SoundFilePlayer player = new SoundFilePlayer(wav);
            SoundFilePlayer second = new SoundFilePlayer(wav);
            player.Play();
            Assert.Equal(0, Heard());
            second.Play();
            Assert.Equal(0, Heard());
        }

        [Fact]
        public void SuspendGoesOnWhereItWasAndStopStartsOver()
        {
            SoundFilePlayer player = new SoundFilePlayer(wav);
            player.Play();
            Thread.Sleep(500);
            Silence();
            player.Suspend();
            player.Play();
            Thread.Sleep(300);
            player.Suspend();
            player.Suspend();
            short resumed = Heard();
            // The first resume lies at least 500 ms, 4000 samples, into the file; the next,
            // checked below, comes 300 ms to 500 ms, 2400 to 4000 samples, later.
            Assert.InRange(resumed, 4000, 12000);
            player.Play();
            Assert.InRange(Heard() - resumed, 2400, 4000);
            player.Stop();
            player.Play();
            Assert.Equal(0, Heard());
        }

        [Fact]
        public void PlayerWithoutFileIsGivenOneLater()
        {
            SoundFilePlayer player = new SoundFilePlayer();
            player.Stop();
            player.Suspend();
            player.FilePath = wav;
            player.Play();
            Assert.Equal(0, Heard());
            player.FilePath = other;
            player.Suspend();
            player.Play();
            // 8000 is other's first sample: after a new FilePath, Play starts that file from its
            // beginning rather than resuming.
            Assert.Equal(8000, Heard());
        }

        [Fact]
        public void DiscreateReleasesTheFile()
        {
            new SoundFilePlayer(wav).Discreate();
            File.Open(wav, FileMode.Open, FileAccess.Read, FileShare.None).Close();
            new SoundFilePlayer().Discreate();
        }
    }
}
