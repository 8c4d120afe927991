using System;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataAccess.Exceptions
{
    /// <summary>
    /// Thrown when user is trying to login to database without the privileges.
    /// </summary>
    [Serializable]
    public class AuthorizationErrorException : DataModelException
    {
        /// <summary>
        /// DatabaseRepository throws this when valid credentials carry no database rights, or when
        /// no current database is selected.
        /// </summary>
        public AuthorizationErrorException() : base() { }
        public AuthorizationErrorException(string message) : base(message) { }
        public AuthorizationErrorException(string message, Exception innerException) : base(message, innerException) { }
    }
}
