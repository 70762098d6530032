/*
 * Events a script reader exposes to its node and its sender.
 */
namespace DorvoVan.Game.Scripts
{
    interface IScriptReader
    {
        event ScriptEventHandler ScriptCatch;
        event ScriptEventHandler ScriptSend;
        event DiscreatingEventHandler Discreating;
    }
}
