using System;
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Events;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Repository events. This interface is hidden from COM, while IDatabaseRepository, which
    /// inherits it, is COM-visible.
    /// </summary>
    [ComVisible(false)]
    public interface IDatabaseRepositoryEvents
    {
        /// <summary>
        /// Raised when the value of <see cref="IDatabaseRepository.LoggedUser">LoggedUser</see> property is changed.
        /// </summary>
        event EventHandler<PropertyChangedEventArgs<ILoggedUser>> LoggedUserChanged;
    }
}
