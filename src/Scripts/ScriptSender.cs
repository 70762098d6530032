/*
 * Decides, for each script its reader catches, whether the script belongs to this node, passes on
 * to children, or is ignored. It holds the owner only to read its name, and it listens only to the
 * reader.
 */
namespace DorvoVan.Game.Scripts
{
    class ScriptSender
    {
        IGameObject owner;
        IScriptReader reader;

        public event ScriptEventHandler ChildScriptSend;
        public event ScriptEventHandler OwnerScriptSend;
        public event DiscreatingEventHandler Discreating;

        public ScriptSender(IScriptReader reader, IGameObject owner) 
        {
            this.owner = owner;
            this.reader = reader;

            RegisterReaderEventHandler();
        }

        void RegisterReaderEventHandler()
        {
            reader.ScriptCatch += new ScriptEventHandler(reader_ScriptCatch);
            reader.Discreating += new DiscreatingEventHandler(reader_Discreating);
        }

        void DisregisterReaderEventHandler()
        {
            reader.ScriptCatch -= new ScriptEventHandler(reader_ScriptCatch);
            reader.Discreating -= new DiscreatingEventHandler(reader_Discreating);
        }

        void Discreate() 
        {
            if (Discreating != null)
                Discreating();
            DisregisterReaderEventHandler();          
        }

        #region Вызов событий
        void reader_ScriptCatch(Script sendScript)
        {
            // A node whose name differs from the entry at Count ignores the script; for example,
            // Name {"root","arm","hand"} with Count 1 is taken only by a node named arm.
            if (sendScript.Name[sendScript.Count] != owner.Name)
                return;

            // At the last index the script has reached its target and goes to the owner's reader;
            // otherwise Count moves on before the children see it.
            if (sendScript.Count == sendScript.Name.Length - 1)
            {
                OwnerScriptSend(sendScript);
            }
            else
            {
                sendScript.Count++;
                ChildScriptSend(sendScript);

                if (sendScript.IsGet)
                    sendScript.IsGet = true;
            }
        }

        void reader_Discreating()
        {
            Discreate();
        } 
        #endregion
    }
}
