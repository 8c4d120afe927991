using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Logged-user events. This interface is hidden from COM, while ILoggedUser, which inherits it,
    /// is COM-visible.
    /// </summary>
    [ComVisible(false)]
    public interface ILoggedUserEvents
    {
        /// <summary>
        /// Raised when the value of <see cref="ILoggedUser.CurrentDatabase">CurrentDatabase</see> property is changed.
        /// </summary>
        event EventHandler<PropertyChangedEventArgs<IDatabaseEntity>> CurrentDatabaseChanged;
    }
}
