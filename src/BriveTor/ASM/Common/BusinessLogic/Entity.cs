using System;

namespace BriveTor.ASM.Common.BusinessLogic
{
    public partial class Entity<DEL_type>
    {
        // The entity whose key is id, read from the database.
        public Entity(Transaction transaction, int id) : base (transaction)
        {
            _del_entity = new DEL_type();
            _del_entity.key_id = id;
            _del_entity.Retrieve(transaction.DBL_Transaction);
        }

        /// <summary>
        /// Works like the int constructor but keys the row by long_key_id, and also reads it at
        /// once.
        /// </summary>
        public Entity(Transaction transaction, long id) : base (transaction)
        {
            _del_entity = new DEL_type();
            _del_entity.long_key_id = id;
            _del_entity.Retrieve(transaction.DBL_Transaction);
        }
    }
}
