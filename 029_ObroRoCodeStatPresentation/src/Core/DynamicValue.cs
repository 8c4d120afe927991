using System;

namespace ObroRo.CodeStat.Presentation.Core
{
    /// <summary>
    /// Dynamic can be either dynamic value or its simple-type equivalent or even a dynamic reference type
    /// (because reference type won't solve the binding problem if "static" type is used for the binding).
    /// The value is calculated each time the property is accessed.
    /// </summary>
    public class DynamicValue<TValue>
    {
        #region constructor

        /// <summary>
        /// A null getter is rejected here and in SetValue, so Value never calls through a null
        /// delegate.
        /// </summary>
        public DynamicValue(Func<TValue> dynamicValueGetter)
        {
            // ReSharper disable JoinNullCheckWithUsage
            if (dynamicValueGetter == null)
            {
                throw new ArgumentNullException("dynamicValueGetter");
            }
            // ReSharper restore JoinNullCheckWithUsage

            _dynamicValueGetter = dynamicValueGetter;
        }

        #endregion

        #region methods

        public void SetValue(Func<TValue> dynamicValueGetter)
        {
            // ReSharper disable JoinNullCheckWithUsage
            if (dynamicValueGetter == null)
            {
                throw new ArgumentNullException("dynamicValueGetter");
            }
            // ReSharper restore JoinNullCheckWithUsage

            _dynamicValueGetter = dynamicValueGetter;
        }

        /// <summary>
        /// Wraps the value in a getter that returns it on every read. For a reference type the same
        /// instance is returned, so changes to it show through.
        /// </summary>
        public void SetValue(TValue staticValue)
        {
            _dynamicValueGetter = () => staticValue;
        }

        #endregion

        #region data
    
        private Func<TValue> _dynamicValueGetter;

        #endregion

        #region properties

        public TValue Value
        {
            // The getter runs on every read with no caching, so a costly or side-effecting getter
            // runs each time.
            get { return _dynamicValueGetter(); }
        }

        #endregion
    }
}
