/*
 * NativeHandle owns a raw OS handle and closes it with Module1.CloseHandle on close, dispose or
 * finalization. A null handle is skipped, and -1, the invalid-handle value, is cleared without
 * being closed, so close can safely run more than once.
 */
using System;
using MSIHANDLE = System.UInt32;

namespace BriveTor.MSI{
#region Handle Wrapper Pattern
// the following objects are somewhat borrowed from .net's win32 handle wrapper pattern

	unsafe internal class NativeHandle : IDisposable
	{
		private void* _handle;

		public NativeHandle( void* handle )
		{
			_handle = handle;
		}

		~NativeHandle( )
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

		public static implicit operator void*( NativeHandle safeHandle )
		{
			return safeHandle._handle;
		}

		public void* handle( )
		{
			return _handle;
		}

		public void close( )
		{
			void* current = _handle;
			if( current != null )
			{
				if( current != ( (void*) (-1) ) )
				{
					Module1.CloseHandle( current );
				}
				_handle = null;
			}
		}
	}

	#endregion


}
