using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ComHelpers
{
    /// <summary>
    /// Owns one COM reference and forces its release on Dispose; null is rejected up front.
    /// </summary>
    public sealed class DisposableCom<T> : IDisposable where T : class
    {
        private bool _isDisposed;
        private readonly T _comReference;

        public DisposableCom(T comReference)
        {
            if (comReference == null)
            {
                throw new ArgumentNullException("comReference");
            }

            _comReference = comReference;
        }

        public T Value
        {
            get
            {
                return _comReference;
            }
        }

        public void Dispose()
        {
            if (!_isDisposed)
            {
                // FinalReleaseComObject drops the runtime wrapper's count to zero, so every
                // managed holder of this same wrapper loses the object. Only the first Dispose
                // releases it. A managed object (a stand-in for the COM class) has no wrapper to
                // release.
                if (Marshal.IsComObject(_comReference))
                {
                    Marshal.FinalReleaseComObject(_comReference);
                }

                _isDisposed = true;
            }
        }
    }
}
