using System;
using System.Media;

namespace DorvoVan.Game
{
    public class SoundFilePlayer
    {
        SoundPlayer player;
        SoundStream stream;
        string FilePath
        {
            set
            {
                lock (player)
                    player.Stop();
                if (stream != null)
                    stream.Dispose();
                stream = new SoundStream(value, this);
            }
        }

        private event EventHandler PlayerSuspend;
        private event EventHandler PlayerStop;

        private event FileChangeEventHandler FileChange;
        private event DiscreatingEventHandler Discreating;

        public SoundFilePlayer() : this("") { }
        public SoundFilePlayer(string soundLocation)
        {
            stream = new SoundStream(soundLocation, this);
            player = new SoundPlayer(stream);
        }

        public void Play() { player.Play(); }
        public void Stop() { player.Stop(); PlayerStop(this, new EventArgs()); }
        public void Suspend() { player.Stop(); PlayerSuspend(this, new EventArgs()); }

        void Discreate()
        {
            player.Stop();
            Discreating();
            player.Dispose();
            stream.Dispose();
        }

        class SoundStream : System.IO.FileStream
        {
            string path;
            long ptr;
            int headerSize;
            SoundFilePlayer sfPlayer;

            public SoundStream(string path, SoundFilePlayer sfPlayer) : base(path, System.IO.FileMode.Open, System.IO.FileAccess.Read)
            {
                this.path = path;
                ptr = 0;
                this.sfPlayer = sfPlayer;
                RegistersfPlayerEventHandler();
            }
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
                            Position--;
                        }
                    }
                }
            }
            public override int Read(byte[] array, int offset, int count)
            {
                headerSize = GetHeaderSize();
                if (ptr > headerSize)
                {
                    base.Read(array, 0, headerSize);
                    base.Read(array, (int)ptr, (int)(count - ptr));
                    base.Read(array, headerSize, (int)(ptr - headerSize));
                }
                else
                    return base.Read(array, offset, count);
                return 0;
            }

            void RegistersfPlayerEventHandler()
            {
                sfPlayer.PlayerStop += new EventHandler(sfPlayer_PlayerStop);
                sfPlayer.PlayerSuspend += new EventHandler(sfPlayer_PlayerSuspend);
                sfPlayer.Discreating += new DiscreatingEventHandler(sfPlayer_Discreating);
            }

            void DisregistersfPlayerEventHandler()
            {
                sfPlayer.PlayerStop -= new EventHandler(sfPlayer_PlayerStop);
                sfPlayer.PlayerSuspend -= new EventHandler(sfPlayer_PlayerSuspend);
                sfPlayer.Discreating -= new DiscreatingEventHandler(sfPlayer_Discreating);
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
            }

            void sfPlayer_PlayerStop(object sender, EventArgs e) { ptr = 0; }
            void sfPlayer_PlayerSuspend(object sender, EventArgs e) { ptr = Position; }

            void sfPlayer_Discreating() { DisregistersfPlayerEventHandler(); }
        }

        delegate void FileChangeEventHandler(string path);
    }
}
