using System;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataAccess.Exceptions
{
    /// <summary>
    /// Thrown when there is a concurrency error.
    /// </summary>
    /// <example>
    /// Case that has been just opened in one station is being simultaneously forcebly unlocked at different station.
    /// </example>
    [Serializable]
    public class ConcurrencyErrorException : DataModelException
	{
        /// <summary>
        /// Holds no state of its own, so callers can tell this case apart from other data model
        /// errors only by its type.
        /// </summary>
        public ConcurrencyErrorException() : base() { }
        public ConcurrencyErrorException(string message) : base(message) { }
        public ConcurrencyErrorException(string message, Exception innerException) : base(message, innerException) { }
	}
}
