/*
 * Maps rows of the dbo.msi_progid table onto objects with an integer key, an application id, five
 * text columns and an optional icon index. Its static constructor stores the script ids that
 * RetrieveAll hands to SqlScripts, while Hash runs its own inline checksum query. Incoming values
 * take one of two routes: ObjectFactory builds a new object through the setters, and Unmarshal
 * copies values into the fields of an existing one. Marshal, Unmarshal, ObjectFactory and the
 * order of BindParams all share column positions 0 to 7, so a column change touches every one of
 * them.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using BriveTor.ASM.DataLayer.BaseLayer;
	using System;
	using System.Data;

	/// <summary>
	/// Provides data mapping for 'msi_progid'
	///</summary>
	[System.Serializable]
	public class msi_progid	: Entity<msi_progid>
	{
		static msi_progid() 
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00f20101;
			RetrieveSQL = 0x00f20201;
			RetrieveAllSQL = 0x00f20301;
			RetrieveByValAndSQL = 0x00f20302;
			RetrieveByValOrSQL = 0x00f20303;
			UpdateSQL = 0x00f20401;
			DeleteSQL = 0x00f20501;
		}
		
		#region Constructors
		public msi_progid() {  }
		#endregion
		
		#region Identity property
		/// <summary>
		/// key_id forwards to progid_id in both directions, so setting the key also goes through
		/// the progid_id setter and its SetProp call.
		/// </summary>
		public override int key_id
		{
			get { return progid_id; }
			set { progid_id = value; }
		}
		#endregion
		
		#region Properties
		[SqlField()]
		public int progid_id
		{
			get { return m_progid_id; }
			set
			{
				m_progid_id = value;
				SetProp("progid_id");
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
		public string progid
		{
			get { return m_progid; }
			set
			{
				m_progid = value;
				SetProp("progid");
			}
		}
		
		[SqlField()]
		public string progid_parent
		{
			get { return m_progid_parent; }
			set
			{
				m_progid_parent = value;
				SetProp("progid_parent");
			}
		}
		
		[SqlField()]
		public string class_
		{
			get { return m_class_; }
			set
			{
				m_class_ = value;
				SetProp("class_");
			}
		}
		
		[SqlField()]
		public string description
		{
			get { return m_description; }
			set
			{
				m_description = value;
				SetProp("description");
			}
		}
		
		[SqlField()]
		public string icon_
		{
			get { return m_icon_; }
			set
			{
				m_icon_ = value;
				SetProp("icon_");
			}
		}
		
		[SqlField()]
		public int? iconindex
		{
			get { return m_iconindex; }
			set
			{
				m_iconindex = value;
				SetProp("iconindex");
			}
		}
		
		#endregion
 		
		#region Create Hash
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			
			// AVG over BIGINT values truncates, so scaling each checksum by 0x10000 first keeps
			// the mean's fraction in the low 16 bits. Checksums 4 and 7 give 262144 and 458752,
			// and their average, 360448, is 5.5 times 65536.
			string cmdTx = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_progid] WITH (nolock)";
			aTran.Cmd.CommandText = cmdTx;
			aTran.Cmd.CommandType = CommandType.Text;
			
			object aRetValue = aTran.Cmd.ExecuteScalar();
			// An empty table leaves AVG with nothing to average, so it yields NULL and the method
			// returns the literal text "null".
			if( System.DBNull.Value == aRetValue )
				return "null";
			
			return (string) aRetValue;
		}
		#endregion
		#region Object Factory
		protected static msi_progid ObjectFactory(object [] aValues)
		{
			msi_progid aObject = new msi_progid();
			
			// Unboxing with (int) throws InvalidCastException when either id arrives as DBNull.
			// The five text columns turn DBNull into null, and iconindex does the same through
			// int?.
			aObject.progid_id = (int) aValues[0];
			aObject.application_id = (int) aValues[1];
			aObject.progid = (System.DBNull.Value == aValues[2] ) ? null : (string) aValues[2];
			aObject.progid_parent = (System.DBNull.Value == aValues[3] ) ? null : (string) aValues[3];
			aObject.class_ = (System.DBNull.Value == aValues[4] ) ? null : (string) aValues[4];
			aObject.description = (System.DBNull.Value == aValues[5] ) ? null : (string) aValues[5];
			aObject.icon_ = (System.DBNull.Value == aValues[6] ) ? null : (string) aValues[6];
			aObject.iconindex = ( System.DBNull.Value != aValues[7] ) ? (int?) aValues[7] : null;
			return aObject;
		}
		#endregion
		
		#region Bind Parameters
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@progid_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			// The text parameters carry sizes of 1024 or 512 depending on the column, while the
			// integer parameters pass 0.
			BindParam(aTran, "@progid", DbType.String, 1024);
			BindParam(aTran, "@progid_parent", DbType.String, 1024);
			BindParam(aTran, "@class_", DbType.String, 512);
			BindParam(aTran, "@description", DbType.String, 1024);
			BindParam(aTran, "@icon_", DbType.String, 512);
			BindParam(aTran, "@iconindex", DbType.Int32, 0);
		}
		#endregion
		
		#region Override Methods
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, progid_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, progid);
			Marshal(aTran, 3, progid_parent);
			Marshal(aTran, 4, class_);
			Marshal(aTran, 5, description);
			Marshal(aTran, 6, icon_);
			Marshal(aTran, 7, iconindex);
		}
		
		protected override void Unmarshal(Transaction aTran)
		{
			// Passing the backing fields by ref skips the setters, so unlike ObjectFactory this
			// makes no SetProp call.
			Unmarshal(aTran, ref m_progid_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_progid, 2);
			Unmarshal(aTran, ref m_progid_parent, 3);
			Unmarshal(aTran, ref m_class_, 4);
			Unmarshal(aTran, ref m_description, 5);
			Unmarshal(aTran, ref m_icon_, 6);
			Unmarshal(aTran, ref m_iconindex, 7);
		}
		#endregion
 		#region Retrieve
		/// <summary>
		/// Retrieves all entities
		/// </summary>
		/// <returns>
		/// An array of type msi_progid containing all the entities from the underlying table.
		/// </returns>
		public static msi_progid[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		#endregion
		#region Member Variables
		int m_progid_id;
		int m_application_id;
		string m_progid;
		string m_progid_parent;
		string m_class_;
		string m_description;
		string m_icon_;
		int? m_iconindex = default(int?);
		#endregion
	}
}
