using System;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataAccess.Exceptions
{
    /// <summary>
    /// Exception thrown when trying to create a new entity with the same name as an already existing onr.
    /// </summary>
    [Serializable]
    public class EntityAlreadyExistsException : DataModelException
	{
        /// <summary>
        /// Carries nothing beyond message and inner exception, so the conflicting name can only be
        /// reported through the message text.
        /// </summary>
        public EntityAlreadyExistsException() : base() { }
        public EntityAlreadyExistsException(string message) : base(message) { }
        public EntityAlreadyExistsException(string message, Exception innerException) : base(message, innerException) { }
	}
}
