/*
 * Maps rows of the dbo.msi_servicecontrol table, which has eight columns, to objects on the
 * generic Entity base. The static constructor registers the SqlScripts keys for this table, and
 * RetrieveAll uses RetrieveAllSQL to fetch every row. ObjectFactory builds an instance from a
 * positional value array through the setters, Unmarshal fills the fields by reference, and Marshal
 * sends values out in the same positions that BindParams declares. Hash returns a checksum string
 * over all rows.
 */
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// auto generated code
	/// </summary>
	[System.Serializable]
	public class msi_servicecontrol : BriveTor.ASM.DataLayer.BaseLayer.Entity< msi_servicecontrol >
	{
		#region class data
		private int m_servicecontrol_id;
		private int m_application_id;
		private string m_servicecontrol;
		private string m_name;
		/// <summary>
		/// m_event backs the property eevent; m_event and m_wait stay null when their columns hold
		/// NULL.
		/// </summary>
		private int? m_event = null;
		private string m_arguments;
		private int? m_wait = null;
		private string m_component_;
		#endregion 
		#region class methods

		#region Construction / Destruction
		/// <summary>
		/// Default constructor
		/// </summary>
		public msi_servicecontrol() {}

		/// <summary>
		/// Assigns the statement keys before the type's first use, so they are in place when
		/// RetrieveAll runs.
		/// </summary>
		static msi_servicecontrol()
		{
			Namespace       = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL       = 16580865;
			RetrieveSQL     = 16581121;
			RetrieveAllSQL  = 16581377;
			
			RetrieveByValAndSQL = 16581378;
			RetrieveByValOrSQL  = 16581379;
			
			UpdateSQL       = 16581633;
			DeleteSQL       = 16581889;
		}
		#endregion

		#region Properties
		/// <summary>
		/// returns the keyid for the entity
		/// </summary>
		public override int key_id
		{
			get { return servicecontrol_id; }
			// Sets through servicecontrol_id, so changing the key also calls SetProp.
			set { servicecontrol_id = value; }
		}

		/// <summary>
		/// get/set for servicecontrol_id
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int servicecontrol_id
		{
			get { return m_servicecontrol_id; }
			set { m_servicecontrol_id = value; SetProp( "servicecontrol_id" );}
		}
		/// <summary>
		/// get/set for application_id
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int application_id
		{
			get { return m_application_id; }
			set { m_application_id = value; SetProp( "application_id" );}
		}
		/// <summary>
		/// get/set for servicecontrol
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string servicecontrol
		{
			get { return m_servicecontrol; }
			set { m_servicecontrol = value; SetProp( "servicecontrol" );}
		}
		/// <summary>
		/// get/set for name
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string name
		{
			get { return m_name; }
			set { m_name = value; SetProp( "name" );}
		}
		/// <summary>
		/// get/set for event
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int? eevent
		{
			get { return m_event; }
			// The name given to SetProp is the property name eevent, as in every other setter
			// where the string equals the property name.
			set { m_event = value; SetProp( "eevent" );}
		}
		/// <summary>
		/// get/set for arguments
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string arguments
		{
			get { return m_arguments; }
			set { m_arguments = value; SetProp( "arguments" );}
		}
		/// <summary>
		/// get/set for wait
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int? wait
		{
			get { return m_wait; }
			set { m_wait = value; SetProp( "wait" );}
		}
		/// <summary>
		/// get/set for component_
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string component_
		{
			get { return m_component_; }
			set { m_component_ = value; SetProp( "component_" );}
		}
		#endregion

		#region Utility functions

		/// <summary>
		/// Summary for Hash
		/// </summary>
		public static string Hash( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			aTran.CreateCommand();
			// Casting each checksum to BIGINT before multiplying by 65536 keeps the product in
			// range: a checksum near 2^31 becomes about 2^47. For checksums 1, 2 and 4 the scaled
			// values sum to 458752 and average to 152917, where unscaled integer AVG gives 2.
			string lStrSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_servicecontrol] WITH (nolock)";
			aTran.Cmd.CommandText = lStrSql;
			aTran.Cmd.CommandType = CommandType.Text;
			object lObjHash = aTran.Cmd.ExecuteScalar();
			// With no rows AVG returns NULL, so the caller gets the string "null"; otherwise the
			// NVARCHAR result is cast to string.
			if ( System.DBNull.Value == lObjHash )
				return "null";
			return (string)lObjHash;
		}

		/// <summary>
		/// Summary for ObjectFactory
		/// </summary>
		protected static msi_servicecontrol ObjectFactory( object[] aValues )
		{
			msi_servicecontrol lObj     = new msi_servicecontrol();
			// Positions 0 to 7 follow the column order; the id and application_id casts throw on
			// DBNull, while the four strings and the nullable eevent and wait map DBNull to null.
			lObj.servicecontrol_id      = (int)aValues[0];
			lObj.application_id         = (int)aValues[1];
			lObj.servicecontrol         = aValues[2] == System.DBNull.Value ? null : (string)aValues[2];
			lObj.name                   = aValues[3] == System.DBNull.Value ? null : (string)aValues[3];
			lObj.eevent                 = aValues[4] == System.DBNull.Value   ? (int?)null : (int)aValues[4];
			lObj.arguments              = aValues[5] == System.DBNull.Value ? null : (string)aValues[5];
			lObj.wait                   = aValues[6] == System.DBNull.Value   ? (int?)null : (int)aValues[6];
			lObj.component_             = aValues[7] == System.DBNull.Value ? null : (string)aValues[7];
	       return lObj;
		}

		/// <summary>
		/// Binds the parameters to the transaction object
		/// </summary>
		protected static void BindParams( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
// Declares the parameters in the same order as the indices 0 to 7 in Marshal; name and arguments
// are sized 1024, the other strings 512, and ints 0.
BindParam( aTran, "@servicecontrol_id", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@servicecontrol", System.Data.DbType.String, 512 );
BindParam( aTran, "@name", System.Data.DbType.String, 1024 );
BindParam( aTran, "@event", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@arguments", System.Data.DbType.String, 1024 );
BindParam( aTran, "@wait", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@component_", System.Data.DbType.String, 512 );
		}

		/// <summary>
		/// Saves class data to transaction object
		/// </summary>
		protected override void Marshal( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Keep these indices aligned with BindParams and ObjectFactory whenever a column is
			// added or moved.
			Marshal( aTran, (int)0, servicecontrol_id );	
			Marshal( aTran, (int)1, application_id );	
			Marshal( aTran, (int)2, servicecontrol );	
			Marshal( aTran, (int)3, name );	
			Marshal( aTran, (int)4, eevent );	
			Marshal( aTran, (int)5, arguments );	
			Marshal( aTran, (int)6, wait );	
			Marshal( aTran, (int)7, component_ );	
		}

		/// <summary>
		/// Read object data from the transaction object
		/// </summary>
		protected override void Unmarshal( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Writes the fields directly by ref, so unlike ObjectFactory no setter runs and
			// SetProp is never called.
			Unmarshal( aTran, ref m_servicecontrol_id, (int)0 );
			Unmarshal( aTran, ref m_application_id, (int)1 );
			Unmarshal( aTran, ref m_servicecontrol, (int)2 );
			Unmarshal( aTran, ref m_name, (int)3 );
			Unmarshal( aTran, ref m_event, (int)4 );
			Unmarshal( aTran, ref m_arguments, (int)5 );
			Unmarshal( aTran, ref m_wait, (int)6 );
			Unmarshal( aTran, ref m_component_, (int)7 );
		}

		/// <summary>
		/// Helper method to retrieve all records
		/// </summary>
		public static msi_servicecontrol[] RetrieveAll( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Replaces the transaction's command with a new one, loads the select-all script under
			// Namespace and RetrieveAllSQL, and returns the array built by
			// ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}

		#endregion

		#endregion 
	}
}
