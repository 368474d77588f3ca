using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity layer for Table att_entity_type
	/// </summary>
	[Serializable]
	public class att_entity_type : Entity<att_entity_type>
	{
		#region Fields

		private	int	m_att_entity_type_id;
		private string   m_type_name;
		private string   m_description;

		#endregion

		#region Constructors

		/// <summary>
		/// Static type constructor
		/// </summary>
		static att_entity_type()
		{
			// Each id below keys a script stored under this Namespace in SqlScripts; RetrieveAll
			// fetches its command text through RetrieveAllSQL.
			att_entity_type.Namespace	= SqlScripts.BriveTorNamespace;
			att_entity_type.CreateSQL = 0x570101;
			att_entity_type.RetrieveSQL = 0x570201;
			att_entity_type.RetrieveAllSQL	= 0x570301;
			att_entity_type.RetrieveByValAndSQL = 0x570302;
			att_entity_type.RetrieveByValOrSQL = 0x570303;
			att_entity_type.UpdateSQL= 0x570401;
			att_entity_type.DeleteSQL= 0x570501;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Forwards to att_entity_type_id rather than the field, so writes through key_id still go
		/// through SetProp.
		/// </summary>
		public override int key_id
		{
			get{return att_entity_type_id;}
			set{att_entity_type_id = value;}
		}

		[SqlField]
		public int att_entity_type_id
		{
			get{return m_att_entity_type_id;}
			set
			{
				m_att_entity_type_id = value;
				SetProp("att_entity_type_id");
			}
		}

		[SqlField]
		public string type_name
		{
            get { return m_type_name; }
            set
            {
                m_type_name = value;
                SetProp("type_name");
            }
		}

		[SqlField]
		public string description
		{
            get { return m_description; }
            set
            {
                m_description = value;
                SetProp("description");
            }
		}

		#endregion

		#region Construction

		public att_entity_type()
		{
		}

		#endregion

		#region CRUD

        public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// BINARY_CHECKSUM(*) gives one int per row. Widening to BIGINT and scaling by 0x10000
			// (65536) keeps 16 fractional bits through the integer AVG. For example, checksums 1
			// and 2 average to 1 unscaled but to 98304 (1.5 × 65536) scaled. WITH (nolock) lets
			// the read include uncommitted rows.
			string sCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[att_entity_type] WITH (nolock)";

			aTran.Cmd.CommandText = sCommand;
			aTran.Cmd.CommandType = CommandType.Text;
			object oHash = aTran.Cmd.ExecuteScalar();

			// AVG over an empty table yields NULL, which arrives as DBNull and is reported as the
			// string "null".
			if( DBNull.Value == oHash )
				return "null";

			return (string)oHash;
		}


		/// <summary>
		/// Creates an instance of Entity from an array of object values
		/// </summary>
		/// <param name="aValues">Object values of this Entity</param>
		protected static att_entity_type ObjectFactory(object[] aValues)
		{
			// Column order is fixed as id, type_name, description. Only description may be DBNull;
			// a DBNull in either of the first two makes its cast throw InvalidCastException.
			return new att_entity_type
			{
			    att_entity_type_id = (int)aValues[0],
			    type_name = (string)aValues[1],
			    description = (aValues[2] == DBNull.Value) ? null : (string)aValues[2]
			};
		}

		/// <summary>
		/// Binds member fields to stored procedure params
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			//Bind Params must be called with parameters in the same order
			//as defined by the stored procedure.
			EntityBase.BindParam(aTran, "@att_entity_type_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@type_name", DbType.String, 50);
			EntityBase.BindParam(aTran, "@description", DbType.String, 1032);
		}

		/// <summary>
		/// Marshals Member fields to stored procedure parameters
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Marshal(Transaction aTran)
		{
			//Marshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Marshal(aTran, 0, att_entity_type_id);
			base.Marshal(aTran, 1, type_name);
			base.Marshal(aTran, 2, description);
		}

		/// <summary>
		/// Unmarshals stored procedure parameters to member fields
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Unmarshal(Transaction aTran)
		{
			//Unmarshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Unmarshal(aTran, ref m_att_entity_type_id, 0);
			// These writes go by ref straight to the fields, so unlike the setters they never call
			// SetProp.
			base.Unmarshal(aTran, ref m_type_name, 1);
			base.Unmarshal(aTran, ref m_description, 2);
		}

		/// <summary>
		/// Retrieves all att_entity_type records
		/// </summary>
		/// <param name="aTran">Transaction</param>
		public static att_entity_type[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<att_entity_type>.Namespace, Entity<att_entity_type>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion

		#region Custom CRUD

        public static bool DoesEntityTypeExist(Transaction tran, string name)
        {
           
            // A missing name is inserted here as a side effect. The result tells whether the row
            // existed before this call, so it is false right after an insert.
            att_entity_type entityType = new att_entity_type();
            ClauseBuilder builder = new ClauseBuilder(entityType);
            Clause clause = builder.MakeClause("type_name", "=", name);

            
            att_entity_type[] ret = entityType.LookupWhere(tran, clause);
            if (ret.Length == 0)
            {
                entityType.type_name = name;
                entityType.Create(tran);
            }

            return ret.Length > 0;
            
        }

        public static int GetEntityTypeID(Transaction tran, string name)
        {
           
            att_entity_type entityType = new att_entity_type();
            ClauseBuilder builder = new ClauseBuilder(entityType);
            Clause clause = builder.MakeClause("type_name", "=", name);


            att_entity_type[] ret = entityType.LookupWhere(tran, clause);
            // With no match ret is empty and this throws IndexOutOfRangeException, so the name
            // must already exist. If names repeat, the first row returned wins.
            entityType = ret[0];

            return entityType.att_entity_type_id;
            
        }

		#endregion
	}
}
