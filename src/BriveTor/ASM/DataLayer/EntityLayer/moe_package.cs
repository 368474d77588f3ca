/*
 * Maps rows of moe_package to entities and adds package operations across three partial
 * declarations of the class. The generated part gives Entity<T> its script ids, positional column
 * conversion and parameter binding, in one column order shared by ObjectFactory, BindParams,
 * Marshal and Unmarshal. The second part fills properties from key-to-value-list dictionaries, in
 * either a PackageName/Vendor layout or a Name/Manufacturer layout. It also runs two SQL scripts
 * loaded from embedded string resources: delete_orphans as a non-query, and get_sccm_state_data
 * read as text rows joined into one string. The third part replaces the base Delete with a
 * resource script.
 */
#pragma warning disable 1591

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using System.Data.Common;
	using System.Collections.Generic;
	
	/// <summary>
	/// Entity class for moe_package
	/// </summary>
	[Serializable]
	public partial class moe_package : Entity<moe_package>
	{
		#region Internal Storage of Properties
		
		private long m_package_id;
		/// <summary>
		/// New instances start with creation_date and modified at the current UTC time. This field
		/// initializer runs before any object initializer, so ObjectFactory overwrites both with
		/// the stored value, or with null for a NULL column. SetProp is not called for these
		/// defaults.
		/// </summary>
		private Nullable<System.DateTime> m_creation_date = DateTime.Now.ToUniversalTime();
		private long m_entity_id;
		private string m_manufacturer;
		private string m_name;
		private string m_source_path;
		private string m_version;
		private string m_source_identifier;
		private Nullable<System.DateTime> m_modified = DateTime.Now.ToUniversalTime();
		private string m_source_type;
		#endregion

		#region Static Part
		static moe_package()
		{
			Namespace					= SqlScripts.BriveTorNamespace;
			// Worked id: 0x009A * 0x10000 + 0x0101 = 0x009A0101. The high word 0x009A is this
			// class's own, next to 0x0098 and 0x0099 in the other entities.
			CreateSQL					= 0x009A * 0x10000 + 0x0101;
			RetrieveSQL					= 0x009A * 0x10000 + 0x0201;
			RetrieveAllSQL				= 0x009A * 0x10000 + 0x0301;
			RetrieveByValAndSQL			= 0x009A * 0x10000 + 0x0302;
			RetrieveByValOrSQL			= 0x009A * 0x10000 + 0x0303;
			UpdateSQL					= 0x009A * 0x10000 + 0x0401;
			DeleteSQL					= 0x009A * 0x10000 + 0x0501;
		}
		#endregion
		
		#region Public Properties
		public override int key_id 
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}
		
		public override long long_key_id 
		{
			get { return package_id; }
			set { package_id = value;  }
		}
		
		[SqlField]
		public  long  package_id 
		{
			get { return m_package_id; }
			set { m_package_id = value;  SetProp("package_id"); }
		}
		
		[SqlField]
		public  Nullable<System.DateTime>  creation_date 
		{
			get { return m_creation_date; }
			set { m_creation_date = value;  SetProp("creation_date"); }
		}
		
		[SqlField]
		public  long  entity_id 
		{
			get { return m_entity_id; }
			set { m_entity_id = value;  SetProp("entity_id"); }
		}
		
		[SqlField]
		public  string  manufacturer 
		{
			get { return m_manufacturer; }
			set { m_manufacturer = value;  SetProp("manufacturer"); }
		}
		
		[SqlField]
		public  string  name 
		{
			get { return m_name; }
			set { m_name = value;  SetProp("name"); }
		}
		
		[SqlField]
		public  string  source_path 
		{
			get { return m_source_path; }
			set { m_source_path = value;  SetProp("source_path"); }
		}
		
		[SqlField]
		public  string  version 
		{
			get { return m_version; }
			set { m_version = value;  SetProp("version"); }
		}
		
		[SqlField]
		public  string  source_identifier 
		{
			get { return m_source_identifier; }
			set { m_source_identifier = value;  SetProp("source_identifier"); }
		}
		
		[SqlField]
		public  Nullable<System.DateTime>  modified 
		{
			get { return m_modified; }
			set { m_modified = value;  SetProp("modified"); }
		}
		
		[SqlField]
		public  string  source_type 
		{
			get { return m_source_type; }
			set { m_source_type = value;  SetProp("source_type"); }
		}
		#endregion

		public moe_package () : base ()	{			}
		
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			String sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_package] WITH (nolock)";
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
		
		new protected static moe_package ObjectFactory ( object [] aValues )
        {
			// package_id, entity_id, name and source_identifier, at indexes 0, 2, 4 and 7, are
			// cast with no DBNull check, so a NULL in any of them throws InvalidCastException.
			// Every other slot maps DBNull to null.
			return new moe_package 
			{
				package_id					= (long)aValues[0] , 
				creation_date					= aValues[1] != System.DBNull.Value ? new Nullable<System.DateTime>((System.DateTime)aValues[1]) : null , 
				entity_id					= (long)aValues[2] , 
				manufacturer					= aValues[3] == System.DBNull.Value ? null : (string)aValues[3] , 
				name					= (string)aValues[4] , 
				source_path					= aValues[5] == System.DBNull.Value ? null : (string)aValues[5] , 
				version					= aValues[6] == System.DBNull.Value ? null : (string)aValues[6] , 
				source_identifier					= (string)aValues[7] , 
				modified					= aValues[8] != System.DBNull.Value ? new Nullable<System.DateTime>((System.DateTime)aValues[8]) : null , 
				source_type					= aValues[9] == System.DBNull.Value ? null : (string)aValues[9] 
			};
		}
		
		new protected static void BindParams( Transaction aTran )
		{
			// String sizes differ per parameter: -1 for manufacturer, name, source_path and
			// version, 448 for source_identifier and 50 for source_type. Integer and date
			// parameters use 0.
			BindParam(aTran, "@package_id", DbType.Int64, 0 );
			BindParam(aTran, "@creation_date", DbType.DateTime, 0 );
			BindParam(aTran, "@entity_id", DbType.Int64, 0 );
			BindParam(aTran, "@manufacturer", DbType.String, -1 );
			BindParam(aTran, "@name", DbType.String, -1 );
			BindParam(aTran, "@source_path", DbType.String, -1 );
			BindParam(aTran, "@version", DbType.String, -1 );
			BindParam(aTran, "@source_identifier", DbType.String, 448 );
			BindParam(aTran, "@modified", DbType.DateTime, 0 );
			BindParam(aTran, "@source_type", DbType.String, 50 );
		}
		
		protected override void Marshal ( Transaction aTran )
		{
			Marshal( aTran, 0, package_id );
			Marshal( aTran, 1, creation_date );
			Marshal( aTran, 2, entity_id );
			Marshal( aTran, 3, manufacturer );
			Marshal( aTran, 4, name );
			Marshal( aTran, 5, source_path );
			Marshal( aTran, 6, version );
			Marshal( aTran, 7, source_identifier );
			Marshal( aTran, 8, modified );
			Marshal( aTran, 9, source_type );
		}
		
		protected override void Unmarshal ( Transaction aTran )
		{
			Unmarshal( aTran, out m_package_id, 0 );
			Unmarshal( aTran, out m_creation_date, 1 );
			Unmarshal( aTran, out m_entity_id, 2 );
			Unmarshal( aTran, out m_manufacturer, 3 );
			Unmarshal( aTran, out m_name, 4 );
			Unmarshal( aTran, out m_source_path, 5 );
			Unmarshal( aTran, out m_version, 6 );
			Unmarshal( aTran, out m_source_identifier, 7 );
			Unmarshal( aTran, out m_modified, 8 );
			Unmarshal( aTran, out m_source_type, 9 );
		}
		#endregion
		
		// ---------------------
		// Public Methods
		// ---------------------
		#region Public Methods
			
		public static moe_package [] RetrieveAll( Transaction aTran )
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
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    using BriveTor.ASM.DataLayer.BaseLayer;

    public partial class moe_package
    {
        public static void DeleteOrphans(Transaction transaction)
        {
            // The command is disposed when the block ends. CommandType is left at its ADO.NET
            // default, Text, so the resource runs as a SQL batch, and the affected-row count is
            // discarded.
            using (var cmd = transaction.CreateCommand())
            {
				cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_package.delete_orphans.sql");
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Only entity_id and source_identifier change; package_id and the descriptive columns keep
        /// their current values.
        /// </summary>
        public void SetIdentifier( long entityId, string sourceIdentifier)
        {
            entity_id  = entityId;
            source_identifier = sourceIdentifier;
        }

        /// <summary>
        /// Only the first element of each value list is used. A missing "PackageName" key throws
        /// KeyNotFoundException, and an empty list throws ArgumentOutOfRangeException. A null first
        /// element makes ToString throw NullReferenceException. Version and Vendor are optional;
        /// when absent, version and manufacturer keep their values, and Vendor is stored as
        /// manufacturer.
        /// </summary>
        public void SetAdProperties(Dictionary<string, List<object>> values)
        {
            name = values["PackageName"][0].ToString();
            if (values.ContainsKey("Version")) version = values["Version"][0].ToString();
            if (values.ContainsKey("Vendor")) manufacturer = values["Vendor"][0].ToString();
        }
        public void SetSccmProperties(Dictionary<string, List<object>> values)
        {
            // Same first-element rule, with "Name" required and the other keys optional. Modified
            // is unboxed with a direct cast, so a value that is not a boxed DateTime, such as a
            // date held as a string, throws InvalidCastException.
            name = values["Name"][0].ToString();
            if (values.ContainsKey("Version")) version = values["Version"][0].ToString();
            if (values.ContainsKey("Manufacturer")) manufacturer = values["Manufacturer"][0].ToString();
            if (values.ContainsKey("SourcePath")) source_path = values["SourcePath"][0].ToString(); 
            if (values.ContainsKey("Modified")) this.modified = (DateTime)values["Modified"][0];
            if (values.ContainsKey("SourceType")) source_type = values["SourceType"][0].ToString();
        }
        public static string GetSCCMStateData(Transaction transaction)
        {
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_package.get_sccm_state_data.sql");
                var builder = new System.Text.StringBuilder();
                using( var reader = cmd.ExecuteReader())
                {
                    // Column 0 of each row is appended with no separator; for example, rows "<a/>"
                    // and "<b/>" give "<a/><b/>".
                    while( reader.Read())
                    {
                        builder.Append(reader.GetString(0));
                    }
                }
                // With no rows, or only empty strings, nothing was appended, so callers get the
                // fixed "<sources></sources>" instead of an empty string.
                if (builder.Length == 0)
                {
                    builder.Append("<sources></sources>");
                }
                return builder.ToString();
            }
        }
    }
}
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using System.Data;

    using BriveTor.ASM.DataLayer.BaseLayer;

    public partial class moe_package
    {
        public override void Delete(Transaction aTran)
        {
            // Works on the entity's own Cmd property rather than aTran.Cmd, replacing its text
            // with the delete_cascade script.
            Cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_package.delete_cascade.sql");

            Cmd.CommandType = CommandType.Text;

            // The base ExecuteNonQuery helper returns a bool; a false result becomes a
            // NoRowsAffected exception, so callers never get a silent failure back.
            if (!ExecuteNonQuery(aTran))
            {
                throw new NoRowsAffected();
            }
        }
    }
}
#pragma warning restore 1591
