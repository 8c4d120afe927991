using System;

namespace ObroRo.Common.Presentation.DataCommand
{
    /// <summary>
    ///   Toggles a boolean value.
    /// </summary>
    public sealed class ToggleBooleanAction : DataCommandAction
    {
        /// <summary>
        /// This method provide the update value required for use
        ///   in the DataCommand Context.
        /// </summary>
        /// <param name="originalValue">The value that needs to be updated.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        ///   If <paramref name="originalValue"/> is not a boolean.
        /// </exception>
        public override object UpdateValue(object originalValue)
        {
            // Null passes through unchanged. A nullable bool that has a value boxes to bool and is
            // toggled; a null one boxes to null.
            if (originalValue == null)
            {
                return null;
            }
            if (!(originalValue is bool))
            {
                throw new ArgumentException();
            }
            return !(bool)originalValue;
        }
    }
}
