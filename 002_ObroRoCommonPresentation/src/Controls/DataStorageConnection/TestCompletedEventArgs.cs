/*
 * Carries a connection test's outcome: the caught exception, or null when the test succeeded.
 */
using System;

namespace ObroRo.Common.Presentation.Controls.DataStorageConnection
{
    public class TestCompletedEventArgs : System.EventArgs
    {
        public TestCompletedEventArgs(Exception error) { Error = error; }

        public Exception Error { get; private set; }
    }

} /* ObroRo.Common.Presentation.Controls.DataStorageConnection */
