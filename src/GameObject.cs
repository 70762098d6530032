using DorvoVan.Game.Scripts;

namespace DorvoVan.Game
{
    abstract class GameObject : IGameObject
    {
        string name;
        IGameObject parent;
        IGameObject[] childs;
        IScriptReader reader;

        public string Name { get { return name; } }

        public event ScriptEventHandler ScriptCatch;
        public event ScriptEventHandler ChildScriptSend;
        public event DiscreatingEventHandler Discreating;

        public GameObject() 
        {
            MakeReader();
            RegisterReaderEventHandler();
        }

        void RegisterReaderEventHandler() 
        {
            reader.ScriptSend += new ScriptEventHandler(reader_ScriptSend);
        }

        void DisregisterSenderEventHandler() 
        {
            reader.ScriptSend -= new ScriptEventHandler(reader_ScriptSend);
        }

        void RegisterParentEventHandler()
        {
            parent.ChildScriptSend += new ScriptEventHandler(parent_ChildScriptSend);
        }

        void DisRegisterParentEventHandler()
        {
            parent.ChildScriptSend -= new ScriptEventHandler(parent_ChildScriptSend);
        }

        void Discreate() 
        {
            Discreating();
            DisregisterSenderEventHandler();

            if(parent != null)
                DisRegisterParentEventHandler();
        }

        protected abstract void MakeReader();

        #region Вызов событий
        void reader_ScriptSend(Script sendScript)
        {
            ChildScriptSend(sendScript);
        }

        void parent_ChildScriptSend(Script sendScript)
        {
            ScriptCatch(sendScript);
        } 
        #endregion
    }
}
