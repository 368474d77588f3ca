/*
 * Maps rows of the snap_os_protected_root table onto objects for the generic Entity base; each row
 * links an os_id to a regroot_id and regkey_id pair. All four columns are ints. ObjectFactory,
 * BindParams, Marshal and Unmarshal must keep the same order: os_protected_root_id, os_id,
 * regroot_id, regkey_id. Setting a property records the change with SetProp, while Unmarshal fills
 * the backing fields directly.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;		// OutAttribute
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_os_protected_root : Entity<snap_os_protected_root>
	{
		#region Constructors
		static snap_os_protected_root()
		{
			
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL      = 0x01500101;
			RetrieveSQL    = 0x01500201;
			RetrieveAllSQL = 0x01500301;
			RetrieveByValAndSQL = 0x01500302;
			RetrieveByValOrSQL  = 0x01500303;
			UpdateSQL      = 0x01500401;
			DeleteSQL      = 0x01500501;
		}
		#endregion Constructors
		#region Public Properties
		/// <summary>
		/// Exposes os_protected_root_id as the generic key, routed through its setter so that
		/// SetProp records the change.
		/// </summary>
		public override int key_id {
			get { return os_protected_root_id; }
			set	{ os_protected_root_id = value; }
		}


		// PK
		[SqlField]
		public int os_protected_root_id
		{
			get { return m_os_protected_root_id; }
			set	{ m_os_protected_root_id = value; SetProp("os_protected_root_id"); }
		}
		
		[SqlField]
		public int os_id
		{
			get { return m_os_id; }
			set	{ m_os_id = value; SetProp("os_id"); }
		}
		
		[SqlField]
		public int regroot_id
		{
			get { return m_regroot_id; }
			set	{ m_regroot_id = value; SetProp("regroot_id"); }
		}
		
		[SqlField]
		public int regkey_id
		{
			get { return m_regkey_id; }
			set	{ m_regkey_id = value; SetProp("regkey_id"); }
		}
		#endregion Public Properties
		#region Private Member Variables
		// PK
		private int m_os_protected_root_id;
		private int m_os_id;
		private int m_regroot_id;
		private int m_regkey_id;
		#endregion Private Properties

		#region Facility
		/// <summary>
		/// Same table fingerprint as the other entities: the scaled average of the row checksums as
		/// text, or "null" when the table is empty.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_os_protected_root] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if( DBNull.Value == obj )
				return "null";
			return (string) obj;
		}

		/// <summary>
		/// Builds the entity from positional values through the setters; every column is cast
		/// straight to int, so a DBNull value fails the cast.
		/// </summary>
		protected static snap_os_protected_root ObjectFactory( object[] aValues )
		{
			return new snap_os_protected_root
			{
				os_protected_root_id = (int)aValues[0],
				os_id = (int)aValues[1],
				regroot_id = (int)aValues[2],
				regkey_id = (int)aValues[3]
			};
		}

		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@os_protected_root_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@os_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@regroot_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@regkey_id", DbType.Int32, 0 );
		}
	
		protected override void Marshal( Transaction aTran )
		{
			Marshal( aTran, 0, os_protected_root_id);
			Marshal( aTran, 1, os_id);
			Marshal( aTran, 2, regroot_id);
			Marshal( aTran, 3, regkey_id);
		}
		
		/// <summary>
		/// Reads the columns by position into the backing fields, in the order that Marshal writes
		/// them.
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			Unmarshal( aTran, out m_os_protected_root_id, 0);
			Unmarshal( aTran, out m_os_id, 1);
			Unmarshal( aTran, out m_regroot_id, 2);
			Unmarshal( aTran, out m_regkey_id, 3);
		}
		
		/// <summary>
		/// Fresh command with the registered retrieve-all script, turned into an array by
		/// ExecuteAndConstructArray.
		/// </summary>
		public static snap_os_protected_root[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		#endregion
	}
}
