using System;

namespace ObroRo.CSS.ToolBox.ReferenceCounting
{
    /// <summary>
    /// A reference-counted handle that disposes its value when the last reference is disposed.
    /// </summary>
    public class DisposableRefCounted<TObject> : RefCounted<TObject> where TObject : class, IDisposable
    {
        public DisposableRefCounted(TObject value)
            : base(value, value.Dispose)
        {
        }
    }
}
