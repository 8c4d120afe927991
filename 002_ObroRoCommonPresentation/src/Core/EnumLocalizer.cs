namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    ///   Describes localized value of enumerated type.
    /// </summary>
    public abstract class EnumLocalizer
    {
        /// <summary>
        ///   Retrieves display name for the current value.
        /// </summary>
        /// <returns> 
        ///   Display name.
        /// </returns>
        public string LocalizedValue { get; protected set; }

        /// <summary>
        ///   Retrieves display name for the current value.
        /// </summary>
        /// <returns> 
        ///   Display name.
        /// </returns>
        public override string ToString()
        {
            // Controls that show items without a template call ToString, so they display the
            // localized text. The result is null if the constructor received null.
            return LocalizedValue;
        }
    }

    /// <summary>
    ///   Describes localized value of enumerated type.
    /// </summary>
    /// <typeparam name="T"> Enumerated type. </typeparam>
    public class EnumLocalizer<T> : EnumLocalizer
    {
        /// <summary>
        ///   Gets the value.
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the EnumLocalizer class.
        /// </summary>
        /// <param name="value"> The value. </param>
        /// <param name="localizedValue"> 
        ///   This is the displayed string of the value or the translated enum value.
        /// </param>
        public EnumLocalizer(T value, string localizedValue)
        {
            // T is not constrained, so any type can be wrapped, not only enumerations.
            Value = value;
            LocalizedValue = localizedValue;
        }
    }
}
