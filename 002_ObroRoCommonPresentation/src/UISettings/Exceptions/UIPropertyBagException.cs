using System;
using System.Runtime.Serialization;
using ObroRo.CSS.ToolBox.Exceptions;

namespace ObroRo.Common.Presentation.UISettings.Exceptions
{
    /// <summary>
    /// An exception thrown when failed to restore UIPropertis from the file.
    /// </summary>
    public class UIPropertyBagException : ResuscitationSuiteException
    {
        /// <summary>
        /// Standard constructor set; the protected one restores the exception when it is
        /// deserialized, so keep it when deriving.
        /// </summary>
        public UIPropertyBagException() { }
        public UIPropertyBagException(string message) : base(message) { }
        public UIPropertyBagException(string message, Exception innerException) : base(message, innerException) { }
        protected UIPropertyBagException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
