using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace ObroRo.Common.Presentation.UISettings.Exceptions
{
    /// <summary>
    /// This exception is thrown if an error accurs during serialization/deserialization
    /// of <see cref="UIPropertyBag"/>.
    /// </summary>
    [Serializable]
    public class UIPropertyBagSerializationException : UIPropertyBagException
    {
        #region Constructors

        /// <summary>
        /// Constructs a UIPropertyBagSerializationException.
        /// </summary>
        public UIPropertyBagSerializationException()
        {
        }

        /// <summary>
        /// Constructs a UIPropertyBagSerializationException that contains the 
        /// error message passed to it.
        /// </summary>
        /// <param name="message">A string message describing the exception.</param>
        public UIPropertyBagSerializationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs a UIPropertyBagSerializationException that contains the specified 
        /// error message and inner exception.
        /// </summary>
        /// <param name="message">A string message describing the exception.</param>
        /// <param name="innerException">An exception that is the cause of the 
        /// current exception, or a null reference (Nothing in Visual Basic) if no inner 
        /// exception is specified.</param>
        public UIPropertyBagSerializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructs a UIPropertyBagSerializationException from serialized data.
        /// </summary>
        /// <param name="info">A SerializationInfo object that contains 
        /// the serialized exception data.</param>
        /// <param name="context">A StreamingContext object that contains 
        /// the source of the serialized stream that is associated with the new exception.</param>
        [SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
        protected UIPropertyBagSerializationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
