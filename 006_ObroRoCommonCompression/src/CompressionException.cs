using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.Common.Compression
{
	/// <summary>
	/// CompressionException encapsulates unpacking and compressing operation exceptions.
	/// </summary>
	public class CompressionException : ResuscitationSuiteException
	{
		/// <summary>
		/// The high bit is set, so the literal needs unchecked to fit in Int32 and is negative as
		/// an int. Every constructor assigns it, so callers always see this one code.
		/// </summary>
		private const int ExceptionHResult = unchecked ((int)0xA000A001);

		/// <summary>
		/// Constructs a new instance of the Compression.CompressionException class.
		/// </summary>
		public CompressionException()
		{
			// Set in each constructor rather than once in a base call, so no construction path
			// leaves the base class's HResult in place.
			HResult = ExceptionHResult;
		}

		/// <summary>
		/// Constructs a new instance of the Compression.CompressionException class using a message
		/// to describe the exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public CompressionException( String message )
			: base( message )
		{
			HResult = ExceptionHResult;
		}

		/// <summary>
		/// Constructs a new instance of the Compression.CompressionException class using a message
		/// to describe the exception and an exception descriptor.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="innerException">
		/// The exception that is the cause of the current exception.  If the <param name="innerException"/>
		/// parameter is not a null reference, the current exception is raised in a catch block that handles
		/// the inner exception.
		/// </param>
		public CompressionException( String message, Exception innerException )
			: base( message, innerException )
		{
			HResult = ExceptionHResult;
		}

		/// <summary>
		/// Constructs a new instance of the Compression.CompressionException based on serialized data.
		/// </summary>
		/// <param name="info">
		///   The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized
		///   object data about the exception being thrown.
		/// </param>
		/// <param name="context">
		///   The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual
		///   information about the source or destination.
		/// </param>
		/// <exception cref="T:System.ArgumentNullException">
		///   The <paramref name="info"/> parameter is null.
		/// </exception>
		/// <exception cref="T:System.Runtime.Serialization.SerializationException">
		///   The class name is null or <see cref="P:System.Exception.HResult"/> is zero (0).
		/// </exception>
		[SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
		protected CompressionException( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			// The base constructor restores HResult from the serialized data, and this line then
			// overwrites it. A deserialized instance therefore always carries the constant,
			// whatever value was stored.
			HResult = ExceptionHResult;
		}
	}
}
