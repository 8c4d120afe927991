using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// The exception that is thrown when an error occurs during parsing HTTP message.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Code: {Error}; Message: \"{Message}\"")]
    public class HttpMessageParserException : Exception
    {
        /// <summary>
        /// Key under which Error is serialized. GetObjectData and the deserialization constructor
        /// must use the same key.
        /// </summary>
        private const string ErrorKey = "Error";

        /// <summary>
        /// The underlying error code.
        /// </summary>
        /// <remarks>
        /// This is a ushort to allow using codes from %0 to %5FF without collisions with HttpMessageParserError
        /// </remarks>
        public ushort Error { get; private set; }

        /// <summary>
        /// Initializes a new instance of the HttpMessageParserException class.
        /// </summary>
        public HttpMessageParserException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the HttpMessageParserException class with a specified
        /// error message.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public HttpMessageParserException(string message)
        : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HttpMessageParserException
        /// class with a specified HttpMessageParserError.
        /// </summary>
        /// <param name="error">An HttpMessageParserError that represents the error. </param>
        public HttpMessageParserException(ushort error)
        {
            // Constructors without an error argument leave Error at 0.
            this.Error = error;
        }

        /// <summary>
        /// Initializes a new instance of the HttpMessageParserException class
        /// with a specified error message and HttpMessageParserError.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="error">An HttpMessageParserError that represents the error.</param>
        public HttpMessageParserException(string message, ushort error)
        : base(message)
        {
           this.Error = error;
        }

        /// <summary>
        /// Initializes a new instance of the HttpMessageParserException class
        /// with a specified error message and a reference to the inner exception
        /// that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current HttpMessageParserException exception.</param>
        public HttpMessageParserException(string message, Exception inner)
        : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HttpMessageParserException class
        /// with a specified error message, HttpMessageParserError, and a reference to the inner exception
        /// that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="error">An HttpMessageParserError that represents the error.</param>
        /// <param name="inner">The exception that is the cause of the current HttpMessageParserException exception.</param>
        public HttpMessageParserException(string message, ushort error, Exception inner)
        : base(message, inner)
        {
            this.Error = error;
        }

        /// <summary>
        /// Deserialization constructor. It reads Error with GetUInt16 to match the ushort value
        /// that GetObjectData writes.
        /// </summary>
        protected HttpMessageParserException(
        SerializationInfo info,
        StreamingContext context)
        : base(info, context)
        {
            if (info != null)
            {
                Error = info.GetUInt16(HttpMessageParserException.ErrorKey);
            }
        }

        /// <summary>
        /// Adds Error next to the base Exception fields, so the code survives a
        /// serialize/deserialize round trip. The key must not clash with names the base class
        /// writes.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ErrorKey, Error);
            base.GetObjectData(info, context);
        }
    }
}
