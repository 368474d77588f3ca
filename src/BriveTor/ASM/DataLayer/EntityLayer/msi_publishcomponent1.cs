/*
 * Maps rows of the dbo.msi_publishcomponent table onto objects holding an integer key, an
 * application id and five text columns. The static constructor stores the script ids used by
 * RetrieveAll, which fetches its SQL text from SqlScripts and runs it through
 * ExecuteAndConstructArray. Hash builds its own checksum query instead. ObjectFactory builds a new
 * object through the setters and Unmarshal fills the fields of an existing one; both read
 * positions 0 to 6, the order that Marshal writes and BindParams declares.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using BriveTor.ASM.DataLayer.BaseLayer;
	using System;
	using System.Data;

	/// <summary>
	/// Provides data mapping for 'msi_publishcomponent'
	///</summary>
	[System.Serializable]
	public class msi_publishcomponent	: Entity<msi_publishcomponent>
	{
		static msi_publishcomponent() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00f40101;
			RetrieveSQL = 0x00f40201;
			RetrieveAllSQL = 0x00f40301;
			RetrieveByValAndSQL = 0x00f40302;
			RetrieveByValOrSQL = 0x00f40303;
			UpdateSQL = 0x00f40401;
			DeleteSQL = 0x00f40501;
		}
		
		#region Constructors
		public msi_publishcomponent() {  }
		#endregion
		
		#region Identity property
		/// <summary>
		/// Reads and writes both go through publishcomponent_id, so the key and that column always
		/// hold the same value.
		/// </summary>
		public override int key_id
		{
			get { return publishcomponent_id; }
			set { publishcomponent_id = value; }
		}
		#endregion
		
		#region Properties
		[SqlField()]
		public int publishcomponent_id
		{
			get { return m_publishcomponent_id; }
			set
			{
				m_publishcomponent_id = value;
				SetProp("publishcomponent_id");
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
		public string componentid
		{
			get { return m_componentid; }
			set
			{
				m_componentid = value;
				SetProp("componentid");
			}
		}
		
		[SqlField()]
		public string qualifier
		{
			get { return m_qualifier; }
			set
			{
				m_qualifier = value;
				SetProp("qualifier");
			}
		}
		
		[SqlField()]
		public string component_
		{
			get { return m_component_; }
			set
			{
				m_component_ = value;
				SetProp("component_");
			}
		}
		
		[SqlField()]
		public string appdata
		{
			get { return m_appdata; }
			set
			{
				m_appdata = value;
				SetProp("appdata");
			}
		}
		
		[SqlField()]
		public string feature_
		{
			get { return m_feature_; }
			set
			{
				m_feature_ = value;
				SetProp("feature_");
			}
		}
		
		#endregion
 		
		#region Create Hash
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			
			// Checksums are widened to BIGINT and multiplied by 65536 before AVG, because AVG's
			// integer result would otherwise drop the fraction. With checksums 10 and 13 the query
			// returns 753664, which is 11.5 times 65536.
			string cmdTx = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_publishcomponent] WITH (nolock)";
			aTran.Cmd.CommandText = cmdTx;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object aRetValue = aTran.Cmd.ExecuteScalar();
			// No rows means AVG gives NULL, which is reported as the string "null" rather than a
			// number.
			if( System.DBNull.Value == aRetValue )
				return "null";
			
			return (string) aRetValue;
		}
		#endregion
		#region Object Factory
		protected static msi_publishcomponent ObjectFactory(object [] aValues)
		{
			msi_publishcomponent aObject = new msi_publishcomponent();
			
			// The two id columns are unboxed with (int), which throws InvalidCastException on
			// DBNull. Every text column maps DBNull to null, and each assignment runs a setter
			// that calls SetProp.
			aObject.publishcomponent_id = (int) aValues[0];
			aObject.application_id = (int) aValues[1];
			aObject.componentid = (System.DBNull.Value == aValues[2] ) ? null : (string) aValues[2];
			aObject.qualifier = (System.DBNull.Value == aValues[3] ) ? null : (string) aValues[3];
			aObject.component_ = (System.DBNull.Value == aValues[4] ) ? null : (string) aValues[4];
			aObject.appdata = (System.DBNull.Value == aValues[5] ) ? null : (string) aValues[5];
			aObject.feature_ = (System.DBNull.Value == aValues[6] ) ? null : (string) aValues[6];
			return aObject;
		}
		#endregion
		
		#region Bind Parameters
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@publishcomponent_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			// componentid, component_ and feature_ are sized 512, qualifier and appdata are sized
			// 1024, and the two integer parameters pass 0.
			BindParam(aTran, "@componentid", DbType.String, 512);
			BindParam(aTran, "@qualifier", DbType.String, 1024);
			BindParam(aTran, "@component_", DbType.String, 512);
			BindParam(aTran, "@appdata", DbType.String, 1024);
			BindParam(aTran, "@feature_", DbType.String, 512);
		}
		#endregion
		
		#region Override Methods
		protected override void Marshal(Transaction aTran)
		{
			// Uses the same positions 0 to 6 as ObjectFactory and Unmarshal, in BindParams order,
			// so these lists have to change together.
			Marshal(aTran, 0, publishcomponent_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, componentid);
			Marshal(aTran, 3, qualifier);
			Marshal(aTran, 4, component_);
			Marshal(aTran, 5, appdata);
			Marshal(aTran, 6, feature_);
		}
		
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_publishcomponent_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_componentid, 2);
			Unmarshal(aTran, ref m_qualifier, 3);
			Unmarshal(aTran, ref m_component_, 4);
			Unmarshal(aTran, ref m_appdata, 5);
			Unmarshal(aTran, ref m_feature_, 6);
		}
		#endregion
 		#region Retrieve
		/// <summary>
		/// Retrieves all entities
		/// </summary>
		/// <returns>
		/// An array of type msi_publishcomponent containing all the entities from the underlying table.
		/// </returns>
		public static msi_publishcomponent[] RetrieveAll(Transaction aTran)
		{
			// A new command is created from the provider factory and assigned to the transaction,
			// replacing any earlier aTran.Cmd before the script text is loaded.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
		#region Member Variables
		int m_publishcomponent_id;
		int m_application_id;
		string m_componentid;
		string m_qualifier;
		string m_component_;
		string m_appdata;
		string m_feature_;
		#endregion
	}
}
