/*
 * Maps one row of the asm_rule_version table to an object and back, on top of the generic Entity
 * base. The static constructor registers the SQL script ids that the base looks up for create,
 * retrieve, update and delete. BindParams, Marshal, Unmarshal and ObjectFactory all use the same
 * nine-column order, from rule_version_id at 0 to description at 8, so a column change must be
 * made in all four. Hash returns a checksum string for the whole table, and Fill loads a version
 * log for one rule into a typed DataSet table through its own adapter.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_rule_version : Entity<asm_rule_version>
    {
        #region Static constructor
        
        /// <summary>
        /// Runs once, before the class is first used; each id, together with Namespace, is passed
        /// to SqlScripts.Singleton.GetSqlScript to pick a script, as RetrieveAll does with
        /// RetrieveAllSQL.
        /// </summary>
        static asm_rule_version()
        {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 0x004D0101;
            RetrieveSQL = 0x004D0201;
            RetrieveAllSQL = 0x004D0301;
            RetrieveByValAndSQL = 0x004D0302;
            RetrieveByValOrSQL = 0x004D0303;
            UpdateSQL = 0x004D0401;
            DeleteSQL = 0x004D0501;
            
        }
		#endregion


        #region Constructor

        public asm_rule_version()
        {
        }

        #endregion

        #region override


        /// <summary>
        /// The base class works with the primary key through key_id; here it reads and writes
        /// rule_version_id, so setting it also goes through that property's SetProp call.
        /// </summary>
        public override int key_id
        {
            get
            {
                return rule_version_id;
            }

            set
            {
                rule_version_id = value;
            }
        }

		#endregion

        #region Properties



        /// <summary>
        /// Each property setter stores the value and then passes the property name to SetProp from
        /// the Entity base; Unmarshal writes these backing fields directly, so values read from the
        /// database skip SetProp.
        /// </summary>
        private int m_rule_version_id;
        [SqlField]
        public int rule_version_id
        {
            get
            {
                return m_rule_version_id;
            }

            set
            {
                m_rule_version_id = value;
                SetProp("rule_version_id");
            }
        }


        private int m_rule_id;
        [SqlField]
        public int rule_id
        {
            get
            {
                return m_rule_id;
            }

            set
            {
                m_rule_id = value;
                SetProp("rule_id");
            }
        }

        private int m_db_version_id;
        [SqlField]
        public int db_version_id
        {
            get
            {
                return m_db_version_id;
            }

            set
            {
                m_db_version_id = value;
                SetProp("db_version_id");
            }
        }

        private int m_major;
        [SqlField]
        public int major
        {
            get
            {
                return m_major;
            }

            set
            {
                m_major = value;
                SetProp("major");
            }
        }

        private int m_minor;
        [SqlField]
        public int minor
        {
            get
            {
                return m_minor;
            }

            set
            {
                m_minor = value;
                SetProp("minor");
            }
        }

        private int m_revision;
        [SqlField]
        public int revision
        {
            get
            {
                return m_revision;
            }

            set
            {
                m_revision = value;
                SetProp("revision");
            }
        }

        /// <summary>
        /// New instances start with the UTC time of their construction; ObjectFactory and Unmarshal
        /// overwrite it with the stored value.
        /// </summary>
        private DateTime m_date = DateTime.Now.ToUniversalTime();
        [SqlField]
        public DateTime date
        {
            get
            {
                return m_date;
            }

            set
            {
                m_date = value;
                SetProp("date");
            }
        }

        private string m_catagory;
        [SqlField]
        public string catagory
        {
            get
            {
                return m_catagory;
            }

            set
            {
                m_catagory = value;
                SetProp("catagory");
            }
        }

        private string m_description;
        [SqlField]
        public string description
        {
            get
            {
                return m_description;
            }

            set
            {
                m_description = value;
                SetProp("description");
            }
        }

		#endregion

        #region Static Methods


        public static String Hash(Transaction aTran)
        {
            //
            // Need to grab a command object from somewhere as there's no instance....
            //
            aTran.CreateCommand();
            // BINARY_CHECKSUM over every column of each row is widened to BIGINT, multiplied by
            // 0x10000 and averaged, and the average comes back as text; NOLOCK lets the read see
            // uncommitted rows without waiting on locks, so the value can include in-flight
            // changes.
            string cmdText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_version] WITH (nolock)";
            aTran.Cmd.CommandText = cmdText;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;

            object result = aTran.Cmd.ExecuteScalar();

            // AVG over an empty table yields NULL, which arrives as DBNull, so an empty table
            // hashes to the literal string "null" rather than a number.
            if (DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }


        #endregion


        #region Overrides

        protected static asm_rule_version ObjectFactory(object[] aValues)
        {
            asm_rule_version ent = new asm_rule_version();

            // Values arrive by column position; a DBNull in any slot makes its cast throw
            // InvalidCastException, the two string columns included.
            ent.rule_version_id = (Int32)aValues[0];
            ent.rule_id = (Int32)aValues[1];
            ent.db_version_id = (Int32)aValues[2];
            ent.major = (Int32)aValues[3];
            ent.minor = (Int32)aValues[4];
            ent.revision = (Int32)aValues[5];
            ent.date = (DateTime)aValues[6];
            ent.catagory = (System.String)aValues[7];
            ent.description = (System.String)aValues[8];

            return ent;
        }

        /// <summary>
        /// Declares the nine parameters in column order; the last argument is a size, 0 for the
        /// fixed-width types and 50 and 512 characters for catagory and description.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            BindParam( aTran, "@rule_version_id", DbType.Int32, 0 );
            BindParam( aTran, "@rule_id", DbType.Int32, 0 );
            BindParam( aTran, "@db_version_id", DbType.Int32, 0 );
            BindParam( aTran, "@major", DbType.Int32, 0 );
            BindParam( aTran, "@minor", DbType.Int32, 0 );
            BindParam( aTran, "@revision", DbType.Int32, 0 );
            BindParam( aTran, "@date", DbType.DateTime, 0 );
            BindParam( aTran, "@catagory", DbType.String, 50 );
            BindParam( aTran, "@description", DbType.String, 512 );

        }

        protected override void Marshal(Transaction aTran)
        {
            // The index given with each value follows the order used by BindParams and
            // ObjectFactory.
            Marshal( aTran, 0 , rule_version_id );
            Marshal( aTran, 1 , rule_id );
            Marshal( aTran, 2 , db_version_id );
            Marshal( aTran, 3 , major );
            Marshal( aTran, 4 , minor );
            Marshal( aTran, 5 , revision );
            Marshal( aTran, 6 , date );
            Marshal( aTran, 7 , catagory );
            Marshal( aTran, 8 , description );
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal( aTran , out m_rule_version_id , 0 );
            Unmarshal( aTran , out m_rule_id , 1 );
            Unmarshal( aTran , out m_db_version_id , 2 );
            Unmarshal( aTran , out m_major , 3 );
            Unmarshal( aTran , out m_minor , 4 );
            Unmarshal( aTran , out m_revision , 5 );
            Unmarshal( aTran , out m_date , 6 );
            Unmarshal( aTran , out m_catagory , 7 );
            Unmarshal( aTran , out m_description , 8 );
        }
        #endregion

        #region More static methods
        public static asm_rule_version[] RetrieveAll(Transaction aTran)
        {
            // Replaces aTran.Cmd with a fresh command from the provider factory;
            // ExecuteAndConstructArray in the base then runs it and builds one object per returned
            // row.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(
                Namespace, RetrieveAllSQL);

            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        #endregion

        /// <summary>
        /// Uses no state of this instance: the rule_id argument hides the rule_id property, so the
        /// query filters on the value passed in, not on this object's field.
        /// </summary>
        public void Fill(Transaction tran, 
				RuleDataSet.VersionLogDataTable versionLogDataTable,
				int rule_id)
        {
			//adapter
			System.Data.Common.DbDataAdapter adpt = new System.Data.SqlClient.SqlDataAdapter();			
			
			//command
			adpt.SelectCommand = tran.CreateCommand();
			
			//script
		   adpt.SelectCommand.CommandText = Resource.GetStringResource(
				   "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_version_log_by_rule_id.sql");
				
			//parameter (there is only 1)
			System.Data.Common.DbParameter p = adpt.SelectCommand.CreateParameter();
			// The adapter is always a SqlClient one, while its select command comes from
			// tran.CreateCommand(); the script text is read from an embedded resource and binds a
			// single Int32 parameter named @rule_id.
			p.DbType = DbType.Int32;
			p.ParameterName = "@rule_id";
			p.Value = rule_id;
			// adpt.Fill adds the result rows to versionLogDataTable without clearing it first, so
			// calling Fill twice on one table appends to or merges with the rows already there.
			adpt.SelectCommand.Parameters.Add(p);
			
			//fill
			adpt.Fill(versionLogDataTable);
		}
    }
}
