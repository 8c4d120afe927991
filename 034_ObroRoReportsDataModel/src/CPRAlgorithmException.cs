/*
 * Exception type that lets callers catch these errors apart from other ReportsDataModelException
 * failures; it adds no state, and all four constructors pass their arguments straight to the base,
 * the protected one for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace ObroRo.ReportsDataModel
{
    [Serializable]
    public class CPRAlgorithmException : ReportsDataModelException
    {
        public CPRAlgorithmException()
        {
        }

        public CPRAlgorithmException(string message) : base(message)
        {
        }

        public CPRAlgorithmException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        protected CPRAlgorithmException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
