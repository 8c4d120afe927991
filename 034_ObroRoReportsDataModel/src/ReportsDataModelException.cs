/*
 * Exception type for the reports data model, derived from the suite-wide base exception. Every
 * constructor only passes its arguments to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;
using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.ReportsDataModel
{
    [Serializable]
    public class ReportsDataModelException : ResuscitationSuiteException
    {
        public ReportsDataModelException()
        {
        }

        public ReportsDataModelException(String message)
            : base(message)
        {
        }

        public ReportsDataModelException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// This constructor rebuilds the exception from serialized data, which types marked
        /// [Serializable] need.
        /// </summary>
        protected ReportsDataModelException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
