/*
 * Carries a failed operation's exception to event handlers. The constructor rejects null and only
 * it sets Error, so Error is never null.
 */
using System;
using JetBrains.Annotations;

namespace ObroRo.Common.Presentation.EventArgs
{
    public class OperationFailedEventArgs : System.EventArgs
    {
        public Exception Error { get; private set; }

        public OperationFailedEventArgs(Exception error)
        {
            if (error == null) throw new ArgumentNullException("error");
            Error = error;
        }
    }
}
