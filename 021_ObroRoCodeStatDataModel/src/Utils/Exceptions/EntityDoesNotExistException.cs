namespace ObroRo.CodeStatDataModel.Utils.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The Entity does not exist in the database.
    /// </summary>
    [Serializable]
    public class EntityDoesNotExistException : DataModelException
    {
        /// <summary>
        /// Constructor for the <see cref="EntityDoesNotExistException"/> class.
        /// </summary>
        public EntityDoesNotExistException()
        {
        }

        /// <summary>
        /// Constructor for the <see cref="EntityDoesNotExistException"/> class.
        /// </summary>
        /// <param name="message">The exceptions message.</param>
        public EntityDoesNotExistException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for the <see cref="EntityDoesNotExistException"/> class.
        /// </summary>
        /// <param name="message">The exceptions data error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public EntityDoesNotExistException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Copy constructor for the <see cref="EntityDoesNotExistException"/> class.
        /// Used during the deserialization process.
        /// </summary>
        /// <param name="info">The info object</param>
        /// <param name="context">The context object.</param>
        protected EntityDoesNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
