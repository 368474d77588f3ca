/*
 * Carries one msi_msiassembly row: its msiassembly_id key, application_id, four string columns and
 * a nullable attributes value. ObjectFactory turns a value array into an object, BindParams
 * declares the seven parameters, and Marshal and Unmarshal exchange values with the transaction by
 * column index. Positions 0 to 6 line up across all of these, so adding a column means touching
 * each one. RetrieveAll and Hash each put their own command on the transaction they are given
 * before running it.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity class
	[Serializable()]		
	public class msi_msiassembly : Entity<msi_msiassembly>
	{
		#region Private Member Variables
		private int		m_msiassembly_id;
		private int		m_application_id;
		private string		m_component_;
		private string		m_feature_;
		private string		m_file_manifest;
		private string		m_file_application;
		private Nullable<int>		m_attributes = null;
		#endregion
		
		#region Constructors
		public msi_msiassembly()
		{ }
		#endregion
		
		/// <summary>
		/// Sets the script keys for this type. RetrieveAll uses RetrieveAllSQL with Namespace to
		/// fetch its SQL text from SqlScripts.
		/// </summary>
		static msi_msiassembly()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00DF0101;
			RetrieveSQL = 0x00DF0201;
			RetrieveAllSQL = 0x00DF0301;
			RetrieveByValAndSQL = 0x00DF0302;
			RetrieveByValOrSQL = 0x00DF0303;
			UpdateSQL = 0x00DF0401;
			DeleteSQL = 0x00DF0501;
		}
		#region Public Hash Method
		/// <summary>
		/// BINARY_CHECKSUM(*) covers every column, so a changed stored value will usually shift the
		/// average, while reordering rows never does. Because the checksum is widened to BIGINT
		/// before the 0x10000 multiply, an int checksum times 65536 cannot overflow per row. An
		/// empty table gives DBNull, which is returned as "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_msiassembly] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object resultval = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == resultval)
			{
				return "null";
			}
			else
			{
				return (string)resultval;
			}
		}
		#endregion

		#region Factory construction of readonly object
		/// <summary>
		/// The attributes slot is tested with != DBNull.Value, the reverse of the string checks,
		/// but the effect is the same: DBNull gives null and anything else is unboxed as int. The
		/// two id slots have no DBNull check at all.
		/// </summary>
		protected static new msi_msiassembly ObjectFactory(object[] aValues)
			{
				return new msi_msiassembly
				{
					msiassembly_id = (int)aValues[0],
					application_id = (int)aValues[1],
					component_ = (aValues[2] == DBNull.Value) ? null : (string)aValues[2],
					feature_ = (aValues[3] == DBNull.Value) ? null : (string)aValues[3],
					file_manifest = (aValues[4] == DBNull.Value) ? null : (string)aValues[4],
					file_application = (aValues[5] == DBNull.Value) ? null : (string)aValues[5],
					attributes = (aValues[6] != DBNull.Value)?(int)aValues[6]:(Nullable<int>)null,
				};
			}
		#endregion
		#region Bind parameter for SQL Query
		/// <summary>
		/// Each of the four string parameters is sized 512, and the three Int32 parameters pass 0
		/// as their size. The declaration order matches the indices used in Marshal and Unmarshal.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{

					EntityBase.BindParam(aTran, "@msiassembly_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@component_", DbType.String, 512);
					EntityBase.BindParam(aTran, "@feature_", DbType.String, 512);
					EntityBase.BindParam(aTran, "@file_manifest", DbType.String, 512);
					EntityBase.BindParam(aTran, "@file_application", DbType.String, 512);
					EntityBase.BindParam(aTran, "@attributes", DbType.Int32, 0);
			}
		#endregion
		#region Marshal data from the object
		/// <summary>
		/// Index 6 sends attributes, which can be null. The id columns are plain ints and always
		/// carry a value.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, msiassembly_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, component_);
			base.Marshal(aTran, 3, feature_);
			base.Marshal(aTran, 4, file_manifest);
			base.Marshal(aTran, 5, file_application);
			base.Marshal(aTran, 6, attributes);
		}
		#endregion
		#region Unmarshal data into the object
		/// <summary>
		/// Fills the fields directly through out parameters, skipping the setters, so no SetProp
		/// call is made for any column loaded this way.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, out m_msiassembly_id, 0);
			base.Unmarshal(aTran, out m_application_id, 1);
			base.Unmarshal(aTran, out m_component_, 2);
			base.Unmarshal(aTran, out m_feature_, 3);
			base.Unmarshal(aTran, out m_file_manifest, 4);
			base.Unmarshal(aTran, out m_file_application, 5);
			base.Unmarshal(aTran, out m_attributes, 6);
		}
		#endregion
		#region Retrieve all Method
		public static msi_msiassembly[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return (ExecuteAndConstructArray(aTran));
		}
		#endregion
		#region Properties
		/// <summary>
		/// Routes the generic key to msiassembly_id in both directions, so setting key_id also
		/// triggers SetProp("msiassembly_id").
		/// </summary>
		public override int key_id { get { return msiassembly_id; } set { msiassembly_id = value; } }

		#region Column Member Variables and Properties

		#region msiassembly_id Property 
		[SqlField()]
		public int msiassembly_id
		{
			get { return m_msiassembly_id; }
			set 
			{
                m_msiassembly_id = value;
                SetProp("msiassembly_id");
			}
		}
		#endregion
		#region application_id Property 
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
		#endregion
		#region component_ Property 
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
		#endregion
		#region feature_ Property 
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
		#region file_manifest Property 
		[SqlField()]
		public string file_manifest
		{
			get { return m_file_manifest; }
			set 
			{
                m_file_manifest = value;
                SetProp("file_manifest");
			}
		}
		#endregion
		#region file_application Property 
		[SqlField()]
		public string file_application
		{
			get { return m_file_application; }
			set 
			{
                m_file_application = value;
                SetProp("file_application");
			}
		}
		#endregion
		#region attributes Property 
		[SqlField()]
		public Nullable<int> attributes
		{
			get { return m_attributes; }
			// attributes accepts null. Storing null here is what later lets Marshal pass a null
			// for index 6.
			set 
			{
                m_attributes = value;
                SetProp("attributes");
			}
		}
		#endregion
		#endregion
		#endregion
	}
#endregion
}
