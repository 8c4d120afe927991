/*
 * Signals that a database's version does not match the supported one. Because it derives from
 * DataModelException, the repository session's error wrappers pass it through unchanged.
 */
using System;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataAccess.Exceptions
{
    [Serializable]
    public class DatabaseVersionException : DataModelException
    {
        public DatabaseVersionException()
        {
        }

        public DatabaseVersionException(string message)
            : base(message)
        {
        }

        public DatabaseVersionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
