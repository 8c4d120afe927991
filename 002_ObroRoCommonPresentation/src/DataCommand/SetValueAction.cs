using System;
using System.Globalization;
using System.Windows.Markup;

namespace ObroRo.Common.Presentation.DataCommand
{
    /// <summary>
    /// A data command action that sets the current data value to a specified value.
    /// </summary>
    public sealed class SetValueAction : DataCommandAction
    {
        #region Construction and finalization

        /// <summary>
        /// Initializes a new <see cref="SetValueAction"/> instance.
        /// </summary>
        public SetValueAction()
        {
        }

        /// <summary>
        /// Initializes a new <see cref="SetValueAction"/> instance.
        /// </summary>
        /// <param name="value">New value.</param>
        public SetValueAction(object value)
        {
            this.Value = value;
        }

        #endregion

        #region Value

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        [ConstructorArgument("value")]
        public object Value { get; set; }

        #endregion

        #region DataCommandAction members

        /// <summary>
        /// Generates the new value based on the current value.
        /// </summary>
        /// <param name="originalValue">The current value of data,</param>
        /// <returns>New data value.</returns>
        public override object UpdateValue(object originalValue)
        {
            object value = this.Value;

            // When either value is null, Value is returned as is with no conversion.
            if (originalValue == null || value == null) return this.Value;

            var originalType = originalValue.GetType();

            // A value whose type already fits the original type is returned unchanged.
            if (originalType.IsAssignableFrom(value.GetType())) return value;

            IConvertible convertibleValue = value as IConvertible;
            // Anything not assignable must be IConvertible, or the action throws. Conversion uses
            // the invariant culture. For example, an original int 3 with Value "7" yields the int
            // 7, whatever the UI culture.
            if (convertibleValue == null) throw new InvalidOperationException();
            return convertibleValue.ToType(originalType, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
