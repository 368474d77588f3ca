/*
 * Maps rows of the dbo.msi_reservecost table, which has seven columns, to objects built on the
 * generic Entity base. The static constructor registers the keys under which the shared SqlScripts
 * store holds this table's statements, and RetrieveAll fetches its select-all text by one of those
 * keys. Rows come in through ObjectFactory, which goes through the setters, or through Unmarshal,
 * which writes the fields directly. Marshal and BindParams send values out by the same column
 * positions. Hash builds a table-wide checksum string in SQL.
 */
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// auto generated code
	/// </summary>
	[System.Serializable]
	public class msi_reservecost : BriveTor.ASM.DataLayer.BaseLayer.Entity< msi_reservecost >
	{
		#region class data
		private int m_reservecost_id;
		private int m_application_id;
		private string m_reservekey;
		private string m_component_;
		private string m_reservefolder;
		private int? m_reservelocal = null;
		private int? m_reservesource = null;
		#endregion 
		#region class methods

		#region Construction / Destruction
		/// <summary>
		/// Default constructor
		/// </summary>
		public msi_reservecost() {}

		/// <summary>
		/// Runs before the first instance or static call such as RetrieveAll, so the keys are set
		/// before any lookup reads them; each number is a lookup key paired with Namespace.
		/// </summary>
		static msi_reservecost()
		{
			Namespace       = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL       = 16449793;
			RetrieveSQL     = 16450049;
			RetrieveAllSQL  = 16450305;
			
			RetrieveByValAndSQL = 16450306;
			RetrieveByValOrSQL  = 16450307;
			
			UpdateSQL       = 16450561;
			DeleteSQL       = 16450817;
		}
		#endregion

		#region Properties
		/// <summary>
		/// returns the keyid for the entity
		/// </summary>
		public override int key_id
		{
			get { return reservecost_id; }
			// Goes through the reservecost_id setter, so setting the key also calls SetProp.
			set { reservecost_id = value; }
		}

		/// <summary>
		/// get/set for reservecost_id
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int reservecost_id
		{
			get { return m_reservecost_id; }
			// Each setter stores the value and then calls SetProp with the property's name, so
			// every assignment, including those in ObjectFactory, passes through SetProp.
			set { m_reservecost_id = value; SetProp( "reservecost_id" );}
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
		/// get/set for reservekey
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string reservekey
		{
			get { return m_reservekey; }
			set { m_reservekey = value; SetProp( "reservekey" );}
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
		/// <summary>
		/// get/set for reservefolder
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string reservefolder
		{
			get { return m_reservefolder; }
			set { m_reservefolder = value; SetProp( "reservefolder" );}
		}
		/// <summary>
		/// get/set for reservelocal
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int? reservelocal
		{
			get { return m_reservelocal; }
			set { m_reservelocal = value; SetProp( "reservelocal" );}
		}
		/// <summary>
		/// get/set for reservesource
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int? reservesource
		{
			get { return m_reservesource; }
			set { m_reservesource = value; SetProp( "reservesource" );}
		}
		#endregion

		#region Utility functions

		/// <summary>
		/// Summary for Hash
		/// </summary>
		public static string Hash( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			aTran.CreateCommand();
			// BINARY_CHECKSUM(*) gives one integer per row; each is multiplied by 0x10000 (65536)
			// before the integer AVG, so less of the average is truncated: checksums 1 and 2
			// average to 1 unscaled but to 98304 scaled.
			string lStrSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_reservecost] WITH (nolock)";
			aTran.Cmd.CommandText = lStrSql;
			aTran.Cmd.CommandType = CommandType.Text;
			object lObjHash = aTran.Cmd.ExecuteScalar();
			// AVG over zero rows yields NULL, which arrives as DBNull, so an empty table returns
			// the string "null" and not a null reference.
			if ( System.DBNull.Value == lObjHash )
				return "null";
			return (string)lObjHash;
		}

		/// <summary>
		/// Summary for ObjectFactory
		/// </summary>
		protected static msi_reservecost ObjectFactory( object[] aValues )
		{
			msi_reservecost lObj     = new msi_reservecost();
			// aValues is read by position 0 to 6 in column order; the two int columns are cast
			// directly, so a DBNull there throws InvalidCastException, while the nullable columns
			// map DBNull to null.
			lObj.reservecost_id      = (int)aValues[0];
			lObj.application_id      = (int)aValues[1];
			lObj.reservekey          = aValues[2] == System.DBNull.Value ? null : (string)aValues[2];
			lObj.component_          = aValues[3] == System.DBNull.Value ? null : (string)aValues[3];
			lObj.reservefolder       = aValues[4] == System.DBNull.Value ? null : (string)aValues[4];
			lObj.reservelocal        = aValues[5] == System.DBNull.Value   ? (int?)null : (int)aValues[5];
			lObj.reservesource       = aValues[6] == System.DBNull.Value   ? (int?)null : (int)aValues[6];
	       return lObj;
		}

		/// <summary>
		/// Binds the parameters to the transaction object
		/// </summary>
		protected static void BindParams( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
// Declares one parameter per column, in the same order as the indices in Marshal and
// ObjectFactory; ints get size 0 and strings a length of 512.
BindParam( aTran, "@reservecost_id", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@reservekey", System.Data.DbType.String, 512 );
BindParam( aTran, "@component_", System.Data.DbType.String, 512 );
BindParam( aTran, "@reservefolder", System.Data.DbType.String, 512 );
BindParam( aTran, "@reservelocal", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@reservesource", System.Data.DbType.Int32, 0 );
		}

		/// <summary>
		/// Saves class data to transaction object
		/// </summary>
		protected override void Marshal( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Keep these indices in the order of BindParams and ObjectFactory when adding or
			// moving a column.
			Marshal( aTran, (int)0, reservecost_id );	
			Marshal( aTran, (int)1, application_id );	
			Marshal( aTran, (int)2, reservekey );	
			Marshal( aTran, (int)3, component_ );	
			Marshal( aTran, (int)4, reservefolder );	
			Marshal( aTran, (int)5, reservelocal );	
			Marshal( aTran, (int)6, reservesource );	
		}

		/// <summary>
		/// Read object data from the transaction object
		/// </summary>
		protected override void Unmarshal( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Writes into the backing fields by ref, so unlike ObjectFactory it bypasses the
			// setters and never calls SetProp.
			Unmarshal( aTran, ref m_reservecost_id, (int)0 );
			Unmarshal( aTran, ref m_application_id, (int)1 );
			Unmarshal( aTran, ref m_reservekey, (int)2 );
			Unmarshal( aTran, ref m_component_, (int)3 );
			Unmarshal( aTran, ref m_reservefolder, (int)4 );
			Unmarshal( aTran, ref m_reservelocal, (int)5 );
			Unmarshal( aTran, ref m_reservesource, (int)6 );
		}

		/// <summary>
		/// Helper method to retrieve all records
		/// </summary>
		public static msi_reservecost[] RetrieveAll( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Replaces the transaction's current command with a new one from its provider factory,
			// loads the script stored under Namespace and RetrieveAllSQL, and returns the array
			// from ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}

		#endregion

		#endregion 
	}
}
