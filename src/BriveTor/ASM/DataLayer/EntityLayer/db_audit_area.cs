using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class db_audit_area : Entity<db_audit_area>
	{
		static db_audit_area()
		{
			// Each script id below is looked up with GetSqlScript under this Namespace, as
			// RetrieveAll does, so the ids must stay unique within that namespace.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x660101;
			RetrieveSQL = 0x660201;
			RetrieveAllSQL = 0x660301;
			RetrieveByValAndSQL = 0x660302;
			RetrieveByValOrSQL = 0x660303;
			UpdateSQL = 0x660401;
			DeleteSQL = 0x660501;
		}
		
		#region Code Factory Generated Code
		
		public override int key_id
		{
			set { this.audit_area_id = value;}
			get { return this.audit_area_id;}
		}
		private int m_audit_area_id;
		[SqlField]
		public int audit_area_id
		{
			set { m_audit_area_id = value; SetProp("audit_area_id");}
			get { return m_audit_area_id;}
		}
		private string m_name;
		[SqlField]
		public string name
		{
			set { m_name = value; SetProp("name");}
			get { return m_name;}
		}
		public db_audit_area() {}
		
		#region Static Helpers

		/**
		* Retrieves a hash of the database state.
		*/
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// BINARY_CHECKSUM returns an int, so it is widened to BIGINT before the multiply. A
			// checksum of 100000 times 0x10000 gives 6553600000, which is past the int maximum of
			// 2147483647. NOLOCK lets uncommitted rows count toward the hash.
			string lSelect = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[db_audit_area] WITH (nolock)";
			
			aTran.Cmd.CommandText = lSelect;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			Object lRes = aTran.Cmd.ExecuteScalar();
			
			// On an empty table AVG returns NULL, which is reported as the string "null" rather
			// than as a null reference.
			if ( lRes == System.DBNull.Value )
			{
				return "null";
			}
			else
			{
				return (string)lRes;
			}
		}

		/**
		* Creates a db_audit_area from an array of type object[] whose
		* elements correspond to the fields of the db_audit_area database 
		* table.
		*
		*	@param aValues - reference to array containing data
		* 	@return db_audit_area - reference to newly created completely 
		*		populated object
		*/
		protected static db_audit_area ObjectFactory(object[] aValues)
		{
			// The indexes must follow the same column order as Marshal and Unmarshal. Only name
			// may be DBNull; an id of DBNull makes the int cast throw.
			return new db_audit_area
			{
				audit_area_id = (int)aValues[0],
				name = (aValues[1] == System.DBNull.Value) ? null : (string)aValues[1]
			};
		}
		
		/**
		 * Binds params up for use with a query
		*/
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@audit_area_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@name", DbType.String, 128 );
		}
		#endregion
		
		#region Transaction and Marshal/Unmarshal Management
		
		protected override void Marshal(Transaction aTran)
		{
			this.Marshal(aTran,  0, this.audit_area_id);			
			this.Marshal(aTran,  1, this.name);			
		}
		protected override void Unmarshal(Transaction aTran)
		{
			this.Unmarshal(aTran,  ref m_audit_area_id,  0);
			this.Unmarshal(aTran,  ref m_name,  1);
		}
		#endregion
		
		#endregion
		#region Publicly Available Off-The-Shelf Manipulation APIs
	
		/**
		 * Execute the RetrieveAll script and call the object factory.
		*/
		public static db_audit_area[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	
	
		#endregion
	}
	
}
