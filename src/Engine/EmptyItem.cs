/*
 * A GameItem that carries only an ID, created only inside the assembly; ID reads and writes the
 * inherited _id field.
 */
namespace WelsaLia.Engine
{
    sealed class EmptyItem : GameItem
    {
        public override int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        internal EmptyItem(int id)
        {
            ID = id;
        }
    }
}
