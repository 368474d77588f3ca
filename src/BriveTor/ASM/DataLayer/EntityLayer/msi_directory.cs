/*
 * Maps one row of the msi_directory table to an object through the generic Entity base, in the
 * same way as msi_dialog. The row has a key, an application_id and five string columns. The static
 * constructor registers the script keys the base looks up. ObjectFactory and Unmarshal read a row
 * in, and BindParams and Marshal send it out, all in column order 0 to 6. Hash fingerprints the
 * table, and RetrieveAll loads every row.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_directory : Entity<msi_directory>
	{
		// Constant Class Variables
		//-------------------------
		static msi_directory()
		{
			// These keys are distinct from those of the other entities; each closed Entity<> type
			// keeps its own copy of these static values.
			Entity<msi_directory>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_directory>.CreateSQL = 0x00BF0101;
			Entity<msi_directory>.RetrieveSQL = 0x00BF0201;
			Entity<msi_directory>.RetrieveAllSQL = 0x00BF0301;
			Entity<msi_directory>.RetrieveByValAndSQL = 0x00BF0302;
			Entity<msi_directory>.RetrieveByValOrSQL = 0x00BF0303;
			Entity<msi_directory>.UpdateSQL = 0x00BF0401;
			Entity<msi_directory>.DeleteSQL = 0x00BF0501;
		}

		// Class Variables
		//----------------
		private int m_directory_id;
		private int m_application_id;
		private string m_directory;
		private string m_directory_parent;
		private string m_defaultdir;
		private string m_source_path;
		private string m_target_path;

		// Constructors
		//-------------
		public msi_directory()
		{
		}

		/// <summary>
		/// Runs the same fingerprint query as the other entities, on msi_directory; an empty table
		/// returns the text "null".
		/// </summary>
		public static string Hash( Transaction	aTran )
		{
			object	val;
			string	sql
				= "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_directory] WITH (nolock)";

			aTran.CreateCommand();

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			val		= aTran.Cmd.ExecuteScalar();

			if ( val == System.DBNull.Value )
			{
				return	"null";
			}
			else
			{
				return	(string)val;
			}
		}

		// CRUD operations
		//----------------
		protected static msi_directory	ObjectFactory( object[]	aValues )
		{
			// The object initializer assigns through the property setters, so SetProp runs for all
			// seven properties. Columns 0 and 1 are cast straight to int and throw on DBNull; the
			// string columns map DBNull to null.
			return	new msi_directory
				{
				directory_id	= (int)aValues[ 0 ],
				application_id	= (int)aValues[ 1 ],
				directory	= (aValues[ 2 ] == System.DBNull.Value) ? null : (string)aValues[ 2 ],
				directory_parent	= (aValues[ 3 ] == System.DBNull.Value) ? null : (string)aValues[ 3 ],
				defaultdir	= (aValues[ 4 ] == System.DBNull.Value) ? null : (string)aValues[ 4 ],
				source_path	= (aValues[ 5 ] == System.DBNull.Value) ? null : (string)aValues[ 5 ],
				target_path	= (aValues[ 6 ] == System.DBNull.Value) ? null : (string)aValues[ 6 ],
				};
		}

		/// <summary>
		/// String parameters are sized 512, except defaultdir, which gets 1024.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@directory_id", DbType.Int32, 0 );
			BindParam( aTran, "@application_id", DbType.Int32, 0 );
			BindParam( aTran, "@directory", DbType.String, 512 );
			BindParam( aTran, "@directory_parent", DbType.String, 512 );
			BindParam( aTran, "@defaultdir", DbType.String, 1024 );
			BindParam( aTran, "@source_path", DbType.String, 512 );
			BindParam( aTran, "@target_path", DbType.String, 512 );

		}


		/// <summary>
		/// The index order matches BindParams and ObjectFactory; keep them aligned when adding a
		/// column.
		/// </summary>
		protected override void Marshal( Transaction	aTran )
		{
			base.Marshal( aTran, 0, directory_id );
			base.Marshal( aTran, 1, application_id );
			base.Marshal( aTran, 2, directory );
			base.Marshal( aTran, 3, directory_parent );
			base.Marshal( aTran, 4, defaultdir );
			base.Marshal( aTran, 5, source_path );
			base.Marshal( aTran, 6, target_path );
		}

		/// <summary>
		/// Writes the fields by ref, bypassing the setters and so skipping SetProp.
		/// </summary>
		protected override void Unmarshal( Transaction	aTran )
		{
			base.Unmarshal( aTran, ref m_directory_id, 0 );
			base.Unmarshal( aTran, ref m_application_id, 1 );
			base.Unmarshal( aTran, ref m_directory, 2 );
			base.Unmarshal( aTran, ref m_directory_parent, 3 );
			base.Unmarshal( aTran, ref m_defaultdir, 4 );
			base.Unmarshal( aTran, ref m_source_path, 5 );
			base.Unmarshal( aTran, ref m_target_path, 6 );
		}
		// From Row operations
		//--------------------
		public static msi_directory[]	RetrieveAll( Transaction	aTran )
		{
			// Creates a fresh command, replacing whatever aTran.Cmd held, before loading the
			// RetrieveAll script.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText	= SqlScripts.Singleton.GetSqlScript( Entity<msi_directory>.Namespace, Entity<msi_directory>.RetrieveAllSQL );
			aTran.Cmd.CommandType	= CommandType.Text;

			return	ExecuteAndConstructArray( aTran );
		}

		// Properties
		//-----------

		#region Key property
		public override int key_id
		{
			
			
			get			
			{
				// key_id forwards to directory_id, so the base's key and the directory_id column
				// always hold the same value.
				return	this.directory_id;
			}
			set
			{
				this.directory_id	= value;

			}
		}
		#endregion

		#region Key property
		[SqlField]
		public int	directory_id
		{
			
			get			{ return m_directory_id; }
			set
			{
				// Stores the value, then records the change with SetProp under the property name,
				// as every setter here does.
				m_directory_id = value;
				SetProp( "directory_id" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public int	application_id
		{
			
			get			{ return m_application_id; }
			set
			{
				m_application_id = value;
				SetProp( "application_id" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	directory
		{
			
			get			{ return m_directory; }
			set
			{
				m_directory = value;
				SetProp( "directory" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	directory_parent
		{
			
			get			{ return m_directory_parent; }
			set
			{
				m_directory_parent = value;
				SetProp( "directory_parent" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	defaultdir
		{
			
			get			{ return m_defaultdir; }
			set
			{
				m_defaultdir = value;
				SetProp( "defaultdir" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	source_path
		{
			
			get			{ return m_source_path; }
			set
			{
				m_source_path = value;
				SetProp( "source_path" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	target_path
		{
			
			get			{ return m_target_path; }
			set
			{
				m_target_path = value;
				SetProp( "target_path" );
			}
		}
		#endregion

	}
}
