/*
 * Maps rows of the snap_os_regroot_regkey_regvalue table onto objects for the generic Entity base.
 * Each row ties a data string, an is_access_denied flag and an expanded_path to an os_id plus
 * regroot_id, regkey_id and regvalue_id. The eight columns share one order across ObjectFactory,
 * BindParams, Marshal and Unmarshal, so adding or moving a column means editing all four. Setters
 * record changes with SetProp, Unmarshal writes the backing fields directly, and RetrieveAll loads
 * every row with the registered script.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;		// OutAttribute
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_os_regroot_regkey_regvalue : Entity<snap_os_regroot_regkey_regvalue>
	{
		#region Constructors
		static snap_os_regroot_regkey_regvalue()
		{
			
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL      = 0x01590101;
			RetrieveSQL    = 0x01590201;
			RetrieveAllSQL = 0x01590301;
			RetrieveByValAndSQL = 0x01590302;
			RetrieveByValOrSQL  = 0x01590303;
			UpdateSQL      = 0x01590401;
			DeleteSQL      = 0x01590501;
		}
		#endregion Constructors
		#region Public Properties
		/// <summary>
		/// Exposes os_regroot_regkey_regvalue_id as the generic key; a set goes through that
		/// setter, so SetProp records it.
		/// </summary>
		public override int key_id {
			get { return os_regroot_regkey_regvalue_id; }
			set	{ os_regroot_regkey_regvalue_id = value; }
		}


		// PK
		[SqlField]
		public int os_regroot_regkey_regvalue_id
		{
			get { return m_os_regroot_regkey_regvalue_id; }
			set	{ m_os_regroot_regkey_regvalue_id = value; SetProp("os_regroot_regkey_regvalue_id"); }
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
		
		[SqlField]
		public int regvalue_id
		{
			get { return m_regvalue_id; }
			set	{ m_regvalue_id = value; SetProp("regvalue_id"); }
		}
		
		[SqlField]
		public string data
		{
			get { return m_data; }
			set	{ m_data = value; SetProp("data"); }
		}
		
		[SqlField]
		public bool is_access_denied
		{
			get { return m_is_access_denied; }
			set	{ m_is_access_denied = value; SetProp("is_access_denied"); }
		}
		
		[SqlField]
		public string expanded_path
		{
			get { return m_expanded_path; }
			set	{ m_expanded_path = value; SetProp("expanded_path"); }
		}
		#endregion Public Properties
		#region Private Member Variables
		// PK
		private int m_os_regroot_regkey_regvalue_id;
		private int m_os_id;
		private int m_regroot_id;
		private int m_regkey_id;
		private int m_regvalue_id;
		private string m_data = null;
		private bool m_is_access_denied;
		private string m_expanded_path = null;
		#endregion Private Properties

		#region Facility
		/// <summary>
		/// Same fingerprint query as the other entities; an empty table returns "null" instead of a
		/// number.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_os_regroot_regkey_regvalue] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if( DBNull.Value == obj )
				return "null";
			return (string) obj;
		}

		/// <summary>
		/// Only data, at index 5, turns DBNull into null. expanded_path at index 7 is cast
		/// directly, so a NULL there fails the cast, as does a NULL in any of the int columns or
		/// the bool column.
		/// </summary>
		protected static snap_os_regroot_regkey_regvalue ObjectFactory( object[] aValues )
		{
			return new snap_os_regroot_regkey_regvalue
			{
				os_regroot_regkey_regvalue_id = (int)aValues[0],
				os_id = (int)aValues[1],
				regroot_id = (int)aValues[2],
				regkey_id = (int)aValues[3],
				regvalue_id = (int)aValues[4],
				data = (aValues[5] == DBNull.Value) ? null : (string)aValues[5],
				is_access_denied = (bool)aValues[6],
				expanded_path = (string)aValues[7]
			};

		}
		/// <summary>
		/// data is declared with the largest int size, whereas expanded_path is declared with 1024
		/// and the ints and bool with 0.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@os_regroot_regkey_regvalue_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@os_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@regroot_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@regkey_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@regvalue_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@data", DbType.String, Int32.MaxValue );
			EntityBase.BindParam( aTran, "@is_access_denied", DbType.Boolean, 0 );
			EntityBase.BindParam( aTran, "@expanded_path", DbType.String, 1024 );
		}
	
		protected override void Marshal( Transaction aTran )
		{
			Marshal( aTran, 0, os_regroot_regkey_regvalue_id);
			Marshal( aTran, 1, os_id);
			Marshal( aTran, 2, regroot_id);
			Marshal( aTran, 3, regkey_id);
			Marshal( aTran, 4, regvalue_id);
			Marshal( aTran, 5, data);
			Marshal( aTran, 6, is_access_denied);
			Marshal( aTran, 7, expanded_path);
		}
		
		/// <summary>
		/// Reads columns 0 to 7 by position into the backing fields, matching the order Marshal
		/// uses, without calling SetProp.
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			Unmarshal( aTran, out m_os_regroot_regkey_regvalue_id, 0);
			Unmarshal( aTran, out m_os_id, 1);
			Unmarshal( aTran, out m_regroot_id, 2);
			Unmarshal( aTran, out m_regkey_id, 3);
			Unmarshal( aTran, out m_regvalue_id, 4);
			Unmarshal( aTran, out m_data, 5);
			Unmarshal( aTran, out m_is_access_denied, 6);
			Unmarshal( aTran, out m_expanded_path, 7);
		}

		/// <summary>
		/// Fresh command with the registered retrieve-all script, turned into an array by
		/// ExecuteAndConstructArray.
		/// </summary>
		public static snap_os_regroot_regkey_regvalue[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}
		#endregion
	}
}
