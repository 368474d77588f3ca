/*
 * Maps one row of the msi_dialog table to an object and back through the generic Entity base. The
 * static constructor registers the namespace and the script keys the base uses to find its SQL.
 * RetrieveAll shows how a key is used: it passes Namespace and RetrieveAllSQL to
 * SqlScripts.Singleton.GetSqlScript. Rows come in through ObjectFactory or Unmarshal and go out
 * through BindParams and Marshal. All four use the same column order, from dialog_id to
 * control_cancel. Hash gives a fingerprint of the whole table's content.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_dialog : Entity<msi_dialog>
	{
		// Constant Class Variables
		//-------------------------
		static msi_dialog()
		{
			// These values are static members of Entity<msi_dialog>. Each closed generic type
			// keeps its own copy, so they don't clash with the keys of msi_directory or
			// msi_drlocator.
			Entity<msi_dialog>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_dialog>.CreateSQL = 0x00BE0101;
			Entity<msi_dialog>.RetrieveSQL = 0x00BE0201;
			Entity<msi_dialog>.RetrieveAllSQL = 0x00BE0301;
			Entity<msi_dialog>.RetrieveByValAndSQL = 0x00BE0302;
			Entity<msi_dialog>.RetrieveByValOrSQL = 0x00BE0303;
			Entity<msi_dialog>.UpdateSQL = 0x00BE0401;
			Entity<msi_dialog>.DeleteSQL = 0x00BE0501;
		}

		// Class Variables
		//----------------
		private int m_dialog_id;
		private int m_application_id;
		private string m_dialog;
		/// <summary>
		/// The int? fields hold a database NULL as null; ObjectFactory turns DBNull into null for
		/// them.
		/// </summary>
		private int? m_hcentering = null;
		private int? m_vcentering = null;
		private int? m_width = null;
		private int? m_height = null;
		private int? m_attributes = null;
		private string m_title;
		private string m_control_first;
		private string m_control_default;
		private string m_control_cancel;

		// Constructors
		//-------------
		public msi_dialog()
		{
		}

		/// <summary>
		/// Returns a text fingerprint of all rows. Each row's BINARY_CHECKSUM is widened to BIGINT
		/// so the sum behind AVG can't overflow int, then multiplied by 0x10000 (65536). For
		/// example, checksums 1 and 3 give (65536 + 196608) / 2 = 131072, which is returned as
		/// "131072".
		/// </summary>
		public static string Hash( Transaction	aTran )
		{
			object	val;
			// WITH (nolock) reads without shared locks, so the result can include uncommitted rows
			// from other sessions.
			string	sql
				= "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_dialog] WITH (nolock)";

			aTran.CreateCommand();

			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			val		= aTran.Cmd.ExecuteScalar();

			// AVG over an empty table yields NULL, which arrives as DBNull; the literal "null" is
			// returned so callers still get a string.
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
		protected static msi_dialog	ObjectFactory( object[]	aValues )
		{
			// Builds an entity from one row given as an array in column order 0 to 11. Columns 0
			// and 1 are cast straight to int, so a DBNull there throws InvalidCastException; the
			// other columns map DBNull to null. Values go through the setters, so SetProp runs for
			// every property.
			msi_dialog entity	= new msi_dialog();

			entity.dialog_id		= (int)aValues[ 0 ];
			entity.application_id		= (int)aValues[ 1 ];
			entity.dialog			= (aValues[ 2 ] == System.DBNull.Value) ? null : (string)aValues[ 2 ];
			entity.hcentering			= (aValues[ 3 ] == System.DBNull.Value) ? (int?)null : (int)aValues[ 3 ];
			entity.vcentering		= (aValues[ 4 ] == System.DBNull.Value) ? (int?)null : (int)aValues[ 4 ];
			entity.width			= (aValues[ 5 ] == System.DBNull.Value) ? (int?)null : (int)aValues[ 5 ];
			entity.height			= (aValues[ 6 ] == System.DBNull.Value) ? (int?)null : (int)aValues[ 6 ];
			entity.attributes		= (aValues[ 7 ] == System.DBNull.Value) ? (int?)null : (int)aValues[ 7 ];
			entity.title			= (aValues[ 8 ] == System.DBNull.Value) ? null : (string)aValues[ 8 ];
			entity.control_first		= (aValues[ 9 ] == System.DBNull.Value) ? null : (string)aValues[ 9 ];
			entity.control_default		= (aValues[ 10 ] == System.DBNull.Value) ? null : (string)aValues[ 10 ];
			entity.control_cancel		= (aValues[ 11 ] == System.DBNull.Value) ? null : (string)aValues[ 11 ];

			return	entity;
		}

		/// <summary>
		/// Declares the twelve named parameters in column order. Strings get size 512, except
		/// title, which gets 1024; the Int32 parameters pass 0.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			BindParam( aTran, "@dialog_id", DbType.Int32, 0 );
			BindParam( aTran, "@application_id", DbType.Int32, 0 );
			BindParam( aTran, "@dialog", DbType.String, 512 );
			BindParam( aTran, "@hcentering", DbType.Int32, 0 );
			BindParam( aTran, "@vcentering", DbType.Int32, 0 );
			BindParam( aTran, "@width", DbType.Int32, 0 );
			BindParam( aTran, "@height", DbType.Int32, 0 );
			BindParam( aTran, "@attributes", DbType.Int32, 0 );
			BindParam( aTran, "@title", DbType.String, 1024 );
			BindParam( aTran, "@control_first", DbType.String, 512 );
			BindParam( aTran, "@control_default", DbType.String, 512 );
			BindParam( aTran, "@control_cancel", DbType.String, 512 );

		}


		/// <summary>
		/// Uses the same positions 0 to 11 as BindParams and ObjectFactory; a new column must take
		/// the same index in all of them and in Unmarshal.
		/// </summary>
		protected override void Marshal( Transaction	aTran )
		{
			base.Marshal( aTran, 0, dialog_id );
			base.Marshal( aTran, 1, application_id );
			base.Marshal( aTran, 2, dialog );
			base.Marshal( aTran, 3, hcentering );
			base.Marshal( aTran, 4, vcentering );
			base.Marshal( aTran, 5, width );
			base.Marshal( aTran, 6, height );
			base.Marshal( aTran, 7, attributes );
			base.Marshal( aTran, 8, title );
			base.Marshal( aTran, 9, control_first );
			base.Marshal( aTran, 10, control_default );
			base.Marshal( aTran, 11, control_cancel );
		}

		/// <summary>
		/// Writes the backing fields by ref, so unlike ObjectFactory it never calls SetProp.
		/// </summary>
		protected override void Unmarshal( Transaction	aTran )
		{
			base.Unmarshal( aTran, ref m_dialog_id, 0 );
			base.Unmarshal( aTran, ref m_application_id, 1 );
			base.Unmarshal( aTran, ref m_dialog, 2 );
			base.Unmarshal( aTran, ref m_hcentering, 3 );
			base.Unmarshal( aTran, ref m_vcentering, 4 );
			base.Unmarshal( aTran, ref m_width, 5 );
			base.Unmarshal( aTran, ref m_height, 6 );
			base.Unmarshal( aTran, ref m_attributes, 7 );
			base.Unmarshal( aTran, ref m_title, 8 );
			base.Unmarshal( aTran, ref m_control_first, 9 );
			base.Unmarshal( aTran, ref m_control_default, 10 );
			base.Unmarshal( aTran, ref m_control_cancel, 11 );
		}
		// From Row operations
		//--------------------
		public static msi_dialog[]	RetrieveAll( Transaction	aTran )
		{
			// Replaces any command already on aTran with a fresh one from the provider factory
			// before loading the RetrieveAll script.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText	= SqlScripts.Singleton.GetSqlScript( Entity<msi_dialog>.Namespace, Entity<msi_dialog>.RetrieveAllSQL );
			aTran.Cmd.CommandType	= CommandType.Text;

			return	ExecuteAndConstructArray( aTran );
		}

		// Properties
		//-----------

		#region Key property
		public override int key_id
		{
			
			
			// The base's key is dialog_id; setting key_id goes through the dialog_id setter, so
			// SetProp("dialog_id") still fires.
			get			
			{
				return	this.dialog_id;
			}
			set
			{
				this.dialog_id	= value;

			}
		}
		#endregion

		#region Key property
		[SqlField]
		public int	dialog_id
		{
			
			get			{ return m_dialog_id; }
			set
			{
				m_dialog_id = value;
				// Each setter stores the value and then calls SetProp with the property's own
				// name.
				SetProp( "dialog_id" );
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
		public string	dialog
		{
			
			get			{ return m_dialog; }
			set
			{
				m_dialog = value;
				SetProp( "dialog" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public int?	hcentering
		{
			set
			{
				m_hcentering = value;
				SetProp( "hcentering" );
			}
			get			{ return m_hcentering; }
		}
		#endregion

		#region Plain property
		[SqlField]
		public int?	vcentering
		{
			set
			{
				m_vcentering = value;
				SetProp( "vcentering" );
			}
			get			{ return m_vcentering; }
		}
		#endregion

		#region Plain property
		[SqlField]
		public int?	width
		{
			set
			{
				m_width = value;
				SetProp( "width" );
			}
			get			{ return m_width; }
		}
		#endregion

		#region Plain property
		[SqlField]
		public int?	height
		{
			set
			{
				m_height = value;
				SetProp( "height" );
			}
			get			{ return m_height; }
		}
		#endregion

		#region Plain property
		[SqlField]
		public int?	attributes
		{
			set
			{
				m_attributes = value;
				SetProp( "attributes" );
			}
			get			{ return m_attributes; }
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	title
		{
			
			get			{ return m_title; }
			set
			{
				m_title = value;
				SetProp( "title" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	control_first
		{
			
			get			{ return m_control_first; }
			set
			{
				m_control_first = value;
				SetProp( "control_first" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	control_default
		{
			
			get			{ return m_control_default; }
			set
			{
				m_control_default = value;
				SetProp( "control_default" );
			}
		}
		#endregion

		#region Plain property
		[SqlField]
		public string	control_cancel
		{
			
			get			{ return m_control_cancel; }
			set
			{
				m_control_cancel = value;
				SetProp( "control_cancel" );
			}
		}
		#endregion

	}
}
