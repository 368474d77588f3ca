/*
 * Maps rows of the snap_os_fixed_drives table onto objects for the generic Entity base; each row
 * ties a root and file-system details to an os_id. ObjectFactory, BindParams, Marshal and
 * Unmarshal address the columns by the same positions: fixed_drive_id, os_id, root,
 * file_system_name, file_system_flags. A column change therefore has to be made in all four.
 * file_system_name and file_system_flags are the only columns that ObjectFactory accepts as
 * DBNull.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;		// OutAttribute
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_os_fixed_drives : Entity<snap_os_fixed_drives>
	{
		#region Constructors
		static snap_os_fixed_drives()
		{
			
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL      = 0x017B0101;
			RetrieveSQL    = 0x017B0201;
			RetrieveAllSQL = 0x017B0301;
			RetrieveByValAndSQL = 0x017B0302;
			RetrieveByValOrSQL  = 0x017B0303;
			UpdateSQL      = 0x017B0401;
			DeleteSQL      = 0x017B0501;
		}
		#endregion Constructors
		#region Public Properties
		/// <summary>
		/// Exposes fixed_drive_id as the generic key; a set goes through its setter, so SetProp
		/// records it.
		/// </summary>
		public override int key_id {
			get { return fixed_drive_id; }
			set	{ fixed_drive_id = value; }
		}


		// PK
		[SqlField]
		public int fixed_drive_id
		{
			get { return m_fixed_drive_id; }
			set	{ m_fixed_drive_id = value; SetProp("fixed_drive_id"); }
		}
		
		[SqlField]
		public int os_id
		{
			get { return m_os_id; }
			set	{ m_os_id = value; SetProp("os_id"); }
		}
		
		[SqlField]
		public string root
		{
			get { return m_root; }
			set	{ m_root = value; SetProp("root"); }
		}
		
		[SqlField]
		public string file_system_name
		{
			get { return m_file_system_name; }
			set	{ m_file_system_name = value; SetProp("file_system_name"); }
		}
		
		[SqlField]
		public Nullable<int> file_system_flags
		{
			get { return m_file_system_flags; }
			set	{ m_file_system_flags = value; SetProp("file_system_flags"); }
		}
		#endregion Public Properties
		#region Private Member Variables
		// PK
		private int m_fixed_drive_id;
		private int m_os_id;
		private string m_root = null;
		private string m_file_system_name = null;
		private Nullable<int> m_file_system_flags = null;
		#endregion Private Properties

		#region Facility
		/// <summary>
		/// Produces the same table fingerprint as the other entities: the scaled average of the row
		/// checksums as text, or "null" for an empty table.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_os_fixed_drives] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if( DBNull.Value == obj )
				return "null";
			return (string) obj;
		}

		/// <summary>
		/// Maps DBNull in columns 3 and 4 to null and an empty Nullable&lt;int&gt;. Columns 0 to 2
		/// are cast directly, so a DBNull there fails the cast.
		/// </summary>
		protected static snap_os_fixed_drives ObjectFactory( object[] aValues )
		{
			snap_os_fixed_drives entity		= new snap_os_fixed_drives();
			entity.fixed_drive_id			= (int)aValues[0];
			entity.os_id					= (int)aValues[1];
			entity.root						= (string)aValues[2];
			
			entity.file_system_name			= (aValues[3] == DBNull.Value) ? null : (string)aValues[3];
			
			entity.file_system_flags		= (aValues[4] != DBNull.Value) ? (Nullable<int>)aValues[4] : new Nullable<int>();
			return entity;
		}
		/// <summary>
		/// Declares size 256 for the two string columns; file_system_flags is bound as Int32 even
		/// though the property is nullable.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@fixed_drive_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@os_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@root", DbType.String, 256 );
			EntityBase.BindParam( aTran, "@file_system_name", DbType.String, 256 );
			EntityBase.BindParam( aTran, "@file_system_flags", DbType.Int32, 0 );
		}
	
		protected override void Marshal( Transaction aTran )
		{
			Marshal( aTran, 0, fixed_drive_id);
			Marshal( aTran, 1, os_id);
			Marshal( aTran, 2, root);
			Marshal( aTran, 3, file_system_name);
			Marshal( aTran, 4, file_system_flags);
		}
		
		/// <summary>
		/// Reads the five columns by position into the backing fields, matching Marshal, so SetProp
		/// is not called.
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			Unmarshal( aTran, out m_fixed_drive_id, 0);
			Unmarshal( aTran, out m_os_id, 1);
			Unmarshal( aTran, out m_root, 2);
			Unmarshal( aTran, out m_file_system_name, 3);
			Unmarshal( aTran, out m_file_system_flags, 4);
		}
		
		/// <summary>
		/// Builds a fresh command holding the registered retrieve-all script, and
		/// ExecuteAndConstructArray turns its rows into an array.
		/// </summary>
		public static snap_os_fixed_drives[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		#endregion
	}
}
