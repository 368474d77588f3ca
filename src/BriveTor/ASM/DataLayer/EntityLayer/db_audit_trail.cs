/*
 * Maps rows of the db_audit_trail table to objects and back. ObjectFactory builds an instance from
 * a row's value array, Marshal and Unmarshal move the fields to and from the transaction by
 * ordinal, and BindParams declares the matching named parameters. All four share the column order
 * 0 to 9, so a column that is added or moved has to change in each of them. The static constructor
 * registers the script keys used to look up this type's SQL, and RetrieveAll uses one of those
 * keys. Hash reduces the whole table to one text value.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class db_audit_trail : Entity<db_audit_trail>
	{
		/// <summary>
		/// Runs once, before the type is first used, so the keys are set before any query;
		/// RetrieveAll shows a key passed with Namespace to SqlScripts.Singleton.GetSqlScript.
		/// </summary>
		static db_audit_trail()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x670101;
			RetrieveSQL = 0x670201;
			RetrieveAllSQL = 0x670301;
			RetrieveByValAndSQL = 0x670302;
			RetrieveByValOrSQL = 0x670303;
			UpdateSQL = 0x670401;
			DeleteSQL = 0x670501;
		}
		
		#region Code Factory Generated Code
		
		/// <summary>
		/// The base class sees the primary key as key_id; here it reads and writes audit_id, so
		/// setting key_id also goes through audit_id's SetProp call.
		/// </summary>
		public override int key_id
		{
			set { this.audit_id = value;}
			get { return this.audit_id;}
		}
		private int m_audit_id;
		[SqlField]
		public int audit_id
		{
			// Each setter stores the value and then calls SetProp with the column name, including
			// the assignments made inside ObjectFactory.
			set { m_audit_id = value; SetProp("audit_id");}
			get { return m_audit_id;}
		}
		private int m_audit_action_id;
		[SqlField]
		public int audit_action_id
		{
			set { m_audit_action_id = value; SetProp("audit_action_id");}
			get { return m_audit_action_id;}
		}
		private int m_audit_area_id;
		[SqlField]
		public int audit_area_id
		{
			set { m_audit_area_id = value; SetProp("audit_area_id");}
			get { return m_audit_area_id;}
		}
		private int m_product_name;
		[SqlField]
		public int product_name
		{
			set { m_product_name = value; SetProp("product_name");}
			get { return m_product_name;}
		}
		private string m_login;
		[SqlField]
		public string login
		{
			set { m_login = value; SetProp("login");}
			get { return m_login;}
		}
		private string m_ip_address;
		[SqlField]
		public string ip_address
		{
			set { m_ip_address = value; SetProp("ip_address");}
			get { return m_ip_address;}
		}
		/// <summary>
		/// A new record starts with the current time converted to UTC; ObjectFactory overwrites it
		/// with the stored value.
		/// </summary>
		private DateTime m_date = DateTime.Now.ToUniversalTime();
		[SqlField]
		public DateTime date
		{
			set { m_date = value; SetProp("date");}
			get { return m_date;}
		}
		private string m_associated_id;
		[SqlField]
		public string associated_id
		{
			set { m_associated_id = value; SetProp("associated_id");}
			get { return m_associated_id;}
		}
		private string m_description;
		[SqlField]
		public string description
		{
			set { m_description = value; SetProp("description");}
			get { return m_description;}
		}
		private bool m_success;
		[SqlField]
		public bool success
		{
			set { m_success = value; SetProp("success");}
			get { return m_success;}
		}
		public db_audit_trail() {}
		
		#region Static Helpers

		/**
		* Retrieves a hash of the database state.
		*/
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// AVG over an empty table is NULL, which comes back as DBNull and is returned as the
			// text "null". WITH (nolock) reads without shared locks, so uncommitted rows can
			// change the result.
			string lSelect = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[db_audit_trail] WITH (nolock)";
			
			aTran.Cmd.CommandText = lSelect;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			Object lRes = aTran.Cmd.ExecuteScalar();
			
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
		* Creates a db_audit_trail from an array of type object[] whose
		* elements correspond to the fields of the db_audit_trail database 
		* table.
		*
		*	@param aValues - reference to array containing data
		* 	@return db_audit_trail - reference to newly created completely 
		*		populated object
		*/
		protected static db_audit_trail ObjectFactory(object[] aValues)
		{
			// Values are read by position, from 0 = audit_id to 9 = success. Only description is
			// checked for DBNull; a DBNull in any other column makes its cast throw
			// InvalidCastException.
			return new db_audit_trail
			{
				audit_id = (int)aValues[0],
				audit_action_id = (int)aValues[1],
				audit_area_id = (int)aValues[2],
				product_name = (int)aValues[3],
				login = (string)aValues[4],
				ip_address = (string)aValues[5],
				date = (DateTime)aValues[6],
				associated_id = (string)aValues[7],
				description = (aValues[8] == System.DBNull.Value) ? null : (string)aValues[8],
				success = (bool)aValues[9]
			};
		}
		
		/**
		 * Binds params up for use with a query
		*/
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@audit_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@audit_action_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@audit_area_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@product_name", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@login", DbType.String, 128 );
			// Strings get a character length and fixed-size types get 0. A length of 15 fits a
			// dotted IPv4 text such as 255.255.255.255.
			EntityBase.BindParam( aTran, "@ip_address", DbType.String, 15 );
			EntityBase.BindParam( aTran, "@date", DbType.DateTime, 0 );
			EntityBase.BindParam( aTran, "@associated_id", DbType.String, 128 );
			EntityBase.BindParam( aTran, "@description", DbType.String, 512 );
			EntityBase.BindParam( aTran, "@success", DbType.Boolean, 0 );
		}
		#endregion
		
		#region Transaction and Marshal/Unmarshal Management
		
		protected override void Marshal(Transaction aTran)
		{
			this.Marshal(aTran,  0, this.audit_id);			
			this.Marshal(aTran,  1, this.audit_action_id);			
			this.Marshal(aTran,  2, this.audit_area_id);			
			this.Marshal(aTran,  3, this.product_name);			
			this.Marshal(aTran,  4, this.login);			
			this.Marshal(aTran,  5, this.ip_address);			
			this.Marshal(aTran,  6, this.date);			
			this.Marshal(aTran,  7, this.associated_id);			
			this.Marshal(aTran,  8, this.description);			
			this.Marshal(aTran,  9, this.success);			
		}
		/// <summary>
		/// Reads into the backing fields by ref, which bypasses the setters and so never calls
		/// SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			this.Unmarshal(aTran,  ref m_audit_id,  0);
			this.Unmarshal(aTran,  ref m_audit_action_id,  1);
			this.Unmarshal(aTran,  ref m_audit_area_id,  2);
			this.Unmarshal(aTran,  ref m_product_name,  3);
			this.Unmarshal(aTran,  ref m_login,  4);
			this.Unmarshal(aTran,  ref m_ip_address,  5);
			this.Unmarshal(aTran,  ref m_date,  6);
			this.Unmarshal(aTran,  ref m_associated_id,  7);
			this.Unmarshal(aTran,  ref m_description,  8);
			this.Unmarshal(aTran,  ref m_success,  9);
		}
		#endregion
		
		#endregion
		#region Publicly Available Off-The-Shelf Manipulation APIs
	
		/**
		 * Execute the RetrieveAll script and call the object factory.
		*/
		public static db_audit_trail[] RetrieveAll(Transaction aTran)
		{
			// Puts a new command on aTran.Cmd in place of the previous one and loads the text
			// stored under RetrieveAllSQL; ExecuteAndConstructArray runs it and builds the array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	
	
		#endregion
	}
	
}
