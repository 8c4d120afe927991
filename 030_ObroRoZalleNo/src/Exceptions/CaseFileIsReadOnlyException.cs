/*
 * Case file exception with a distinct HResult, so callers can tell a read-only failure from other
 * CaseFileException errors by either type or code.
 */
using System;
using System.Runtime.Serialization;

namespace ObroRo.ZalleNo.Exceptions
{
    [Serializable]
    public class CaseFileIsReadOnlyException : CaseFileException
    {
        private const int ExceptionHResult = unchecked((int)0xA0000011);

        public CaseFileIsReadOnlyException()
        {
            // The base constructor has already set the parent's code; this assignment replaces it
            // with this class's own code.
            HResult = ExceptionHResult;
        }

        public CaseFileIsReadOnlyException(string message)
            : base(message)
        {
            HResult = ExceptionHResult;
        }

        public CaseFileIsReadOnlyException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = ExceptionHResult;
        }

        protected CaseFileIsReadOnlyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            HResult = ExceptionHResult;
        }
    }
}
