/*
 * Maps rows of the dbo.msi_patchpackage table onto objects with four columns: an integer key, an
 * application id, a patch id string and an optional media number. The static constructor stores
 * script ids that RetrieveAll passes to SqlScripts to fetch its query text, while Hash builds its
 * own checksum query inline. Rows arrive either through ObjectFactory, which goes through the
 * setters, or through Unmarshal, which writes the fields directly. Marshal and BindParams handle
 * the outgoing side, and all of them use column positions 0 to 3.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using BriveTor.ASM.DataLayer.BaseLayer;
	using System;
	using System.Data;

	/// <summary>
	/// Provides data mapping for 'msi_patchpackage'
	///</summary>
	[System.Serializable]
	public class msi_patchpackage	: Entity<msi_patchpackage>
	{
		/// <summary>
		/// Runs before any static member such as RetrieveAll is first used, so the script ids are
		/// already set when a query is built.
		/// </summary>
		static msi_patchpackage() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00f10101;
			RetrieveSQL = 0x00f10201;
			RetrieveAllSQL = 0x00f10301;
			RetrieveByValAndSQL = 0x00f10302;
			RetrieveByValOrSQL = 0x00f10303;
			UpdateSQL = 0x00f10401;
			DeleteSQL = 0x00f10501;
		}
		
		#region Constructors
		public msi_patchpackage() {  }
		#endregion
		
		#region Identity property
		public override int key_id
		{
			get { return patchpackage_id; }
			set { patchpackage_id = value; }
		}
		#endregion
		
		#region Properties
		[SqlField()]
		public int patchpackage_id
		{
			get { return m_patchpackage_id; }
			set
			{
				m_patchpackage_id = value;
				SetProp("patchpackage_id");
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
		public string patchid
		{
			get { return m_patchid; }
			set
			{
				m_patchid = value;
				SetProp("patchid");
			}
		}
		
		[SqlField()]
		public int? media_
		{
			get { return m_media_; }
			set
			{
				m_media_ = value;
				SetProp("media_");
			}
		}
		
		#endregion
 		
		#region Create Hash
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			
			// Each checksum is widened to BIGINT and scaled by 0x10000 before AVG, so the
			// truncated integer average keeps the mean's fraction: checksums 1 and 2 give 65536
			// and 131072, which average to 98304 instead of 1.
			string cmdTx = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_patchpackage] WITH (nolock)";
			aTran.Cmd.CommandText = cmdTx;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object aRetValue = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL, which comes back as DBNull and is reported as
			// the text "null".
			if( System.DBNull.Value == aRetValue )
				return "null";
			
			return (string) aRetValue;
		}
		#endregion
		#region Object Factory
		protected static msi_patchpackage ObjectFactory(object [] aValues)
		{
			msi_patchpackage aObject = new msi_patchpackage();
			
			// Unboxing with (int) throws InvalidCastException if either id is DBNull. The text and
			// media columns map DBNull to null, and each assignment runs a setter that calls
			// SetProp.
			aObject.patchpackage_id = (int) aValues[0];
			aObject.application_id = (int) aValues[1];
			aObject.patchid = (System.DBNull.Value == aValues[2] ) ? null : (string) aValues[2];
			aObject.media_ = ( System.DBNull.Value != aValues[3] ) ? (int?) aValues[3] : null;
			return aObject;
		}
		#endregion
		
		#region Bind Parameters
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@patchpackage_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@patchid", DbType.String, 512);
			BindParam(aTran, "@media_", DbType.Int32, 0);
		}
		#endregion
		
		#region Override Methods
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, patchpackage_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, patchid);
			Marshal(aTran, 3, media_);
		}
		
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_patchpackage_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_patchid, 2);
			Unmarshal(aTran, ref m_media_, 3);
		}
		#endregion
 		#region Retrieve
		/// <summary>
		/// Retrieves all entities
		/// </summary>
		/// <returns>
		/// An array of type msi_patchpackage containing all the entities from the underlying table.
		/// </returns>
		public static msi_patchpackage[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
		#region Member Variables
		int m_patchpackage_id;
		int m_application_id;
		string m_patchid;
		int? m_media_ = default(int?);
		#endregion
	}
}
