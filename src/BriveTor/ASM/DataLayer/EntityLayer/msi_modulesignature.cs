/*
 * Maps one msi_modulesignature row to an object and back. A static constructor sets the script
 * keys the data layer uses to find SQL text. ObjectFactory builds an instance from a value array,
 * BindParams declares the five parameters, and Marshal and Unmarshal exchange the five columns
 * with a transaction by index. Every one of these uses the same column order, 0 to 4, so adding or
 * moving a column means changing each of them. Hash reduces the whole table to a single string.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region Entity class
	[Serializable()]		
	public class msi_modulesignature : Entity<msi_modulesignature>
	{
		#region Private Member Variables
		private int		m_modulesignature_id;
		private int		m_application_id;
		private string		m_moduleid;
		private Nullable<int>		m_language = null;
		private string		m_version;
		#endregion
		
		#region Constructors
		public msi_modulesignature()
		{ }
		#endregion
		
		/// <summary>
		/// Runs once for the type and sets the script keys. RetrieveAll passes Namespace and
		/// RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript to get its command text.
		/// </summary>
		static msi_modulesignature()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x00DD0101;
			RetrieveSQL = 0x00DD0201;
			RetrieveAllSQL = 0x00DD0301;
			RetrieveByValAndSQL = 0x00DD0302;
			RetrieveByValOrSQL = 0x00DD0303;
			UpdateSQL = 0x00DD0401;
			DeleteSQL = 0x00DD0501;
		}
		#region Public Hash Method
		/// <summary>
		/// Returns a fingerprint of every row in the table. Each row's BINARY_CHECKSUM is widened
		/// to BIGINT, multiplied by 0x10000 and averaged as an integer, so row order does not
		/// matter. For example, checksums 1 and 4 become 65536 and 262144, and the method returns
		/// "163840". On an empty table AVG yields NULL, which arrives as DBNull and is returned as
		/// the literal string "null". The nolock hint lets the read include uncommitted rows.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_modulesignature] WITH (nolock)";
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
		/// Reads slots in column order. The two id slots are cast straight to int, while DBNull in
		/// the moduleid, language or version slot becomes null. Each assignment runs a property
		/// setter, so SetProp is called once for every column.
		/// </summary>
		protected static new msi_modulesignature ObjectFactory(object[] aValues)
			{
				return new msi_modulesignature
				{
					modulesignature_id = (int)aValues[0],
					application_id = (int)aValues[1],
					moduleid = (aValues[2] == DBNull.Value) ? null : (string)aValues[2],
					language = (aValues[3] != DBNull.Value)?(int)aValues[3]:(Nullable<int>)null,
					version = (aValues[4] == DBNull.Value) ? null : (string)aValues[4],
				};
			}
		#endregion
		#region Bind parameter for SQL Query
		protected static void BindParams(Transaction aTran)
		{

					EntityBase.BindParam(aTran, "@modulesignature_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@moduleid", DbType.String, 512);
					EntityBase.BindParam(aTran, "@language", DbType.Int32, 0);
					EntityBase.BindParam(aTran, "@version", DbType.String, 512);
			}
		#endregion
		#region Marshal data from the object
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, modulesignature_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, moduleid);
			base.Marshal(aTran, 3, language);
			base.Marshal(aTran, 4, version);
		}
		#endregion
		#region Unmarshal data into the object
		/// <summary>
		/// Writes through out parameters straight into the backing fields, so no setter runs and
		/// SetProp is never called here.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, out m_modulesignature_id, 0);
			base.Unmarshal(aTran, out m_application_id, 1);
			base.Unmarshal(aTran, out m_moduleid, 2);
			base.Unmarshal(aTran, out m_language, 3);
			base.Unmarshal(aTran, out m_version, 4);
		}
		#endregion
		#region Retrieve all Method
		public static msi_modulesignature[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return (ExecuteAndConstructArray(aTran));
		}
		#endregion
		#region Properties
		public override int key_id { get { return modulesignature_id; } set { modulesignature_id = value; } }

		#region Column Member Variables and Properties

		#region modulesignature_id Property 
		[SqlField()]
		public int modulesignature_id
		{
			get { return m_modulesignature_id; }
			set 
			{
                m_modulesignature_id = value;
                SetProp("modulesignature_id");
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
		#region moduleid Property 
		[SqlField()]
		public string moduleid
		{
			get { return m_moduleid; }
			set 
			{
                m_moduleid = value;
                SetProp("moduleid");
			}
		}
		#endregion
		#region language Property 
		[SqlField()]
		public Nullable<int> language
		{
			get { return m_language; }
			set 
			{
                m_language = value;
                SetProp("language");
			}
		}
		#endregion
		#region version Property 
		[SqlField()]
		public string version
		{
			get { return m_version; }
			set 
			{
                m_version = value;
                SetProp("version");
			}
		}
		#endregion
		#endregion
		#endregion
	}
#endregion
}
