using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity layer for Table att_name
	/// </summary>
	[Serializable]
	public class att_name : Entity<att_name>
	{
		#region Fields

		private	int	m_att_name_id;
		private string   m_attribute_name;

		#endregion

		#region Constructors

		/// <summary>
		/// Static type constructor
		/// </summary>
		static att_name()
		{
			// Each id below keys a script stored under this Namespace in SqlScripts; RetrieveAll
			// fetches its command text through RetrieveAllSQL.
			att_name.Namespace	= SqlScripts.BriveTorNamespace;
			att_name.CreateSQL = 0x580101;
			att_name.RetrieveSQL = 0x580201;
			att_name.RetrieveAllSQL	= 0x580301;
			att_name.RetrieveByValAndSQL = 0x580302;
			att_name.RetrieveByValOrSQL = 0x580303;
			att_name.UpdateSQL= 0x580401;
			att_name.DeleteSQL= 0x580501;
		}

		#endregion

		#region Properties

		public override int key_id
		{
			get{return att_name_id;}
			set{att_name_id = value;}
		}

		[SqlField]
		public int att_name_id
		{
			get{return m_att_name_id;}
			set
			{
				m_att_name_id = value;
				SetProp("att_name_id");
			}
		}

		[SqlField]
		public string attribute_name
		{
            get { return m_attribute_name; }
            set
            {
                m_attribute_name = value;
                SetProp("attribute_name");
            }
		}

		#endregion

		#region Construction

		public att_name()
		{
		}

		#endregion

		#region CRUD

        public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Widening to BIGINT and scaling by 0x10000 keeps 16 fractional bits through the
			// integer AVG. For example, checksums 4 and 5 give 294912 (4.5 × 65536) instead of 4.
			// WITH (nolock) can count uncommitted rows.
			string sCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[att_name] WITH (nolock)";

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
		protected static att_name ObjectFactory(object[] aValues)
		{
			// Column 0 is the id and column 1 the name. A DBNull in either makes its cast throw
			// InvalidCastException.
			return new att_name
			{
			    att_name_id = (int)aValues[0],
			    attribute_name = (string)aValues[1]
			};
		}

		/// <summary>
		/// Binds member fields to stored procedure params
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			//Bind Params must be called with parameters in the same order
			//as defined by the stored procedure.
			EntityBase.BindParam(aTran, "@att_name_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@attribute_name", DbType.String, 128);
		}

		/// <summary>
		/// Marshals Member fields to stored procedure parameters
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Marshal(Transaction aTran)
		{
			//Marshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Marshal(aTran, 0, att_name_id);
			base.Marshal(aTran, 1, attribute_name);
		}

		/// <summary>
		/// Unmarshals stored procedure parameters to member fields
		/// </summary>
		/// <param name="aTran">Transaction</param>
		protected override void Unmarshal(Transaction aTran)
		{
			//Unmarshal must be called with parameters in the same order
			//as defined by the stored procedure.
			base.Unmarshal(aTran, ref m_att_name_id, 0);
			// These writes go by ref to the fields, so SetProp is not called.
			base.Unmarshal(aTran, ref m_attribute_name, 1);
		}

		/// <summary>
		/// Retrieves all att_name records
		/// </summary>
		/// <param name="aTran">Transaction</param>
		public static att_name[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<att_name>.Namespace, Entity<att_name>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion
        
        #region Custom CRUD

        /// <summary>
        /// This is a get-or-create: the lookup and the insert of a missing name happen in this one
        /// call.
        /// </summary>
        public static int GetAttributeNameID(Transaction tran, string name)
        {
            
            att_name entityAttribute = new att_name();
            ClauseBuilder builder = new ClauseBuilder(entityAttribute);
            Clause clause = builder.MakeClause("attribute_name", "=", name);
            
            
            att_name[] rets = entityAttribute.LookupWhere(tran, clause);
            if (rets.Length == 0)
            {
                entityAttribute.attribute_name = name;
                // On this path the returned id is whatever Create leaves in att_name_id, since
                // nothing here assigns it.
                entityAttribute.Create(tran);
            }
            else
                entityAttribute = rets[0];

            return entityAttribute.att_name_id;

        }

        #endregion
    }
}
