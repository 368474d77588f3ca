/*
 * Maps one row of the msi_drlocator table to an object through the generic Entity base. The row
 * has a key, an application_id, three strings and a nullable depth. Script keys registered in the
 * static constructor let the base find its SQL. ObjectFactory and Unmarshal read the six columns
 * in order 0 to 5, and BindParams and Marshal send them in the same order. Hash fingerprints the
 * table, and RetrieveAll returns every row.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_drlocator : Entity<msi_drlocator>
	{
		// Constant Class Variables
		//-------------------------
		static msi_drlocator()
		{
			// This type has its own script keys, held in Entity<msi_drlocator>'s static members
			// apart from the other entities.
			Entity<msi_drlocator>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_drlocator>.CreateSQL = 0x00C00101;
			Entity<msi_drlocator>.RetrieveSQL = 0x00C00201;
			Entity<msi_drlocator>.RetrieveAllSQL = 0x00C00301;
			Entity<msi_drlocator>.RetrieveByValAndSQL = 0x00C00302;
			Entity<msi_drlocator>.RetrieveByValOrSQL = 0x00C00303;
			Entity<msi_drlocator>.UpdateSQL = 0x00C00401;
			Entity<msi_drlocator>.DeleteSQL = 0x00C00501;
		}

		// Class Variables
		//----------------
		private int m_drlocator_id;
		private int m_application_id;
		private string m_signature_;
		private string m_parent;
		private string m_path;
		/// <summary>
		/// depth is the only nullable number here; null stands for a database NULL after
		/// ObjectFactory.
		/// </summary>
		private int? m_depth = null;

		// Constructors
		//-------------
		public msi_drlocator()
		{
		}

		/// <summary>
		/// Averages each row's checksum times 65536 as BIGINT. For example, a single row with
		/// checksum 2 gives "131072", and an empty table gives "null".
		/// </summary>
		public static string Hash( Transaction	aTran )
		{
			object	val;
			string	sql
				= "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_drlocator] WITH (nolock)";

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
		protected static msi_drlocator	ObjectFactory( object[]	aValues )
		{
			// Positions 0 and 1 must not be DBNull, because they are cast directly to int; depth
			// at position 5 becomes null on DBNull.
			msi_drlocator entity	= new msi_drlocator();

			entity.drlocator_id		= (int)aValues[ 0 ];
			entity.application_id		= (int)aValues[ 1 ];
			entity.signature_		= (aValues[ 2 ] == System.DBNull.Value) ? null : (string)aValues[ 2 ];
			entity.parent			= (aValues[ 3 ] == System.DBNull.Value) ? null : (string)aValues[ 3 ];
			entity.path			= (aValues[ 4 ] == System.DBNull.Value) ? null : (string)aValues[ 4 ];
			entity.depth			= (aValues[ 5 ] == System.DBNull.Value) ? (int?)null : (int)aValues[ 5 ];

			return	entity;
		}

		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@drlocator_id", DbType.Int32, 0 );
			BindParam( aTran, "@application_id", DbType.Int32, 0 );
			BindParam( aTran, "@signature_", DbType.String, 512 );
			BindParam( aTran, "@parent", DbType.String, 512 );
			// @path is the one string parameter sized 1024; the others take 512.
			BindParam( aTran, "@path", DbType.String, 1024 );
			BindParam( aTran, "@depth", DbType.Int32, 0 );

		}


		protected override void Marshal( Transaction	aTran )
		{
			// The index order 0 to 5 matches BindParams and ObjectFactory.
			base.Marshal( aTran, 0, drlocator_id );
			base.Marshal( aTran, 1, application_id );
			base.Marshal( aTran, 2, signature_ );
			base.Marshal( aTran, 3, parent );
			base.Marshal( aTran, 4, path );
			base.Marshal( aTran, 5, depth );
		}

		protected override void Unmarshal( Transaction	aTran )
		{
			// Fills the fields directly, so no SetProp calls happen here.
			base.Unmarshal( aTran, ref m_drlocator_id, 0 );
			base.Unmarshal( aTran, ref m_application_id, 1 );
			base.Unmarshal( aTran, ref m_signature_, 2 );
			base.Unmarshal( aTran, ref m_parent, 3 );
			base.Unmarshal( aTran, ref m_path, 4 );
			base.Unmarshal( aTran, ref m_depth, 5 );
		}
		// From Row operations
		//--------------------
		public static msi_drlocator[]	RetrieveAll( Transaction	aTran )
		{
			// Starts from a fresh command on aTran, then runs the RetrieveAll script through
			// ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText	= SqlScripts.Singleton.GetSqlScript( Entity<msi_drlocator>.Namespace, Entity<msi_drlocator>.RetrieveAllSQL );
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
				// The base's key is drlocator_id; the setter routes through drlocator_id, so
				// SetProp fires for it.
				return	this.drlocator_id;
			}
			set
			{
				this.drlocator_id	= value;

			}
		}
		#endregion

		#region Key property
		[SqlField]
		public int	drlocator_id
		{
			
			get			{ return m_drlocator_id; }
			set
			{
				m_drlocator_id = value;
				SetProp( "drlocator_id" );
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
		public string	signature_
		{
			
			get			{ return m_signature_; }
			set
			{
				m_signature_ = value;
				SetProp( "signature_" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	parent
		{
			
			get			{ return m_parent; }
			set
			{
				m_parent = value;
				SetProp( "parent" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	path
		{
			
			get			{ return m_path; }
			set
			{
				m_path = value;
				SetProp( "path" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public int?	depth
		{
			// The setter comes before the getter here, which changes nothing; it stores the value
			// and calls SetProp("depth").
			set
			{
				m_depth = value;
				SetProp( "depth" );
			}
			get			{ return m_depth; }
		}
		#endregion

	}
}
