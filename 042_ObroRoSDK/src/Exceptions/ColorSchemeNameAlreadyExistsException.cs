using System;
using System.Runtime.Serialization;

namespace ObroRo.SDK.Exceptions
{
    /// <summary>
    /// Used to signal that an attempt was made to save a color scheme using
    /// the same name as an existing color scheme already in the CSS color
    /// scheme system.
    /// </summary>
    [Serializable]
    public class ColorSchemeNameAlreadyExistsException : SdkException
    {
        /// <summary>
        ///  Contains the default value to use to represent our HRESULT.
        /// </summary>
        /// <remarks>
        /// This value is 0xA0000005. It is in the range that COM/OLE
        /// considers "user-defined" exceptions. 
        /// </remarks>
        private const int ExceptionHResult = unchecked((int)0xA0000005);

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorSchemeNameAlreadyExistsException"/> class.
        /// </summary>
        /// <remarks>
        /// We've left the message as null because the message 
        /// property returns what our base class calls a
        /// class resource. This means the base class will return
        /// a generic exception if we don't specify one of our own.
        /// </remarks>
        public ColorSchemeNameAlreadyExistsException()
        {
            // This runs after SdkException's constructor set 0xA0000001, so the subclass value
            // wins. As an int it is -1610612731.
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorSchemeNameAlreadyExistsException"/> class.
        /// </summary>
        /// <param name="errorMessage">The user viewable error message.</param>
        public ColorSchemeNameAlreadyExistsException(string errorMessage)
            : base(errorMessage)
        {
            // Same override after the base call, so the message constructors also report
            // 0xA0000005.
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorSchemeNameAlreadyExistsException"/> class.
        /// </summary>
        /// <param name="errorMessage">The user viewable error message.</param>
        /// <param name="innerException">The inner exception type being wrapped.</param>
        public ColorSchemeNameAlreadyExistsException(string errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
            // The wrapped exception keeps its own HResult; only this exception reports 0xA0000005.
            HResult = ExceptionHResult;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorSchemeNameAlreadyExistsException"/> class.
        /// </summary>
        /// <param name="info">Stores the serialized object data.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream.</param>
        public ColorSchemeNameAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reassigned after deserialization, replacing both the stored value and the one
            // SdkException just set.
            HResult = ExceptionHResult;
        }
    }
}
