using System;
using System.Runtime.Serialization;

namespace ObroRo.SDK.Exceptions
{
    /// <summary>
    /// Used when a specified Windows Service has not been installed on the system.
    /// </summary>
    [Serializable]
    public class ServiceIsNotInstalledException : SdkException
    {
        /// <summary>
        ///  Contains the default value to use to represent our HRESULT.
        /// </summary>
        /// <remarks>
        /// This value is 0xA0000009. It is in the range that COM/OLE
        /// considers "user-defined" exceptions. 
        /// </remarks>
        private const int ExceptionHResult = unchecked((int)0xA0000009);

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceIsNotInstalledException"/> class.
        /// </summary>
        /// <remarks>
        /// We've left the message as null because the message 
        /// property returns what our base class calls a
        /// class resource. This means the base class will return
        /// a generic exception if we don't specify one of our own.
        /// </remarks>
        public ServiceIsNotInstalledException()
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceIsNotInstalledException"/> class.
        /// </summary>
        /// <param name="errorMessage">The user viewable error message.</param>
        public ServiceIsNotInstalledException(string errorMessage)
            : base(errorMessage)
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceIsNotInstalledException"/> class.
        /// </summary>
        /// <param name="errorMessage">The user viewable error message.</param>
        /// <param name="innerException">The inner exception type being wrapped.</param>
        public ServiceIsNotInstalledException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceIsNotInstalledException"/> class.
        /// </summary>
        /// <param name="info">Stores the serialized object data.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream.</param>
        public ServiceIsNotInstalledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            HResult = ExceptionHResult;
        }
    }
}
