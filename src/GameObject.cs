/*
 * Base node of a tree of named objects that pass scripts along by events. Each node owns a reader
 * made by the subclass. Scripts arriving through CatchScript or from the parent's ChildScriptSend
 * go out as ScriptCatch to that reader. Whatever the reader sends back is re-raised as
 * ChildScriptSend for child nodes. Discreate raises Discreating before the node unhooks from its
 * reader and its parent.
 */
using DorvoVan.Game.Scripts;

namespace DorvoVan.Game
{
    abstract class GameObject : IGameObject
    {
        string name;
        IGameObject parent;
        IGameObject[] childs;
        protected IScriptReader reader;

        public string Name { get { return name; } }

        public event ScriptEventHandler ScriptCatch;
        public event ScriptEventHandler ChildScriptSend;
        public event DiscreatingEventHandler Discreating;

        public GameObject(string name, IGameObject parent) 
        {
            this.name = name;
            this.parent = parent;
            // MakeReader must assign reader here, because the next call subscribes to it; it runs
            // inside the base constructor, before the subclass constructor body.
            MakeReader();
            RegisterReaderEventHandler();

            if (parent != null)
                RegisterParentEventHandler();
        }

        void RegisterReaderEventHandler() 
        {
            reader.ScriptSend += new ScriptEventHandler(reader_ScriptSend);
        }

        void DisregisterReaderEventHandler() 
        {
            // Removing with a fresh delegate works because delegates compare equal by target and
            // method.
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

        public void Discreate() 
        {
            Discreating();
            DisregisterReaderEventHandler();

            if(parent != null)
                DisRegisterParentEventHandler();
        }

        public void CatchScript(Script sendScript)
        {
            ScriptCatch(sendScript);
        }

        protected abstract void MakeReader();

        #region Вызов событий
        void reader_ScriptSend(Script sendScript)
        {
            if (ChildScriptSend != null)
                ChildScriptSend(sendScript);
        }

        void parent_ChildScriptSend(Script sendScript)
        {
            ScriptCatch(sendScript);
        } 
        #endregion
    }
}
