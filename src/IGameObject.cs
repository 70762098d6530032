/*
 * Events a node exposes so its reader and child nodes can subscribe.
 */
using DorvoVan.Game.Scripts;

namespace DorvoVan.Game
{
    interface IGameObject
    {
        string Name { get; }

        event ScriptEventHandler ScriptCatch;
        event ScriptEventHandler ChildScriptSend;
        event DiscreatingEventHandler Discreating;
    }
}
