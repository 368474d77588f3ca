/*
 * Maps rows of the asm_fileinfo_function_condition_call_parameter table to objects and back. The
 * static constructor registers the script ids the base Entity class uses to look up SQL text.
 * BindParams declares the command parameters, Marshal fills them from the properties, and
 * Unmarshal reads them back into the fields. ObjectFactory builds an entity from a raw value
 * array, and all four use the same column positions 0 to 5. RetrieveAll loads every row through
 * the registered script, and Hash returns a checksum-based fingerprint of the whole table.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Instances can be copied by .NET serialization; the row values live in the m_ fields below,
    /// each exposed through a property tagged SqlField.
    /// </summary>
    [Serializable]
    public class asm_fileinfo_function_condition_call_parameter : Entity<asm_fileinfo_function_condition_call_parameter>
    {
        private int m_fileinfo_function_condition_call_parameter_id;

        private int m_fileinfo_function_condition_call_id;

        private int m_parameter_type_id;

        /// <summary>
        /// Holds the parameter's text value; BindParams declares its command parameter with a size
        /// of 512.
        /// </summary>
        private string m_value_string;

        /// <summary>
        /// Holds a 64-bit value, bound as DbType.Int64 and unboxed as long in ObjectFactory.
        /// </summary>
        private long m_value_integer;

        private int m_index;

        /// <summary>
        /// Sets statics inherited from Entity&lt;T&gt;. Each closed generic type has its own copy
        /// of static fields, so these values belong to this entity alone. RetrieveAll passes
        /// Namespace and RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript to fetch its script
        /// text.
        /// </summary>
        static asm_fileinfo_function_condition_call_parameter()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 2949377;
            RetrieveSQL = 2949633;
            RetrieveAllSQL = 2949889;
            RetrieveByValAndSQL = 2949890;
            RetrieveByValOrSQL = 2949891;
            UpdateSQL = 2950145;
            DeleteSQL = 2950401;
        }

        /// <summary>
        /// Gives the base class one uniform key; both accessors go through the id property, so
        /// setting key_id also runs that property's SetProp call.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.fileinfo_function_condition_call_parameter_id;
            }
            set
            {
                this.fileinfo_function_condition_call_parameter_id = value;
            }
        }

        [SqlField]
        public int fileinfo_function_condition_call_parameter_id
        {
            get
            {
                return this.m_fileinfo_function_condition_call_parameter_id;
            }
            set
            {
                this.m_fileinfo_function_condition_call_parameter_id = value;
                // Each setter stores the value and then records the property name with SetProp;
                // Unmarshal writes the m_ fields directly and skips these calls.
                this.SetProp("fileinfo_function_condition_call_parameter_id");
            }
        }

        [SqlField]
        public int fileinfo_function_condition_call_id
        {
            get
            {
                return this.m_fileinfo_function_condition_call_id;
            }
            set
            {
                this.m_fileinfo_function_condition_call_id = value;
                this.SetProp("fileinfo_function_condition_call_id");
            }
        }

        [SqlField]
        public int parameter_type_id
        {
            get
            {
                return this.m_parameter_type_id;
            }
            set
            {
                this.m_parameter_type_id = value;
                this.SetProp("parameter_type_id");
            }
        }

        [SqlField]
        public string value_string
        {
            get
            {
                return this.m_value_string;
            }
            set
            {
                this.m_value_string = value;
                this.SetProp("value_string");
            }
        }

        [SqlField]
        public long value_integer
        {
            get
            {
                return this.m_value_integer;
            }
            set
            {
                this.m_value_integer = value;
                this.SetProp("value_integer");
            }
        }

        [SqlField]
        public int index
        {
            get
            {
                return this.m_index;
            }
            set
            {
                this.m_index = value;
                this.SetProp("index");
            }
        }

        public asm_fileinfo_function_condition_call_parameter()
        {
        }

        /// <summary>
        /// Fingerprints the table's current contents in SQL Server. Each row's BINARY_CHECKSUM is
        /// widened to bigint and multiplied by 0x10000 (65536) before AVG. This lets the bigint
        /// average keep precision that a plain average would truncate: checksums 1 and 2 become
        /// 65536 and 131072, which average to 98304 instead of 1.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // WITH (nolock) reads without taking shared locks, so the result can reflect
            // uncommitted changes made by other sessions.
            string commandText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_function_condition_call_parameter] WITH (nolock)";
            aTran.Cmd.CommandText = commandText;
            aTran.Cmd.CommandType = CommandType.Text;
            object aScalar = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives as DBNull.Value; the literal text
            // "null" is returned so the string cast below is never reached.
            if (DBNull.Value == aScalar)
            {
                return "null";
            }
            // The query casts its result to NVARCHAR(32), so a non-null scalar arrives as a
            // string.
            string result = (string)aScalar;
            return result;
        }

        /// <summary>
        /// Builds an entity from a row given as an object array in column order 0 to 5. Each value
        /// is unboxed with a direct cast and no DBNull check, so every slot must hold exactly the
        /// expected type: a boxed int for the ids and index, and a boxed long for value_integer.
        /// The initializer goes through the setters, so SetProp runs for every field.
        /// </summary>
        protected static asm_fileinfo_function_condition_call_parameter ObjectFactory(object[] aValues)
        {
            asm_fileinfo_function_condition_call_parameter result = new asm_fileinfo_function_condition_call_parameter
            {
                fileinfo_function_condition_call_parameter_id = (int)aValues[0],
                fileinfo_function_condition_call_id = (int)aValues[1],
                parameter_type_id = (int)aValues[2],
                value_string = (string)aValues[3],
                value_integer = (long)aValues[4],
                index = (int)aValues[5]
            };
            return result;
        }

        /// <summary>
        /// Declares the six command parameters, named after the SqlField properties; size 0 is
        /// passed for the fixed-width numeric types.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@fileinfo_function_condition_call_parameter_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@fileinfo_function_condition_call_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@parameter_type_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@value_string", DbType.String, 512);
            EntityBase.BindParam(aTran, "@value_integer", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@index", DbType.Int32, 0);
        }

        /// <summary>
        /// Copies property values into the parameters; the position given with each value follows
        /// the order in which BindParams declares them.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, this.fileinfo_function_condition_call_parameter_id);
            base.Marshal(aTran, 1, this.fileinfo_function_condition_call_id);
            base.Marshal(aTran, 2, this.parameter_type_id);
            base.Marshal(aTran, 3, this.value_string);
            base.Marshal(aTran, 4, this.value_integer);
            base.Marshal(aTran, 5, this.index);
        }

        /// <summary>
        /// Reads values back by the same positions, straight into the backing fields through out
        /// arguments, so no SetProp call is made.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, out this.m_fileinfo_function_condition_call_parameter_id, 0);
            base.Unmarshal(aTran, out this.m_fileinfo_function_condition_call_id, 1);
            base.Unmarshal(aTran, out this.m_parameter_type_id, 2);
            base.Unmarshal(aTran, out this.m_value_string, 3);
            base.Unmarshal(aTran, out this.m_value_integer, 4);
            base.Unmarshal(aTran, out this.m_index, 5);
        }

        /// <summary>
        /// Replaces aTran.Cmd with a new command from the transaction's provider factory and loads
        /// the script registered under RetrieveAllSQL. ExecuteAndConstructArray on the base class
        /// then runs the command and returns the array.
        /// </summary>
        public static asm_fileinfo_function_condition_call_parameter[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_fileinfo_function_condition_call_parameter>.Namespace, Entity<asm_fileinfo_function_condition_call_parameter>.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return Entity<asm_fileinfo_function_condition_call_parameter>.ExecuteAndConstructArray(aTran);
        }
    }
}
