/*
 * Maps rows of the dbo.msi_property table onto objects holding an integer key, an application id,
 * a property name and its value text. Script ids set in the static constructor let RetrieveAll
 * fetch its query from SqlScripts, and Hash returns a scaled average of row checksums from inline
 * SQL. ObjectFactory and Unmarshal fill objects from the same column positions 0 to 3 that Marshal
 * writes and BindParams declares in order.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using BriveTor.ASM.DataLayer.BaseLayer;
	using System;
	using System.Data;

	/// <summary>
	/// Provides data mapping for 'msi_property'
	///</summary>
	[System.Serializable]
	public class msi_property	: Entity<msi_property>
	{
		static msi_property() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00f30101;
			RetrieveSQL = 0x00f30201;
			RetrieveAllSQL = 0x00f30301;
			RetrieveByValAndSQL = 0x00f30302;
			RetrieveByValOrSQL = 0x00f30303;
			UpdateSQL = 0x00f30401;
			DeleteSQL = 0x00f30501;
		}
		
		#region Constructors
		public msi_property() {  }
		#endregion
		
		#region Identity property
		public override int key_id
		{
			get { return property_id; }
			set { property_id = value; }
		}
		#endregion
		
		#region Properties
		[SqlField()]
		public int property_id
		{
			get { return m_property_id; }
			set
			{
				m_property_id = value;
				SetProp("property_id");
			}
		}
		
		[SqlField()]
		public int application_id
		{
			get { return m_application_id; }
			set
			{
				m_application_id = value;
				SetProp("application_id");
			}
		}
		
		[SqlField()]
		public string property
		{
			get { return m_property; }
			set
			{
				m_property = value;
				SetProp("property");
			}
		}
		
		/// <summary>
		/// Because the property is itself named value, the word value inside its setter means the
		/// incoming argument, and m_value is the stored field.
		/// </summary>
		[SqlField()]
		public string value
		{
			get { return m_value; }
			set
			{
				m_value = value;
				SetProp("value");
			}
		}
		
		#endregion
 		
		#region Create Hash
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			
			// Each checksum is multiplied by 65536 before AVG, so checksums 1 and 2 average to
			// 98304, which is 1.5 scaled. An empty table yields "null" below.
			string cmdTx = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_property] WITH (nolock)";
			aTran.Cmd.CommandText = cmdTx;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object aRetValue = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == aRetValue )
				return "null";
			
			return (string) aRetValue;
		}
		#endregion
		#region Object Factory
		protected static msi_property ObjectFactory(object [] aValues)
		{
			msi_property aObject = new msi_property();
			
			aObject.property_id = (int) aValues[0];
			aObject.application_id = (int) aValues[1];
			aObject.property = (System.DBNull.Value == aValues[2] ) ? null : (string) aValues[2];
			// Both text columns map DBNull to null, but the two id columns are unboxed with (int)
			// and throw InvalidCastException on DBNull.
			aObject.value = (System.DBNull.Value == aValues[3] ) ? null : (string) aValues[3];
			return aObject;
		}
		#endregion
		
		#region Bind Parameters
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@property_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@property", DbType.String, 512);
			// The value column is bound with int.MaxValue as its size, while the name column gets
			// 512.
			BindParam(aTran, "@value", DbType.String, int.MaxValue);
		}
		#endregion
		
		#region Override Methods
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, property_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, property);
			Marshal(aTran, 3, value);
		}
		
		protected override void Unmarshal(Transaction aTran)
		{
			// Writing through ref goes straight to the fields, so no SetProp call happens for
			// these four columns.
			Unmarshal(aTran, ref m_property_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_property, 2);
			Unmarshal(aTran, ref m_value, 3);
		}
		#endregion
 		#region Retrieve
		/// <summary>
		/// Retrieves all entities
		/// </summary>
		/// <returns>
		/// An array of type msi_property containing all the entities from the underlying table.
		/// </returns>
		public static msi_property[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
		#region Member Variables
		int m_property_id;
		int m_application_id;
		string m_property;
		string m_value;
		#endregion
	}
}
