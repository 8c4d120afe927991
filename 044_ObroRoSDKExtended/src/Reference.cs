namespace ObroRo.SDK.Extended {
    #region

    using System;

    #endregion


    /// <summary>
    /// Wraps an COM object into a safely usable object. The underlying COM object is disposed after the reference is disposed.
    /// </summary>
    /// <typeparam name="TValue">The type of the wrapped object.</typeparam>
    public class Reference<TValue> : IDisposable where TValue : class {

        #region Fields

        private readonly TValue _value;
        private readonly Action _onDispose;

        #endregion

        #region Construction

        /// <summary>
        /// Both arguments are required, so Value is never null.
        /// </summary>
        internal Reference(TValue value, Action onDispose) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            if (onDispose == null) {
                throw new ArgumentNullException("onDispose");
            }
            _value = value;
            _onDispose = onDispose;
        }

        #endregion

        /// <summary>
        /// Every call runs the dispose action again.
        /// </summary>
        public void Dispose() {
            _onDispose();
        }

        /// <summary>
        /// Gets the wrapped object.
        /// </summary>
        public TValue Value {
            get { return _value; }
        }
    }
}
