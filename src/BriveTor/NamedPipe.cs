/*
 * SafePipeHandle is a SafeHandle for pipe handles that treats 0 and -1 as invalid, and closes a
 * valid handle through Module1.CloseHandle when released. NamedPipe holds one and disposes it
 * along with itself.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace BriveTor {
	unsafe class SafePipeHandle : SafeHandleZeroOrMinusOneIsInvalid {
		public SafePipeHandle( IntPtr handle, bool owns ) : base( owns ) {
			bool success = false;
			try {
				// If SetHandle fails, the finally block disposes the half-built handle instead of
				// leaving it to the finalizer.
				SetHandle( handle );
				success = true;
			} finally {
				if (!success) { base.Dispose( true ); }
			}
		}

		public SafePipeHandle( void* handle, bool owns ) : base( owns ) {
			bool success = false;
			try {
				IntPtr _handle = new IntPtr( handle );
				SetHandle( _handle );
				success = true;
			} finally {
				if (!success) { base.Dispose( true ); }
			}
		}

		public SafePipeHandle( ) : base( true ) { }

		protected override bool ReleaseHandle() {
			Module1.CloseHandle(this);
			return true;
		}

		/// <summary>
		/// Exposes the raw value for native calls without taking a reference on the SafeHandle.
		/// </summary>
		public static implicit operator void*( SafePipeHandle sph ) {
			return sph.handle.ToPointer();
		}
	}

	public class NamedPipe : IDisposable {
		private SafePipeHandle _pipe;
		private string _pipe_path;

		#region IDisposable Members

		protected virtual void Dispose( bool disposing ) {
			if( disposing ) {
				if( _pipe != null ) {
					_pipe.Dispose( );
				}
			}
		}

		public void Dispose( ) {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}
