namespace ObroRo.CSS.ToolBox.Localization
{
    /// <summary>
    ///     Base class for localizer.
    /// </summary>
    /// <typeparam name="TValue">Type of objects being localized.</typeparam>
    public abstract class Localizer<TValue> : ILocalizer
    {
        /// <summary>
        ///     Converts a value to its localized string representation.
        /// </summary>
        /// <param name="value">A <typeparamref name="TValue"/> value.</param>
        /// <returns>Localized string value of a value.</returns>
        public abstract string ToLocalizedString(TValue value);

        /// <summary>
        /// A value of the wrong type throws InvalidCastException. When TValue is a value type, a
        /// null value throws NullReferenceException.
        /// </summary>
        string ILocalizer.ToLocalizedString(object value)
        {
            return ToLocalizedString((TValue)value);
        }
    }
}
