using System;
using System.Runtime.Serialization;

namespace ObroRo.ImportingService.Common.Exceptions
{
    /// <summary>
    /// Configuration Exception class for ImportingService
    /// </summary>
    public class ConfigurationException : ImportingServiceException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationException"/> class.
        /// </summary>
        public ConfigurationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ConfigurationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationException"/> class in a serialized context
        /// </summary>
        /// <param name="info">The serialized object with exception data.</param>
        /// <param name="context">The structure which describes source and destination of the serialized stream.</param>
        protected ConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
