/*
 * Exception raised by the report printing methods when a report's type doesn't allow the requested
 * print; every constructor sets one fixed HResult so callers can identify it by code.
 */
using System;
using System.Runtime.Serialization;
namespace ObroRo.SDK.Exceptions
{
    [Serializable]
    public class ReportTypeException : SdkException
    {
        private const int ExceptionHResult = unchecked((int)0xA0000010);

        public ReportTypeException()
        {
            HResult = ExceptionHResult;
        }

        public ReportTypeException(string errorMessage)
            : base(errorMessage)
        {
            HResult = ExceptionHResult;
        }

        public ReportTypeException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Set after the base call, so a deserialized instance keeps this HResult over any stored
        /// value.
        /// </summary>
        public ReportTypeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            HResult = ExceptionHResult;
        }
    }
}
