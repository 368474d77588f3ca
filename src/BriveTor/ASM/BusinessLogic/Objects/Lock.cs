/*
 * Holds one lock record: the login and instance that took it, the item and lock type it covers,
 * and when it was acquired, times out and was released.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class Lock
    {
        private Int32 id;
        private String _instance_identifier;
        private String _login;
        private String _item;
        /// <summary>
        /// Nullable, so a lock can name an Item without giving a numeric id.
        /// </summary>
        private Int32? _item_id;
        private String _lock_type;
        /// <summary>
        /// DateTime is a value type, so these three times read DateTime.MinValue until assigned;
        /// Released is MinValue, not null, before it is set.
        /// </summary>
        private DateTime _acquired;
        private DateTime _timeout;
        private DateTime _released;

        public Int32 Id
        {
            get { return id; }
            set { id = value; }
        }

        public String InstanceIdentifier
        {
            get { return _instance_identifier; }
            set { _instance_identifier = value; }
        }

        public String Login
        {
            get { return _login; }
            set { _login = value; }
        }

        public String Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public Int32? ItemId
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        public String LockType
        {
            get { return _lock_type; }
            set { _lock_type = value; }
        }

        public DateTime Acquired
        {
            get { return _acquired; }
            set { _acquired = value; }
        }

        public DateTime Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public DateTime Released
        {
            get { return _released; }
            set { _released = value; }
        }
    }
}
