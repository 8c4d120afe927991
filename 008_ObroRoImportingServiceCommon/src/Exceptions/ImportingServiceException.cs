using ObroRo.CSS.ToolBox.Exceptions;
using System;
using System.Runtime.Serialization;

namespace ObroRo.ImportingService.Common.Exceptions
{
    /// <summary>
    /// Exception for the ImportingService
    /// </summary>
    public class ImportingServiceException : ResuscitationSuiteException
    {
        /// <summary>
        /// Every constructor sets this fixed HResult, so code can recognise the exception by
        /// HResult alone, and ConfigurationException inherits it. unchecked is required because the
        /// literal is above int.MaxValue.
        /// </summary>
        private const int FileImportExceptionHResult = unchecked((int)0x81111111);

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportingServiceException"/> class.
        /// </summary>
        public ImportingServiceException()
        {
            HResult = FileImportExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportingServiceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ImportingServiceException(string message)
            : base(message)
        {
            HResult = FileImportExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportingServiceException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ImportingServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = FileImportExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportingServiceException"/> class in a serialized context
        /// </summary>
        /// <param name="info">The serialized object with exception data.</param>
        /// <param name="context">The structure which describes source and destination of the serialized stream.</param>
        protected ImportingServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The HResult restored by the base serialization constructor is overwritten with the
            // same fixed value.
            HResult = FileImportExceptionHResult;
        }
    }
}
