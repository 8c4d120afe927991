using System;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataAccess.Exceptions
{
    /// <summary>
    /// Thrown when user is trying to login with invalid credentials.
    /// </summary>
    [Serializable]
    public class AuthenticationErrorException : DataModelException
	{
        /// <summary>
        /// DatabaseRepository throws this for rejected credentials, and also when a session is
        /// requested before anyone has logged on.
        /// </summary>
        public AuthenticationErrorException() : base() { }
        public AuthenticationErrorException(string message) : base(message) { }
        public AuthenticationErrorException(string message, Exception innerException) : base(message, innerException) { }
	}
}
