using System;
using System.Runtime.Serialization;

namespace ObroRo.SDK.Exceptions
{
    /// <summary>
    /// Serves as a parent class for exceptions that are thrown by the SDK.
    /// </summary>
    [Serializable]
    public class SdkException : Exception
    {
        /// <summary>
        /// Contains the default value to use to represent our HRESULT.
        /// </summary>
        /// <remarks>
        ///     This value is 0xA0000001. It is in the range that COM/OLE considers
        ///     "user-defined" exceptions. 
        /// </remarks>
        private const int ExceptionHResult = unchecked((int)0xA0000001);

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkException"/> class.
        /// </summary>
        /// <remarks>
        /// We've left the message as null because the message property returns what our base class calls a
        /// class resource. This means the base class will return a generic exception if we don't specify
        /// one of our own.
        /// </remarks>
        protected SdkException()
        {
            // Each constructor sets HResult, replacing the default that Exception assigns. As an
            // int, 0xA0000001 is -1610612735.
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkException"/> class.
        /// </summary>
        /// <param name="errorMessage">The user viewable error message.</param>
        protected SdkException(string errorMessage)
            : base(errorMessage)
        {
            // Set after the base constructor, which would otherwise leave the HResult that
            // Exception assigns.
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkException"/> class.
        /// </summary>
        /// <param name="errorMessage">The user viewable error message.</param>
        /// <param name="innerException">The inner exception type being wrapped.</param>
        protected SdkException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
            // The inner exception's HResult is not carried over; this type's value always replaces
            // it.
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkException"/> class.
        /// </summary>
        /// <param name="info">Stores the serialized object data.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream.</param>
        protected SdkException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Also set after deserialization, so the value always ends as 0xA0000001 whatever the
            // stream held.
            HResult = ExceptionHResult;
        }
    }
}
