/*
 * Event data for a report warning, holding a required message and an optional exception.
 */
using System;

namespace ObroRo.CodeStatDataAccess.Reporting
{
    public class ReportWarningEventArgs : EventArgs
    {
        public ReportWarningEventArgs(string message)
        {
            // An empty message is rejected in the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentNullException("message");
            }

            Message = message;
        }

        /// <summary>
        /// Chains to the message constructor, so the message is validated before the error. With
        /// the one-argument constructor, Error stays null.
        /// </summary>
        public ReportWarningEventArgs(string message, Exception error)
            : this(message)
        {
            if (error == null)
            {
                throw new ArgumentNullException("error");
            }

            Error = error;
        }

        public string Message { get; private set; }

        public Exception Error { get; private set; }
    }
}
