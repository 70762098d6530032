/*
 * Holds a shared, publicly writable separator array containing a single comma.
 */
namespace DorvoVan.Game.Scripts
{
    static class ScriptSettigs
    {
        public static string[] separator = new string[] { "," };        
    }
}
