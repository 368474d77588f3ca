using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity layer for Table att_type
	/// </summary>
	[Serializable]
	public class att_type : Entity<att_type>
	{
		#region Fields

		private	int	m_att_type_id;
		private string   m_type_name;

		#endregion

		#region Constructors

		/// <summary>
		/// Static type constructor
		/// </summary>
		static att_type()
		{
			// Each id below keys a script stored under this Namespace in SqlScripts; RetrieveAll
			// fetches its command text through RetrieveAllSQL.
			att_type.Namespace	= SqlScripts.BriveTorNamespace;
			att_type.CreateSQL = 0x590101;
			att_type.RetrieveSQL = 0x590201;
			att_type.RetrieveAllSQL	= 0x590301;
			att_type.RetrieveByValAndSQL = 0x590302;
			att_type.RetrieveByValOrSQL = 0x590303;
			att_type.UpdateSQL= 0x590401;
			att_type.DeleteSQL= 0x590501;
		}

		#endregion

		#region Properties

		public override int key_id
		{
			get{return att_type_id;}
			set{att_type_id = value;}
		}

		[SqlField]
		public int att_type_id
		{
			get{return m_att_type_id;}
			set
			{
				m_att_type_id = value;
				SetProp("att_type_id");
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

		#endregion

		#region Construction

		public att_type()
		{
		}

		#endregion

		#region CRUD

        public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Widening to BIGINT and scaling by 0x10000 keeps 16 fractional bits through the
			// integer AVG. For example, checksums 0 and 1 give 32768 (0.5 × 65536) instead of 0.
			// WITH (nolock) can count uncommitted rows.
			string sCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[att_type] WITH (nolock)";

			aTran.Cmd.CommandText = sCommand;
			aTran.Cmd.CommandType = CommandType.Text;
			object oHash = aTran.Cmd.ExecuteScalar();

			// An empty table makes AVG return NULL, which is reported as the string "null".
			if( DBNull.Value == oHash )
				return "null";

			return (string)oHash;
		}


		/// <summary>
		/// Creates an instance of Entity from an array of object values
		/// </summary>
		/// <param name="aValues">Object values of this Entity</param>
		protected static att_type ObjectFactory(object[] aValues)
		{
			// Column 0 is the id and column 1 the name. A DBNull in either makes its cast throw
			// InvalidCastException.
			return new att_type
			{
			    att_type_id = (int)aValues[0],
			    type_name = (string)aValues[1]
			};
		}

		/// <summary>
		/// Binds member fields to stored procedure params
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			//Bind Params must be called with parameters in the same order
			//as defined by the stored procedure.
			EntityBase.BindParam(aTran, "@att_type_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@type_name", DbType.String, 50);
		}

		/// <summary>
		/// Marshals Member fields to stored procedure parameters
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Marshal(Transaction aTran)
		{
			//Marshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Marshal(aTran, 0, att_type_id);
			base.Marshal(aTran, 1, type_name);
		}

		/// <summary>
		/// Unmarshals stored procedure parameters to member fields
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Unmarshal(Transaction aTran)
		{
			//Unmarshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Unmarshal(aTran, ref m_att_type_id, 0);
			// These writes go by ref to the fields, so SetProp is not called.
			base.Unmarshal(aTran, ref m_type_name, 1);
		}

		/// <summary>
		/// Retrieves all att_type records
		/// </summary>
		/// <param name="aTran">Transaction</param>
		public static att_type[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<att_type>.Namespace, Entity<att_type>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion

		#region Custom CRUD

        /// <summary>
        /// A missing name is inserted as a side effect. The result tells whether the row existed
        /// beforehand, so the first call for a new name returns false even though the row now
        /// exists.
        /// </summary>
        public static bool DoesAttributeTypeExist(Transaction tran, string name)
        {
            
            att_type attributeType = new att_type();
            ClauseBuilder builder = new ClauseBuilder(attributeType);
            Clause clause = builder.MakeClause("type_name", "=",name);

            att_type[] rets = attributeType.LookupWhere(tran, clause);
            if (rets.Length == 0)
            {
                attributeType.type_name = name;
                attributeType.Create(tran);
            }

            return rets.Length > 0;
            
        }

        public static int GetAttributeTypeID(Transaction tran, string name)
        {
            
            att_type attributeType = new att_type();
            ClauseBuilder builder = new ClauseBuilder(attributeType);
            Clause clause = builder.MakeClause("type_name", "=", name);

            att_type[] rets = attributeType.LookupWhere(tran, clause);
            // An empty rets makes this throw IndexOutOfRangeException, so the name must exist, for
            // example after a call to DoesAttributeTypeExist. If names repeat, the first row
            // returned wins.
            attributeType = rets[0];
            return attributeType.att_type_id;
            
        }

		#endregion
	}
}
