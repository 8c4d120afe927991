/*
 * Defines a serializable exception type whose four constructors pass their arguments to Exception
 * and then assign one fixed HResult. Each instance reports that same code, including one rebuilt
 * by the serialization constructor. HideInner is a plain settable flag.
 */
using System;
using System.Runtime.Serialization;

namespace ObroRo.CSS.ToolBox.Exceptions
{
    [Serializable]
    public class ResuscitationSuiteException : Exception
    {
        private const int ExceptionHResult = unchecked((int)0xA0000001);

        public ResuscitationSuiteException()
        {
            HResult = ExceptionHResult;
        }

        public ResuscitationSuiteException(string message)
            : base(message)
        {
            HResult = ExceptionHResult;
        }

        public ResuscitationSuiteException(string message, Exception innerException)
            : base(message, innerException)
        {
            HResult = ExceptionHResult;
        }

        protected ResuscitationSuiteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            HResult = ExceptionHResult;
        }

        public bool HideInner { get; set; }
    }
}
