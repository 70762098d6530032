/*
 * Carries a path of node names, the current position in it and an order string.
 */
namespace DorvoVan.Game.Scripts
{
    class Script
    {
        string[] name;
        /// <summary>
        /// Index into name of the next node to match; it starts at 0 and each forwarding node
        /// increments it.
        /// </summary>
        int count;
        bool isGet;
        string order;

        public string[] Name { get { return name; } }       
        public int Count { get { return count; } set { count = value; } }
        public bool IsGet { get { return isGet; } set { isGet = value; } }
        public string Order { get { return order; } }

        public Script()
        {
            count = 0;
            isGet = false;
        }

        public Script(string[] name, string order) : this()
        {
            this.name = name;
            this.order = order;
        }
    }
}
