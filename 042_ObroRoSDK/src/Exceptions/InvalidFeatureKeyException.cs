using System;
using System.Runtime.Serialization;

namespace ObroRo.SDK.Exceptions
{
    /// <summary>
    ///     The exception is thrown when SDK detects that there is no valid feature
    ///     key installed to operate with case files 
    /// </summary>
    [Serializable]
    public class InvalidFeatureKeyException : SdkException
    {
        /// <summary>
        /// Set in every constructor, including the deserialization one, so the HRESULT seen through
        /// COM is the same however the exception was created.
        /// </summary>
        const int ExceptionHResult = -1610612730;

        #region Ctor

        public InvalidFeatureKeyException() 
        {
            HResult = ExceptionHResult;
        }

        public InvalidFeatureKeyException(string errorMessage) : base(errorMessage)
        {
            HResult = ExceptionHResult;
        }

        public InvalidFeatureKeyException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
            HResult = ExceptionHResult;
        }

        public InvalidFeatureKeyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            HResult = ExceptionHResult;
        }

        #endregion
    }
}
