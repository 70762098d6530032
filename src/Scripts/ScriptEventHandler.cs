/*
 * Declares the callback type used by every script-passing event here.
 */
namespace DorvoVan.Game.Scripts
{
    delegate void ScriptEventHandler(Script sendScript);
}
