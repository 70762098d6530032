/*
 * Declares an abstract base for readers that turn strings into Script objects.
 */
using System.Collections.Generic;

namespace DorvoVan.Game.Scripts
{
    abstract class SuperScriptReader
    {
        Queue<Script> scripts;

        protected abstract void TranslateStringToScript(string str, Script script);
    }
}
