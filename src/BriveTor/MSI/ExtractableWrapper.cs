/*
 * Holds a loaded module handle in LibraryHandle, which frees it with Module1.FreeLibrary when
 * closed, reset, disposed or finalized. EXEUnwrapper owns one such handle and releases it when
 * disposed. string_from_resource reads a StringResource record as a 32-bit data address followed
 * by a 32-bit byte length, and builds a managed string from it.
 */
using System;
using MSIHANDLE = System.UInt32;
using System.Collections.Generic;

using OPENAPPTYPE = System.Int32;
using UINT = System.UInt32;
using LANGID = System.UInt16;

// this class extracts binary streams from .exe files 
// e.g, MSI streams that have to be temporarily extracted before being
// opened via our database classes
// 
// BEWARE: this file contains a marshalling mess. Amend at your own risk ...
//
namespace BriveTor.MSI 
{
	unsafe internal class LibraryHandle : IDisposable
	{
		private HINSTANCE__* _handle;

		public LibraryHandle()
		{
			this._handle = null;
		}

		~LibraryHandle( )
		{
			Dispose( false );
		}

		#region IDisposable Members

		public void Dispose( )
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose( bool disposing )
		{
			this.close( );
		}

		#endregion

		public static implicit operator HINSTANCE__*( LibraryHandle safeHandle )
		{
			return safeHandle._handle;
		}

		public HINSTANCE__* handle( )
		{
			return _handle;
		}

		public void close( )
		{
			if( _handle != null )
			{
				Module1.FreeLibrary( _handle );
				_handle = null;
			}
		}

		/// <summary>
		/// Frees any handle held so far before taking the new one, so reset never leaks the
		/// previous module.
		/// </summary>
		public void reset( HINSTANCE__* handle )
		{
			close( );
			_handle = handle;
		}
	}

	public class EXEUnwrapper : IDisposable
	{
		// handle to the exe dll
		private string _filename;
		private readonly LibraryHandle _dll = new LibraryHandle( );

		unsafe private static string string_from_resource( StringResource* res )
		{
			string text = null;
			
			uint data = *(uint*) res;
			if( data == 0 )
				return null;
			// The byte length sits four bytes after the address. A null address gives null, and a
			// zero length gives an empty string.
			uint num = *(uint*) ( ( (sbyte*) res ) + 4 );

			if( num == 0 )
			{
				text = string.Empty;
			}
			else
			{
				if( Module1.IsTextUnicode( data, (int) num, 0 ) != 0 )
				{
					// Unicode text has two bytes per char, so a length of 10 bytes gives 5 chars.
					text = new string( (char*) data, 0, (int) ( num >> 1 ) );
				}
				else
				{
					text = new string( (sbyte*) data, 0, (int) num );
				}
				// Cuts the text at its first NUL, dropping whatever follows it.
				if( text.IndexOf( '\0' ) != -1 )
				{
					text = text.Remove( text.IndexOf( '\0' ) );
				}
			}
			return text;
		}

		public void Unwrap ()
		{
		}

		#region IDisposable Members
		protected virtual void Dispose (bool disposing) 
		{
			if (disposing) 
			{
				_dll.Dispose ();
			}
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		#endregion
	}

}
