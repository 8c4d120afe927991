namespace ObroRo.ZalleNo.Exceptions {
    #region Using

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Exception thrown when XML case file is damaged or contains invalid values
    /// </summary>
    [Serializable]
    internal class CaseXmlException : CaseFileException {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseXmlException"/> class
        /// </summary>
        public CaseXmlException()
            : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseXmlException"/> class
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception</param>
        public CaseXmlException(string message)
            : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseXmlException"/> class
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, 
        /// the current exception is raised in a catch block that handles the inner exception. </param>
        public CaseXmlException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="CaseXmlException"/> class with
        /// serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected CaseXmlException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
