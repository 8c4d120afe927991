/*
 * Data model exception that sets one fixed HResult in every constructor, including the
 * serialization one, so callers that see only the HResult, such as COM clients, can tell it apart
 * from other errors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.CodeStatDataModel.Utils.Exceptions
{
    [Serializable]
    public class DataModelException : ResuscitationSuiteException
    {
        /// <summary>
        /// The hex literal is larger than int.MaxValue, so unchecked is needed to store it as an
        /// int.
        /// </summary>
        private const int DataModelExceptionHResult = unchecked((int)0xA0000002);

        public DataModelException()
        {
            HResult = DataModelExceptionHResult;
        }

        public DataModelException(string message)
            : base(message)
        {
            HResult = DataModelExceptionHResult;
        }

        public DataModelException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = DataModelExceptionHResult;
        }

        protected DataModelException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            HResult = DataModelExceptionHResult;
        }
    }
}
