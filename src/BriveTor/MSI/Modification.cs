/*
 * Describes one change to an MSI database: a query with an optional parameter record finds the
 * target, an optional change record holds new field values, and a TypeEnum says what MsiViewModify
 * does with them. Serialize and Deserialize round-trip these parts through a Modification element
 * whose children are InitQuery, InitRecord, ChangeRecord and Type. Apply runs the query on a View,
 * merges the change record into a fetched or freshly made record and passes it to MsiViewModify.
 * SaveFile is the exception: it writes a stream from the change record to a file beside the MSI.
 */
using System;
using System.Xml;
using System.IO;
using System.ComponentModel;

using MSIHANDLE = System.UInt32;
using UINT = System.UInt32;

// this class represents modifications to .msi databases, to avoid using transforms
namespace BriveTor.MSI 
{
	public class Modification : IDisposable
	{
		private Modification() 
		{
			m_disposed = false;
		}

		public Modification( string init_qry, Record init_record, Modification.TypeEnum type, Record change_record )
		{
			_init_qry = init_qry;
			_init_record = init_record;
			_change_record = change_record;
			_type = type;
			m_disposed = false;
		}
		
		public void Serialize( XmlWriter xml )
		{
			xml.WriteStartElement( "Modification" );
			xml.WriteStartElement( "InitQuery" );
			xml.WriteValue( _init_qry );
			xml.WriteEndElement( );

			// serialize the InitRecord
			if( _init_record != null )
			{
				xml.WriteStartElement( "InitRecord" );
				_init_record.Serialize( xml );
				xml.WriteEndElement( ); 
			}

			// serialize the ChangeRecord
			if( _change_record != null )
			{
				xml.WriteStartElement( "ChangeRecord" );
				_change_record.Serialize( xml );
				xml.WriteEndElement( );
			}

			xml.WriteStartElement( "Type" );
			xml.WriteValue( (int) _type );
			xml.WriteEndElement( );

			xml.WriteEndElement( );
		}

		/// <summary>
		/// Missing InitQuery, InitRecord or ChangeRecord elements leave those parts null. The Type
		/// element is required: without it SelectSingleNode returns null and reading InnerText
		/// throws.
		/// </summary>
		public static Modification Deserialize( System.Xml.XmlNode modification_node )
		{
			Modification mod = new Modification( );

			XmlNode a_node = modification_node.SelectSingleNode( "InitQuery" );

			if( a_node != null )
			{
				mod._init_qry = a_node.InnerText;
			}

			XmlNode b_node = modification_node.SelectSingleNode( "InitRecord" );

			if( b_node != null )
			{
				mod._init_record = Record.Deserialize( b_node );
			}

			XmlNode c_node = modification_node.SelectSingleNode( "ChangeRecord" );

			if( c_node != null )
			{
				mod._change_record = Record.Deserialize( c_node );
			}

			mod._type = (TypeEnum) int.Parse( modification_node.SelectSingleNode( "Type" ).InnerText );

			return mod;
		}

		#region IDisposable Members

		public void Dispose( )
		{
			Dispose( true );
			GC.SuppressFinalize( this );	// to keep any object w/ a finalizer...
		}

		#endregion
		#region IDisposable Members

		/// <summary>
		/// Releases both records only when called from Dispose, and only once. Records replaced
		/// through the property setters are not disposed by this class.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if( !m_disposed )
			{
				if( disposing )
				{
					// dispose of all owned resources
					if( _init_record != null )
					{
						_init_record.Dispose( );
						_init_record = null;
					}

					if( _change_record != null )
					{
						_change_record.Dispose( );
						_change_record = null;
					}

					m_disposed = true;
				}
			}
		}

		#endregion
		
		/// <summary>
		/// Values other than SaveFile are cast straight to tagMSIMODIFY in Apply, so they must keep
		/// the numbers MsiViewModify expects. SaveFile is handled locally and never reaches that
		/// call.
		/// </summary>
		public enum TypeEnum
		{
			SaveFile = -268435457,
			Seek = -1,
			Refresh = 0,
			Insert = 1,
			Update = 2,
			Assign = 3,
			Replace = 4,
			Merge = 5,
			Delete = 6,
			InsertTemporary = 7,
			Validate = 8,
			ValidateNew = 9,
			ValidateField = 10,
			ValidateDelete = 11,
			// as the rule modules' fixes name them
			UpsertIfExisting = Update,
			MarkForDeletion = Delete,
		};

