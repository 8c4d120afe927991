using System;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Raises Disposed when the object is disposed.
    /// </summary>
    public interface INotifyDisposed
    {
        event EventHandler Disposed;
    }
}
