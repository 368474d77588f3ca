using System;
using System.Runtime.Serialization;

namespace Obrotro.SDK.BriveTor {
	/// <summary>
	/// An exception that represents a failure when using BriveTor. 
	/// </summary>
	[Serializable]
	public class ServerTaskException : Exception {
		/// <summary>
		/// Creates a new instance of the <see cref="ServerTaskException"/> class.
		/// </summary>
		public ServerTaskException()
			: base() { }

		/// <summary>
		/// Creates a new instance of the <see cref="ServerTaskException"/> class.
		/// </summary>
		/// <param name="message">A string that describes the error.</param>
		public ServerTaskException(string message)
			: base(message) { }

		/// <summary>
		/// Creates a new instance of the <see cref="ServerTaskException"/> class.
		/// </summary>
		/// <param name="message">A string that describes the error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception.</param>
		public ServerTaskException(string message, Exception innerException)
			: base(message, innerException) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerTaskException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected ServerTaskException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
	}
}
