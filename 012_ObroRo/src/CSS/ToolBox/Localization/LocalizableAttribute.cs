using System;

namespace ObroRo.CSS.ToolBox.Localization
{
    /// <summary>
    ///     This attribute can be applied to enum class to make it localizable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
    public sealed class LocalizableAttribute : Attribute
    {
        /// <summary>
        ///     Gets localizer type.
        /// </summary>
        public Type LocalizerType { get; }

        /// <summary>
        ///     Initializes a new instance of <see cref="LocalizableAttribute"/> class.
        /// </summary>
        /// <param name="localizerType">Type of a localizer class.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="localizerType"/> is <see langword="null"/>.
        /// </exception>
        public LocalizableAttribute(Type localizerType)
        {
            // The null check happens here, so code that reads LocalizerType needs no null check of
            // its own.
            if (localizerType == null)
            {
                throw new ArgumentNullException(nameof(localizerType));
            }

            LocalizerType = localizerType;
        }
    }
}
