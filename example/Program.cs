/*
 * Builds an object tree, world holding hero and orc and hero holding sword, then reads console
 * lines until input ends: play, suspend and stop drive a sound player, and any other line with a
 * space goes to the world root as a script addressed by its first word.
 */
using System;
using DorvoVan.Game;
using DorvoVan.Game.Scripts;

namespace Example
{
    class Program
    {
        class Item : GameObject
        {
            public Item(string name, IGameObject parent) : base(name, parent) { }

            protected override void MakeReader()
            {
                reader = new ItemReader(this);
            }
        }

        class ItemReader : ScriptReader
        {
            IGameObject owner;

            public ItemReader(IGameObject owner) : base(owner)
            {
                this.owner = owner;
            }

            protected override void TranslateScript(Script sendScript)
            {
                Console.WriteLine(owner.Name + ": " + sendScript.Order);
            }
        }

        static void Main(string[] args)
        {
            Item world = new Item("world", null);
            Item hero = new Item("hero", world);
            new Item("orc", world);
            new Item("sword", hero);
            // The first argument, if given, is the sound file; otherwise the player starts without
            // one.
            SoundFilePlayer player = args.Length > 0 ? new SoundFilePlayer(args[0]) : new SoundFilePlayer();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // A count of 2 keeps later spaces in the order: "world,hero swing hard" gives path
                // "world,hero" and order "swing hard".
                string[] words = line.Split(new char[] { ' ' }, 2);
                if (line == "play")
                    player.Play();
                else if (line == "suspend")
                    player.Suspend();
                else if (line == "stop")
                    player.Stop();
                else if (words.Length == 2)
                    world.CatchScript(new Script(words[0].Split(ScriptSettigs.separator, StringSplitOptions.None), words[1]));
            }
        }
    }
}
