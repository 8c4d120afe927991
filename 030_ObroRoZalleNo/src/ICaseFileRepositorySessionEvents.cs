using System;

namespace ObroRo.ZalleNo
{
    /// <summary>
    /// Defines events fired by a ICaseFileRepositorySession
    /// </summary>
    public interface ICaseFileRepositorySessionEvents
    {
        /// <summary>
        /// Occurs when a case is saved.
        /// </summary>
        event EventHandler<EventArgs> CaseSaved;
    }
}
