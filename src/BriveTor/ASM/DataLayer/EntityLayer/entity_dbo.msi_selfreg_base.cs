/*
 * Maps rows of the dbo.msi_selfreg table, which has four columns, to objects on the generic Entity
 * base. Statement keys registered in the static constructor let RetrieveAll fetch its SQL text
 * from SqlScripts. Values move in by position through ObjectFactory or Unmarshal and out through
 * Marshal with the parameters from BindParams. Hash returns a checksum string over the whole
 * table.
 */
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// auto generated code
	/// </summary>
	[System.Serializable]
	public class msi_selfreg : BriveTor.ASM.DataLayer.BaseLayer.Entity< msi_selfreg >
	{
		#region class data
		private int m_selfreg_id;
		private int m_application_id;
		private string m_file_;
		private int? m_cost = null;
		#endregion 
		#region class methods

		#region Construction / Destruction
		/// <summary>
		/// Default constructor
		/// </summary>
		public msi_selfreg() {}

		/// <summary>
		/// Sets the keys once before the type is first used, so RetrieveAll finds RetrieveAllSQL
		/// already assigned.
		/// </summary>
		static msi_selfreg()
		{
			Namespace       = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL       = 16515329;
			RetrieveSQL     = 16515585;
			RetrieveAllSQL  = 16515841;
			
			RetrieveByValAndSQL = 16515842;
			RetrieveByValOrSQL  = 16515843;
			
			UpdateSQL       = 16516097;
			DeleteSQL       = 16516353;
		}
		#endregion

		#region Properties
		/// <summary>
		/// returns the keyid for the entity
		/// </summary>
		public override int key_id
		{
			get { return selfreg_id; }
			// Routes through the selfreg_id setter, so SetProp is called here as well.
			set { selfreg_id = value; }
		}

		/// <summary>
		/// get/set for selfreg_id
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int selfreg_id
		{
			get { return m_selfreg_id; }
			set { m_selfreg_id = value; SetProp( "selfreg_id" );}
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
		/// get/set for file_
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public string file_
		{
			get { return m_file_; }
			set { m_file_ = value; SetProp( "file_" );}
		}
		/// <summary>
		/// get/set for cost
		/// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
		public int? cost
		{
			get { return m_cost; }
			set { m_cost = value; SetProp( "cost" );}
		}
		#endregion

		#region Utility functions

		/// <summary>
		/// Summary for Hash
		/// </summary>
		public static string Hash( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			aTran.CreateCommand();
			// Per-row checksums are scaled by 65536 before averaging: checksums 10 and 21 give
			// 655360 and 1376256, which average to 1015808 and return as "1015808", where plain
			// integer AVG would give 15.
			string lStrSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_selfreg] WITH (nolock)";
			aTran.Cmd.CommandText = lStrSql;
			aTran.Cmd.CommandType = CommandType.Text;
			object lObjHash = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL, which the method reports as the string "null".
			if ( System.DBNull.Value == lObjHash )
				return "null";
			return (string)lObjHash;
		}

		/// <summary>
		/// Summary for ObjectFactory
		/// </summary>
		protected static msi_selfreg ObjectFactory( object[] aValues )
		{
			msi_selfreg lObj     = new msi_selfreg();
			// Positions 0 to 3 follow the column order; selfreg_id and application_id must not be
			// DBNull or the cast throws, while file_ and cost map DBNull to null.
			lObj.selfreg_id      = (int)aValues[0];
			lObj.application_id  = (int)aValues[1];
			lObj.file_           = aValues[2] == System.DBNull.Value ? null : (string)aValues[2];
			lObj.cost            = aValues[3] == System.DBNull.Value   ? (int?)null : (int)aValues[3];
	       return lObj;
		}

		/// <summary>
		/// Binds the parameters to the transaction object
		/// </summary>
		protected static void BindParams( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
// Parameter order here matches indices 0 to 3 in Marshal; file_ is sized 512 and the int
// parameters 0.
BindParam( aTran, "@selfreg_id", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
BindParam( aTran, "@file_", System.Data.DbType.String, 512 );
BindParam( aTran, "@cost", System.Data.DbType.Int32, 0 );
		}

		/// <summary>
		/// Saves class data to transaction object
		/// </summary>
		protected override void Marshal( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			Marshal( aTran, (int)0, selfreg_id );	
			Marshal( aTran, (int)1, application_id );	
			Marshal( aTran, (int)2, file_ );	
			Marshal( aTran, (int)3, cost );	
		}

		/// <summary>
		/// Read object data from the transaction object
		/// </summary>
		protected override void Unmarshal( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Fills fields by ref and skips the setters, so no SetProp call is made while
			// unmarshalling.
			Unmarshal( aTran, ref m_selfreg_id, (int)0 );
			Unmarshal( aTran, ref m_application_id, (int)1 );
			Unmarshal( aTran, ref m_file_, (int)2 );
			Unmarshal( aTran, ref m_cost, (int)3 );
		}

		/// <summary>
		/// Helper method to retrieve all records
		/// </summary>
		public static msi_selfreg[] RetrieveAll( BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran )
		{
			// Builds a new command on the transaction, loads the script stored under Namespace and
			// RetrieveAllSQL, and returns the result of ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}

		#endregion

		#endregion 
	}
}
