/*
 * Maps the prod_lock table to an entity. Each row holds a lock id, a component id and identifier,
 * a user login, an item name with an optional item id, a lock type, acquired and timeout times,
 * and an optional released time. As in the other entities, the static constructor registers script
 * ids, every setter calls SetProp, and ObjectFactory, BindParams, Marshal and Unmarshal share one
 * ten-column order. Lookup is the only instance query: it stores the item values on the entity
 * itself and then calls the base Lookup on it.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;

    [Serializable]
    public class prod_lock : Entity<prod_lock>
    {
        #region Member Variables and Properties
        int m_lock_id;
        int m_component_id;
        string m_component_identifier;
        string m_user_login;
        string m_item;
        int? m_item_id = null;
        string m_lock_type;
        /// <summary>
        /// acquired and timeout both default to the current UTC time when an instance is built.
        /// Each reads the clock separately, so the two can differ by a few ticks. ObjectFactory and
        /// Unmarshal overwrite both from the row.
        /// </summary>
        DateTime m_acquired = DateTime.Now.ToUniversalTime();
        DateTime m_timeout = DateTime.Now.ToUniversalTime();
        /// <summary>
        /// Stays null until a released time is set or read from a row.
        /// </summary>
        DateTime? m_released = null;

        /// <summary>
        /// Registers this entity's script ids before first use; RetrieveAll reads RetrieveAllSQL
        /// from here.
        /// </summary>
        static prod_lock()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x1180101;
            RetrieveSQL = 0x1180201;
            RetrieveAllSQL = 0x1180301;
            RetrieveByValAndSQL = 0x1180302;
            RetrieveByValOrSQL = 0x1180303;
            UpdateSQL = 0x1180401;
            DeleteSQL = 0x1180501;
        }

        /// <summary>
        /// Routes through lock_id, so setting key_id also calls SetProp for lock_id.
        /// </summary>
        public override int key_id
        {
            get
            {
                return lock_id;
            }

            set
            {
                lock_id = value;
            }
        }

        [SqlField]
        public int lock_id
        {
            get
            {
                return m_lock_id;
            }
            set
            {
                m_lock_id = value;
                SetProp("lock_id");
            }
        }
        
        [SqlField]
        public int component_id
        {
            get
            {
                return m_component_id;
            }
            set
            {
                m_component_id = value;
                SetProp("component_id");
            }
        }
        
        [SqlField]
        public string component_identifier
        {
            get
            {
                return m_component_identifier;
            }
            set
            {
                m_component_identifier = value;
                SetProp("component_identifier");
            }
        }
        
        [SqlField]
        public string user_login
        {
            get
            {
                return m_user_login;
            }
            set
            {
                m_user_login = value;
                SetProp("user_login");
            }
        }
        
        [SqlField]
        public string item
        {
            get
            {
                return m_item;
            }
            set
            {
                m_item = value;
                SetProp("item");
            }
        }
        
        [SqlField]
        public int? item_id
        {
            get
            {
                return m_item_id;
            }
            set
            {
                m_item_id = value;
                SetProp("item_id");
            }
        }
        
        [SqlField]
        public string lock_type
        {
            get
            {
                return m_lock_type;
            }
            set
            {
                m_lock_type = value;
                SetProp("lock_type");
            }
        }
        
        [SqlField]
        public DateTime acquired
        {
            get
            {
                return m_acquired;
            }
            set
            {
                m_acquired = value;
                SetProp("acquired");
            }
        }
        
        [SqlField]
        public DateTime timeout
        {
            get
            {
                return m_timeout;
            }
            set
            {
                m_timeout = value;
                SetProp("timeout");
            }
        }
        
        [SqlField]
        public DateTime? released
        {
            get
            {
                return m_released;
            }
            set
            {
                m_released = value;
                SetProp("released");
            }
        }
        #endregion
        public prod_lock()
        {
        }
        /// <summary>
        /// Computes the table fingerprint over prod_lock: the average of per-row BINARY_CHECKSUM
        /// values read under NOLOCK, returned as text. It returns the string "null" for an empty
        /// table.
        /// </summary>
        new public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();

            string sqlCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) "
                + "FROM [dbo].[prod_lock] WITH (nolock)";

            aTran.Cmd.CommandText = sqlCmd;
            aTran.Cmd.CommandType = CommandType.Text;
            Object val = aTran.Cmd.ExecuteScalar();

            if ((Object)System.DBNull.Value == val)
                return "null";

            return (string)val;
        }
        #region EntityFactory Methods
        /// <summary>
        /// Positions 0 to 9 follow the column order. item_id at 5 and released at 9 turn DBNull
        /// into null. The int ids and the DateTime slots 7 and 8 are unboxed directly and throw
        /// InvalidCastException on DBNull. The string slots 2, 3, 4 and 6 are cast directly and
        /// throw on DBNull too.
        /// </summary>
        protected static prod_lock ObjectFactory(Object[] aValues)
        {
            prod_lock o = new prod_lock
            {
                lock_id = (int)aValues[0],
                component_id = (int)aValues[1],
                component_identifier = (string)aValues[2],
                user_login = (string)aValues[3],
                item = (string)aValues[4],
                item_id = aValues[5] == System.DBNull.Value ? default(int?) : (int?)(int)aValues[5],
                lock_type = (string)aValues[6],
                acquired = (DateTime)aValues[7],
                timeout = (DateTime)aValues[8],
                released = aValues[9] == System.DBNull.Value ? default(DateTime?) : (DateTime?)(DateTime)aValues[9],
            };

            return o;
        }

        /// <summary>
        /// The four text parameters are declared with size 128. The three date parameters use
        /// DbType.DateTime with size 0, as do the two int ids and item_id.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@lock_id", DbType.Int32, 0);
            BindParam(aTran, "@component_id", DbType.Int32, 0);
            BindParam(aTran, "@component_identifier", DbType.String, 128);
            BindParam(aTran, "@user_login", DbType.String, 128);
            BindParam(aTran, "@item", DbType.String, 128);
            BindParam(aTran, "@item_id", DbType.Int32, 0);
            BindParam(aTran, "@lock_type", DbType.String, 128);
            BindParam(aTran, "@acquired", DbType.DateTime, 0);
            BindParam(aTran, "@timeout", DbType.DateTime, 0);
            BindParam(aTran, "@released", DbType.DateTime, 0);
        }
        #endregion

        #region Marshal and Unmarshal Methods
        /// <summary>
        /// Slots 0 to 9 must stay in the same order as BindParams and ObjectFactory; the nullable
        /// item_id and released go in as nullable values.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, lock_id);
            Marshal(aTran, 1, component_id);
            Marshal(aTran, 2, component_identifier);
            Marshal(aTran, 3, user_login);
            Marshal(aTran, 4, item);
            Marshal(aTran, 5, item_id);
            Marshal(aTran, 6, lock_type);
            Marshal(aTran, 7, acquired);
            Marshal(aTran, 8, timeout);
            Marshal(aTran, 9, released);
        }

        /// <summary>
        /// Writes into the backing fields directly, so no SetProp calls are made and the
        /// constructor's default times are replaced.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_lock_id, 0);
            Unmarshal(aTran, ref m_component_id, 1);
            Unmarshal(aTran, ref m_component_identifier, 2);
            Unmarshal(aTran, ref m_user_login, 3);
            Unmarshal(aTran, ref m_item, 4);
            Unmarshal(aTran, ref m_item_id, 5);
            Unmarshal(aTran, ref m_lock_type, 6);
            Unmarshal(aTran, ref m_acquired, 7);
            Unmarshal(aTran, ref m_timeout, 8);
            Unmarshal(aTran, ref m_released, 9);
        }
        #endregion
        /// <summary>
        /// Replaces any command already on the transaction before loading the RetrieveAll script
        /// registered in the static constructor.
        /// </summary>
        public static prod_lock[] RetrieveAll(Transaction aTran)
        {
            // Create and store the command object to be used in subsequent method calls
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(prod_lock.Namespace, prod_lock.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Sets item_id and item on this instance through their setters, so both are also passed to
        /// SetProp, and then calls base.Lookup(tr) on the same instance. A null argument is stored
        /// as null, and both values stay on the object after the call.
        /// </summary>
        public prod_lock[] Lookup(Transaction tr, int? item_id_, string item_)
        {
            item_id = item_id_;
            item = item_;
            return base.Lookup(tr);
        }
    }
}
