/*
 * Exception raised when SDK configuration cannot be read or set. For example, the template setters
 * throw it with the validation error text. Every constructor sets HResult to the same constant, so
 * the code is the same however the exception is built.
 */
using System;
using System.Runtime.Serialization;

namespace ObroRo.SDK.Exceptions
{
    /// <summary>
    ///     The exception is thrown by SDK if it is unable to read or set SDK configuration
    /// </summary>
    [Serializable]
    public class SdkConfigurationException : SdkException
    {
        private const int ExceptionHResult = -1610612734;

        #region Ctor

        public SdkConfigurationException() 
        {
            HResult = ExceptionHResult;
        }

        public SdkConfigurationException(string errorMessage) : base(errorMessage)
        {
            HResult = ExceptionHResult;
        }

        public SdkConfigurationException(string errorMessage, Exception innerException) : base(errorMessage, innerException)
        {
            HResult = ExceptionHResult;
        }

        public SdkConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Overwrites whatever HResult the base constructor restored from the serialized data.
            HResult = ExceptionHResult;
        }

        #endregion
    }
}
