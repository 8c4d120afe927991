/*
 * Base exception for case file errors, derived from DataModelException and carrying its own
 * HResult code.
 */
using System;
using System.Runtime.Serialization;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.ZalleNo.Exceptions
{
    [Serializable]
    public class CaseFileException : DataModelException
    {
        /// <summary>
        /// Every constructor sets this code, including the deserialization one, so it is the same
        /// however the instance is created.
        /// </summary>
        private const int ExceptionHResult = unchecked((int)0xA0000010);

        public CaseFileException()
        {
            HResult = ExceptionHResult;
        }

        public CaseFileException(string message)
            : base(message)
        {
            HResult = ExceptionHResult;
        }

        public CaseFileException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = ExceptionHResult;
        }

        protected CaseFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            HResult = ExceptionHResult;
        }
    }
}