		private static string _serialization_name = "Modification";

		public static string SerializationName { get { return _serialization_name;	} }
	
		private string _init_qry;
		private Record _init_record;
		private Record _change_record;
		private TypeEnum _type;
		private bool m_disposed;
		
		public string InitQry { get { return _init_qry; } set { _init_qry = value; } }

		public Record InitRecord { get { return _init_record; } set { _init_record = value; } }

		public Record ChangeRecord { get { return _change_record; } set { _change_record = value; } }

		public Modification.TypeEnum Type { get { return _type; } set { _type = value; } }

		private void ApplySaveFileMod( Database db, string target_msi_path )
		{
			if( _change_record.FieldCount < 2 )
				throw new ApplicationException( "A SaveFile modification was applied that contained less than 2 fields in the change_record" );

			string msi_path;
			if( target_msi_path == null )
				msi_path = db.backing_file;
			else
				msi_path = target_msi_path;
				
			string parent_dir = Path.GetDirectoryName( msi_path );
			// Field 0 supplies the file name, and stream field 1 supplies the bytes written to it.
			string file_name = _change_record.GetString( 0 );

			string full_path = parent_dir + "\\" + file_name;

			// The base folder gets a trailing separator so a sibling such as C:\pkg2 cannot pass
			// the prefix test for C:\pkg\. With the MSI at C:\pkg\a.msi, a name of ..\x.bin
			// resolves to C:\x.bin and is rejected.
			string base_dir = Path.GetFullPath( parent_dir + "\\" );
			string resolved_path = Path.GetFullPath( full_path );

			// The length test also rejects a name that resolves to the folder itself.
			if( resolved_path.Length <= base_dir.Length ||
				!resolved_path.StartsWith( base_dir, StringComparison.OrdinalIgnoreCase ) )
				throw new ApplicationException( "A SaveFile modification named a file outside the folder of the msi" );

			File.WriteAllBytes( resolved_path, _change_record.ReadStream( 1u ) );
		}

		public void Apply( Database db, string target_msi_path ) 
		{
			if( _type == TypeEnum.SaveFile )
				ApplySaveFileMod( db, target_msi_path );
			else
			{
				View view = null;

				bool temporary = false;

				// Insert and InsertTemporary build a blank record sized to the change record
				// instead of fetching one, since the row does not exist yet.
				if( _type == TypeEnum.Insert || _type == TypeEnum.InsertTemporary )
					temporary = true;

				try
				{
					view = new View( db, _init_qry );
					view.Execute( _init_record );

					Record record_to_modify = null;

					if( !temporary )
					{
						// get the record that we want to modify
						record_to_modify = view.Fetch( );

						// theres not much we can do if the init_record is not found
						if( record_to_modify == null )
							throw new ApplicationException( "The specified record could not be found" );
					}
					else
					{
						// if we're creating a new record, we need
						//   to first create a blank of enough fields

						if (_change_record != null) 
						{
							record_to_modify = new Record(_change_record.FieldCount);
						}
					}


					// for Insert or Update, the change_record may hold less data
					// than the record_to_modify so we need to copy change_record into it
					#region modify the record in order to pass it to MsiViewModify

					if( _change_record != null )
					{
						_change_record.CopyFields( record_to_modify );
					}

					MSIHANDLE new_record;

					// there are cases where we DONT have a change record

					if( _change_record == null )
						new_record = 0;
					else
						new_record = record_to_modify;

					#endregion

					UINT result = Module1.MsiViewModify( view.Handle, (tagMSIMODIFY) _type, new_record );

					// Any nonzero result becomes a Win32Exception carrying that error code, and
					// the finally block still disposes the view.
					if( result != 0 )
					{
						throw new Win32Exception( (int) result, "Failed to apply a modification to an msi view" );
					}
				}
				finally
				{
					// the handle is no longer held
					if( view != null )
						view.Dispose( );
				}
			}
		}
	}
}
