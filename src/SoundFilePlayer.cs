/*
 * Plays a WAV file through SoundPlayer so that playback can be suspended and later resumed near
 * the same spot. The player owns a nested FileStream subclass that subscribes to the player's
 * private play, stop, suspend and teardown events. On play the stream records the start time. On
 * suspend it turns the elapsed time into a byte offset, and Reload hands the stream back to
 * SoundPlayer from position zero. Later reads return the header followed by the audio data rotated
 * to begin at that offset, so the next Play starts there.
 */
using System;
using System.Media;

namespace DorvoVan.Game
{
    public class SoundFilePlayer
    {
        SoundPlayer player;
        SoundStream stream;
        public string FilePath
        {
            set
            {
                // Stops playback before swapping streams; disposing the old stream also detaches
                // its handlers from this player.
                lock (player)
                    player.Stop();
                if (stream != null)
                    stream.Dispose();
                stream = new SoundStream(value, this);
                player.Stream = stream;
            }
        }

        private event EventHandler PlayerPlay;
        private event EventHandler PlayerSuspend;
        private event EventHandler PlayerStop;

        private event FileChangeEventHandler FileChange;
        private event DiscreatingEventHandler Discreating;

        public SoundFilePlayer() : this("") { }
        public SoundFilePlayer(string soundLocation)
        {
            // An empty path leaves no stream, so Stop and Suspend do nothing until FilePath is
            // set.
            if (soundLocation != "")
                stream = new SoundStream(soundLocation, this);
            player = new SoundPlayer(stream);
        }

        public void Play() { player.Play(); if (PlayerPlay != null) PlayerPlay(this, new EventArgs()); }
        public void Stop() { if (stream == null) return; player.Stop(); PlayerStop(this, new EventArgs()); Reload(); }
        /// <summary>
        /// The suspend event must run before Reload, because its handler moves Position while
        /// computing the resume offset and Reload then rewinds it to zero.
        /// </summary>
        public void Suspend() { if (stream == null) return; player.Stop(); PlayerSuspend(this, new EventArgs()); Reload(); }

        /// <summary>
        /// Clearing and reassigning Stream makes SoundPlayer take up the rewound stream on the next
        /// Play.
        /// </summary>
        void Reload()
        {
            stream.Position = 0;
            player.Stream = null;
            player.Stream = stream;
        }

        /// <summary>
        /// Raises Discreating before disposing, so the stream unsubscribes from this player first.
        /// </summary>
        public void Discreate()
        {
            player.Stop();
            if (Discreating != null)
                Discreating();
            player.Dispose();
            if (stream != null)
                stream.Dispose();
        }

        class SoundStream : System.IO.FileStream
        {
            string path;
            /// <summary>
            /// File offset where the next playback starts; a value not past the header means plain
            /// sequential reading.
            /// </summary>
            long ptr;
            int headerSize;
            DateTime playTime;
            bool played;
            SoundFilePlayer sfPlayer;

