/*
 * Links one node to its sender and turns the sender's decisions into events or actions. A script
 * caught by the owner node is re-raised as ScriptCatch for the sender. Scripts the sender forwards
 * to children come back out as ScriptSend, which the owner node relays to its children. Scripts
 * addressed to the owner go to the subclass's TranslateScript. When the owner raises Discreating,
 * the reader passes it to the sender first and then drops its own subscriptions.
 */
namespace DorvoVan.Game.Scripts
{
    abstract class ScriptReader : IScriptReader
    {
        IGameObject owner;
        ScriptSender sender;

        public event ScriptEventHandler ScriptCatch;
        public event ScriptEventHandler ScriptSend;
        public event DiscreatingEventHandler Discreating;

        public ScriptReader(IGameObject owner)
        {
            this.owner = owner;
            // The sender subscribes to this reader's ScriptCatch and Discreating in its own
            // constructor, so no further wiring is needed for it.
            sender = new ScriptSender(this, owner);
            RegisterOwnerEventHandler();
            RegisterSeaderEventHandler();
        }

        void RegisterOwnerEventHandler()
        {
            owner.ScriptCatch += new ScriptEventHandler(owner_ScriptCatch);
            owner.Discreating += new DiscreatingEventHandler(owner_Discreating);
        }

        void DisregisterOwnerEventHandler()
        {
            owner.ScriptCatch -= new ScriptEventHandler(owner_ScriptCatch);
            owner.Discreating -= new DiscreatingEventHandler(owner_Discreating);
        }

        void RegisterSeaderEventHandler()
        {
            sender.ChildScriptSend += new ScriptEventHandler(sender_ChildScriptSend);
            sender.OwnerScriptSend += new ScriptEventHandler(sender_OwnerScriptSend);
        }

        void DisregisterSenderEventHandler()
        {
            sender.ChildScriptSend -= new ScriptEventHandler(sender_ChildScriptSend);
            sender.OwnerScriptSend -= new ScriptEventHandler(sender_OwnerScriptSend);
        }

        protected virtual void Discreate()
        {
            // Raising Discreating first lets the sender unhook from this reader before the reader
            // unhooks from the sender and the owner.
            Discreating();
            DisregisterSenderEventHandler();
            DisregisterOwnerEventHandler();
        }

        protected abstract void TranslateScript(Script sendScript);

        #region Вызов событий
        void owner_ScriptCatch(Script sendScript)
        {
            ScriptCatch(sendScript);
        }

        void owner_Discreating()
        {
            Discreate();
        }

        void sender_ChildScriptSend(Script sendScript)
        {
            ScriptSend(sendScript);
        }

        void sender_OwnerScriptSend(Script sendScript)
        {
            TranslateScript(sendScript);
        } 
        #endregion


    }
}
