/*
 * Exception for failures in the reports data repository, deriving from ReportsDataModelException
 * so callers can catch it as that base type.
 */
using System;
using System.Runtime.Serialization;
using ObroRo.ReportsDataModel;

namespace ObroRo.CodeStatDataAccess.Reporting
{
    [Serializable]
    public class ReportsDataRepositoryException : ReportsDataModelException
    {
        public ReportsDataRepositoryException()
            : base()
        {
        }

        public ReportsDataRepositoryException(string message)
            : base(message)
        {
        }

        public ReportsDataRepositoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that lets this [Serializable] exception be rebuilt from
        /// serialized data.
        /// </summary>
        protected ReportsDataRepositoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
