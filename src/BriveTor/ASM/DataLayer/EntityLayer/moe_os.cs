/*
 * Maps rows of the moe_os table to entities in which os_id and name are required and build_number,
 * csd_version, major_version, minor_version and entity_id may be null. The generated part sets SQL
 * script ids, converts positional column arrays and binds parameters for the Entity<T> base. One
 * column order, 0 to 6, is kept across ObjectFactory, BindParams, Marshal and Unmarshal. The
 * second partial declaration adds SetIdentifier, which fills the descriptive fields through the
 * property setters, and GetSignature, which joins them into one dash-separated string.
 */
#pragma warning disable 1591

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using System.Data.Common;
	
	/// <summary>
	/// Entity class for moe_os
	/// </summary>
	[Serializable]
	public partial class moe_os : Entity<moe_os>
	{
		#region Internal Storage of Properties
		
		private long m_os_id;
		private Nullable<int> m_build_number = null;
		private string m_csd_version;
		private Nullable<int> m_major_version = null;
		private Nullable<int> m_minor_version = null;
		private string m_name;
		private Nullable<long> m_entity_id = null;
		#endregion

		#region Static Part
		static moe_os()
		{
			Namespace					= SqlScripts.BriveTorNamespace;
			// Worked id: 0x0099 * 0x10000 + 0x0101 = 0x00990101. The low words match other entity
			// classes, and the high word 0x0099 keeps these apart from moe_installation_status,
			// which uses 0x0098.
			CreateSQL					= 0x0099 * 0x10000 + 0x0101;
			RetrieveSQL					= 0x0099 * 0x10000 + 0x0201;
			RetrieveAllSQL				= 0x0099 * 0x10000 + 0x0301;
			RetrieveByValAndSQL			= 0x0099 * 0x10000 + 0x0302;
			RetrieveByValOrSQL			= 0x0099 * 0x10000 + 0x0303;
			UpdateSQL					= 0x0099 * 0x10000 + 0x0401;
			DeleteSQL					= 0x0099 * 0x10000 + 0x0501;
		}
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Only the long key is supported, through long_key_id, so reading or writing this int key
		/// throws NotSupportedException.
		/// </summary>
		public override int key_id 
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		
		public override long long_key_id 
		{
			get { return os_id; }
			set { os_id = value;  }
		}
		
		[SqlField]
		public  long  os_id 
		{
			get { return m_os_id; }
			set { m_os_id = value;  SetProp("os_id"); }
		}
		
		[SqlField]
		public  Nullable<int>  build_number 
		{
			get { return m_build_number; }
			set { m_build_number = value;  SetProp("build_number"); }
		}
		
		[SqlField]
		public  string  csd_version 
		{
			get { return m_csd_version; }
			set { m_csd_version = value;  SetProp("csd_version"); }
		}
		
		[SqlField]
		public  Nullable<int>  major_version 
		{
			get { return m_major_version; }
			set { m_major_version = value;  SetProp("major_version"); }
		}
		
		[SqlField]
		public  Nullable<int>  minor_version 
		{
			get { return m_minor_version; }
			set { m_minor_version = value;  SetProp("minor_version"); }
		}
		
		[SqlField]
		public  string  name 
		{
			get { return m_name; }
			set { m_name = value;  SetProp("name"); }
		}
		
		[SqlField]
		public  Nullable<long>  entity_id 
		{
			get { return m_entity_id; }
			set { m_entity_id = value;  SetProp("entity_id"); }
		}
		#endregion

		public moe_os () : base ()	{			}
		
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_os] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			Object lRet = aTran.Cmd.ExecuteScalar();
			if ( System.DBNull.Value == lRet )
				return "null";
			return (string)lRet;
		}
		
		// ---------------------
		// Private Methods
		// ---------------------
		#region Private Methods
		
		new protected static moe_os ObjectFactory ( object [] aValues )
        {
			// The nullable int and long slots and csd_version turn DBNull into null; for example,
			// a NULL build_number column yields build_number == null rather than 0. os_id and name
			// are cast without a check, so a DBNull there throws InvalidCastException.
			return new moe_os 
			{
				os_id					= (long)aValues[0] , 
				build_number					= aValues[1] != System.DBNull.Value ? new Nullable<int>((int)aValues[1]) : null , 
				csd_version					= aValues[2] == System.DBNull.Value ? null : (string)aValues[2] , 
				major_version					= aValues[3] != System.DBNull.Value ? new Nullable<int>((int)aValues[3]) : null , 
				minor_version					= aValues[4] != System.DBNull.Value ? new Nullable<int>((int)aValues[4]) : null , 
				name					= (string)aValues[5] , 
				entity_id					= aValues[6] != System.DBNull.Value ? new Nullable<long>((long)aValues[6]) : null 
			};
		}
		
		new protected static void BindParams( Transaction aTran )
		{
			// Parameters follow the same order as indexes 0 to 6 in Marshal and Unmarshal. The two
			// string parameters are bound with size 448, and the integer ones with 0.
			BindParam(aTran, "@os_id", DbType.Int64, 0 );
			BindParam(aTran, "@build_number", DbType.Int32, 0 );
			BindParam(aTran, "@csd_version", DbType.String, 448 );
			BindParam(aTran, "@major_version", DbType.Int32, 0 );
			BindParam(aTran, "@minor_version", DbType.Int32, 0 );
			BindParam(aTran, "@name", DbType.String, 448 );
			BindParam(aTran, "@entity_id", DbType.Int64, 0 );
		}
		
		protected override void Marshal ( Transaction aTran )
		{
			Marshal( aTran, 0, os_id );
			Marshal( aTran, 1, build_number );
			Marshal( aTran, 2, csd_version );
			Marshal( aTran, 3, major_version );
			Marshal( aTran, 4, minor_version );
			Marshal( aTran, 5, name );
			Marshal( aTran, 6, entity_id );
		}
		
		protected override void Unmarshal ( Transaction aTran )
		{
			// Nullable fields are passed as out Nullable<T>, so the Unmarshal overload used for
			// each column follows the field's declared type.
			Unmarshal( aTran, out m_os_id, 0 );
			Unmarshal( aTran, out m_build_number, 1 );
			Unmarshal( aTran, out m_csd_version, 2 );
			Unmarshal( aTran, out m_major_version, 3 );
			Unmarshal( aTran, out m_minor_version, 4 );
			Unmarshal( aTran, out m_name, 5 );
			Unmarshal( aTran, out m_entity_id, 6 );
		}
		#endregion
		
		// ---------------------
		// Public Methods
		// ---------------------
		#region Public Methods
			
		public static moe_os [] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
		    return ExecuteAndConstructArray(aTran);
		}
		#endregion
		
	}
}
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class moe_os
    {
        /// <summary>
        /// Sets every column except os_id, so the id keeps whatever value it already had. Each
        /// assignment goes through its property setter and so calls SetProp; this.name is needed
        /// because the parameter hides the property.
        /// </summary>
        public void SetIdentifier(long entityId, int? buildNumber, string csdVersion, int? majorVersion, int? minorVersion, string name)
        {
            entity_id = entityId;
            build_number = buildNumber;
            csd_version = csdVersion;
            major_version = majorVersion;
            minor_version = minorVersion;
            this.name = name;
        }
        public string GetSignature()
        {
            // With name "Alpha", major 6, minor 1, build 7601 and csd_version "SP1", the result is
            // "Alpha-6.1.7601-SP1", and with csd_version null it is "Alpha-6.1.7601". Null version
            // numbers format as empty text, giving "Alpha-..". An empty but non-null csd_version
            // leaves a trailing dash: "Alpha-6.1.7601-".
            return string.Format( this.csd_version==null?"{0}-{1}.{2}.{3}":"{0}-{1}.{2}.{3}-{4}",this.name,this.major_version,this.minor_version,this.build_number,this.csd_version);
        }
    }
}
#pragma warning restore 1591
