/*
 * Checks that scripts sent to the world root reach only the object their comma-separated path
 * names, using readers that record translations in a list rather than printing them.
 */
using System;
using System.Collections.Generic;
using DorvoVan.Game.Scripts;
using Xunit;

namespace DorvoVan.Game.Tests
{
    public class GameObjectTests
    {
        /// <summary>
        /// Static so the nested readers can reach it; cleared in the constructor, which xUnit runs
        /// before each test.
        /// </summary>
        static List<string> translated = new List<string>();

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
                translated.Add(owner.Name + ": " + sendScript.Order);
            }
        }

        Item world;
        Item hero;

        public GameObjectTests()
        {
            translated.Clear();
            world = new Item("world", null);
            hero = new Item("hero", world);
            new Item("orc", world);
            new Item("sword", hero);
        }

        void Send(string path, string order)
        {
            world.CatchScript(new Script(path.Split(ScriptSettigs.separator, StringSplitOptions.None), order));
        }

        [Fact]
        public void ScriptReachesTheObjectItsPathNames()
        {
            Send("world,hero,sword", "swing");
            Send("world,orc", "growl");
            Send("world", "turn");
            // Only the object at the end of the path translates; world and hero pass the first
            // script on without recording it.
            Assert.Equal(new string[] { "sword: swing", "orc: growl", "world: turn" }, translated);
        }

        [Fact]
        public void MisaddressedScriptIsTranslatedByNobody()
        {
            Send("moon,hero", "fly");
            Send("world,ghost", "haunt");
            Send("world,orc,club", "hit");
            // Each path fails at a different step: a wrong root, an unknown child, and a child
            // asked of orc, which has none.
            Assert.Empty(translated);
        }

        [Fact]
        public void DiscreatedObjectHasLeftTheTree()
        {
            hero.Discreate();
            Send("world,hero", "walk");
            Send("world,hero,sword", "swing");
            Send("world,orc", "growl");
            // Discreating hero cuts off its subtree too, so sword is unreachable, while its
            // sibling orc still answers.
            Assert.Equal(new string[] { "orc: growl" }, translated);
        }
    }
}
