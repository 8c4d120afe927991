/*
 * Tests one entry of a value array against Expected, converting Expected to the entry's runtime
 * type before comparing with Equals.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace ObroRo.Common.Presentation.Converters
{
    [ContentProperty("Expected")]
    public sealed class Condition : DependencyObject
    {
        // Using a DependencyProperty as the backing store for Expected. This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ExpectedProperty =
            DependencyProperty.Register(
                "Expected", typeof (object), typeof (CaseLabel), new PropertyMetadata(null));

        public object Expected
        {
            get { return GetValue(ExpectedProperty); }
            set { SetValue(ExpectedProperty, value); }
        }

        public int ValueIndex { get; set; }

        /// <summary>
        /// An out-of-range ValueIndex, a null on one side only, or an unset entry gives false; the
        /// same reference, including both null, gives true.
        /// </summary>
        public bool IsMatch(CultureInfo culture, object[] values)
        {
            if (ValueIndex >= values.Length)
            {
                return false;
            }

            object value = values[ValueIndex];
            object comparand = Expected;

            // Test the special cases
            if (ReferenceEquals(comparand, value))
            {
                return true;
            }

            if (comparand == null || 
                value == null ||
                ReferenceEquals(value, DependencyProperty.UnsetValue))
            {
                return false;
            }

            // Convert the types to make comparable

            return TryConvert(value.GetType(), ref comparand) && value.Equals(comparand);
        }

        /// <summary>
        /// Converts value in place to convertToType and reports success; e.g. Expected "5" against
        /// an int entry becomes 5 through Convert.ChangeType with the invariant culture, and "red"
        /// against an enum entry is parsed by name ignoring case, or as a numeric string.
        /// </summary>
        private static bool TryConvert(Type convertToType, ref object value)
        {
            Type valueType = value.GetType();
            if (valueType == convertToType)
            {
                return true;
            }

            if (convertToType.IsEnum)
            {
                // Supports a string (name), or a value 
                value = Enum.Parse(convertToType, value.ToString(), true);
                return true;
            }

            // Strongly typed converters
            if (value is IConvertible)
            {
                try
                {
                    // A failed conversion, such as "abc" to int, is caught and reported as no
                    // match instead of throwing.
                    value = Convert.ChangeType(value, convertToType, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Values that are neither of the same type, nor enums, nor IConvertible cannot be
            // converted, so they never match unless equal by reference.
            return false;
        }
    }
}