            public SoundStream(string path, SoundFilePlayer sfPlayer) : base(path, System.IO.FileMode.Open, System.IO.FileAccess.Read)
            {
                this.path = path;
                ptr = 0;
                this.sfPlayer = sfPlayer;
                RegistersfPlayerEventHandler();
            }
            /// <summary>
            /// Scans from the start for the bytes "data" and returns the offset after that tag plus
            /// its four-byte size field, which is the first audio byte of a WAV file, or 0 if the
            /// tag is not found; Position is restored either way.
            /// </summary>
            int GetHeaderSize()
            {
                long oldPtr = Position;
                Position = 0;
                while (true)
                {
                    int current = ReadByte();
                    if (current < 0)
                    {
                        Position = oldPtr;
                        return 0;
                    }
                    if (current == 'd')
                    {
                        if (ReadByte() == 'a')
                        {
                            if (ReadByte() == 't')
                            {
                                if (ReadByte() == 'a')
                                {
                                    int headerPtr = (int)Position + 4;
                                    Position = oldPtr;
                                    return headerPtr;
                                }
                            }
                            // Steps back one byte so the byte that broke the match is examined
                            // again as a possible 'd'.
                            Position--;
                        }
                    }
                }
            }
            /// <summary>
            /// Treats Position as a position in a virtual file made of three segments: the header,
            /// the data from ptr to the end, then the data from the header up to ptr. With
            /// headerSize 44, ptr 100 and Length 1000, the segments are 44, 900 and 56 bytes long,
            /// so virtual position 50 reads file byte 106.
            /// </summary>
            public override int Read(byte[] array, int offset, int count)
            {
                headerSize = GetHeaderSize();
                if (ptr > headerSize)
                {
                    long[] from = { 0, ptr, headerSize };
                    long[] to = { headerSize, Length, ptr };
                    long position = Position;
                    long begin = 0;
                    int read = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        long end = begin + to[i] - from[i];
                        if (position + read < end && read < count)
                        {
                            // Maps the virtual position into segment i of the real file; each read
                            // stops at the segment end or at the remaining count.
                            Position = from[i] + position + read - begin;
                            read += base.Read(array, offset + read, (int)Math.Min(end - position - read, count - read));
                        }
                        begin = end;
                    }
                    // Leaves Position at the virtual position so the next call continues in
                    // sequence.
                    Position = position + read;
                    return read;
                }
                else
                    return base.Read(array, offset, count);
            }

            void RegistersfPlayerEventHandler()
            {
                sfPlayer.PlayerPlay += new EventHandler(sfPlayer_PlayerPlay);
                sfPlayer.PlayerStop += new EventHandler(sfPlayer_PlayerStop);
                sfPlayer.PlayerSuspend += new EventHandler(sfPlayer_PlayerSuspend);
                sfPlayer.Discreating += new DiscreatingEventHandler(sfPlayer_Discreating);
            }

            void DisregistersfPlayerEventHandler()
            {
                sfPlayer.PlayerPlay -= new EventHandler(sfPlayer_PlayerPlay);
                sfPlayer.PlayerStop -= new EventHandler(sfPlayer_PlayerStop);
                sfPlayer.PlayerSuspend -= new EventHandler(sfPlayer_PlayerSuspend);
                sfPlayer.Discreating -= new DiscreatingEventHandler(sfPlayer_Discreating);
            }

            protected override void Dispose(bool disposing)
            {
                DisregistersfPlayerEventHandler();
                base.Dispose(disposing);
            }

            /// <summary>
            /// The start time lets Suspend estimate how far playback got.
            /// </summary>
            void sfPlayer_PlayerPlay(object sender, EventArgs e) { playTime = DateTime.Now; played = true; }
            /// <summary>
            /// Stop discards the resume offset so the next Play starts from the beginning.
            /// </summary>
            void sfPlayer_PlayerStop(object sender, EventArgs e) { ptr = 0; played = false; }
            void sfPlayer_PlayerSuspend(object sender, EventArgs e)
            {
                if (played)
                {
                    byte[] format = new byte[6];
                    // In the canonical WAV layout, offset 28 holds the four-byte byte rate and
                    // offset 32 the two-byte block align.
                    Position = 28;
                    base.Read(format, 0, 6);
                    int blockAlign = BitConverter.ToInt16(format, 4);
                    // Elapsed seconds times byte rate, rounded down to whole sample frames; 1.5 s
                    // at 176400 bytes per second with block align 4 gives 264600.
                    long reached = (long)((DateTime.Now - playTime).TotalSeconds * BitConverter.ToInt32(format, 0)) / blockAlign * blockAlign;
                    headerSize = GetHeaderSize();
                    // Adds the new progress to any earlier offset and wraps it within the audio
                    // data; with header 44, earlier ptr 0 and 1000000 data bytes, 264600 gives ptr
                    // 264644.
                    ptr = headerSize + (Math.Max(ptr - headerSize, 0) + reached) % (Length - headerSize);
                }
                played = false;
            }

            void sfPlayer_Discreating() { DisregistersfPlayerEventHandler(); }
        }

        delegate void FileChangeEventHandler(string path);
    }
}
