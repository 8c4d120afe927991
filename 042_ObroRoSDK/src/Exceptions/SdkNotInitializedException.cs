using System;
using System.Runtime.Serialization;

namespace ObroRo.SDK.Exceptions
{
    /// <summary>
    /// The exception that is thrown when an attempt to execute method is made without SDK being initialized.
    /// </summary>
    [Serializable]
    public class SdkNotInitializedException : SdkException
    {
        /// <summary>
        /// Every constructor assigns this same HResult, so COM callers receive one fixed error code
        /// whichever constructor created the exception.
        /// </summary>
        private const int ExceptionHResult = -1610612729;

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkNotInitializedException"/> class.
        /// </summary>
        public SdkNotInitializedException()
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkNotInitializedException"/> class with a specified error message.
        /// </summary>
        /// <param name="errorMessage">A message that describes the error. </param>
        public SdkNotInitializedException(string errorMessage)
            : base(errorMessage)
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkNotInitializedException"/> class with a specified error message and a reference to the 
        /// inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="errorMessage">A message that describes the error. </param>
        /// <param name="innerException"> A exception that is the cause of the current exception, or a null reference 
        /// if no inner exception is specified. </param>
        public SdkNotInitializedException(string errorMessage, Exception innerException) : base(errorMessage, innerException)
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SdkNotInitializedException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        public SdkNotInitializedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // It is assigned after the base deserializes, so it replaces any HResult restored from
            // the serialized data.
            HResult = ExceptionHResult;
        }
    }
}
