using System;
using System.Runtime.Serialization;

namespace ObroRo.SDK.Exceptions
{
    /// <summary>
    /// SYSALIO is read only.
    /// </summary>
    [Serializable]
    public class SysalioIsReadOnlyException : SdkException
    {
        /// <summary>
        /// Every constructor sets this HRESULT, so COM callers get this code. unchecked is needed
        /// because the literal has its high bit set and becomes a negative int.
        /// </summary>
        private const int ExceptionHResult = unchecked((int)0xA0000008);

        /// <summary>
        /// Creates instance of a <see cref="SysalioIsReadOnlyException"/>.
        /// </summary>
        public SysalioIsReadOnlyException()
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Creates instance of a <see cref="SysalioIsReadOnlyException"/> with reason.
        /// </summary>
        /// <param name="errorMessage">The reason.</param>
        public SysalioIsReadOnlyException(string errorMessage)
            : base(errorMessage)
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Creates instance of a <see cref="SysalioIsReadOnlyException"/> with reason and inner exception.
        /// </summary>
        /// <param name="errorMessage">The reason.</param>
        /// <param name="innerException">Inner exception.</param>
        public SysalioIsReadOnlyException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Creates instance of a <see cref="SysalioIsReadOnlyException"/>.
        /// </summary>
        /// <param name="info">Serialized object data about the exception being thrown.</param>
        /// <param name="context">Contextual information about the source or destination.</param>
        public SysalioIsReadOnlyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Set again after base deserialization, so a deserialized instance reports the same
            // HRESULT.
            HResult = ExceptionHResult;
        }
    }
}
