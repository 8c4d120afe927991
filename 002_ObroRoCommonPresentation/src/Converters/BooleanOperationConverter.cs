using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Combines all bound values with AND or OR, chosen by a BooleanOperation converter parameter.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BooleanOperationConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only bool, bool? and object targets are accepted; any other target type throws.
            if ((targetType != typeof(bool)) && (targetType != typeof(bool?)) && (targetType != typeof(object)))
            {
                throw new InvalidOperationException(NonLocalizableStrings.TheTargetMustBeBooleanError);
            }

            // One unset input makes the whole result UnsetValue, so nothing is computed from
            // partial inputs.
            if (values.Contains(DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            // The parameter must be a BooleanOperation; null or another type throws here.
            BooleanOperation operation = (BooleanOperation)parameter;
            // The seed is the operation's identity, so an empty list gives true for AND and false
            // for OR.
            bool seed = operation == BooleanOperation.And; // true for operation AND, false for operation OR

            // Every value must be IConvertible, so null inputs throw. Example: true and false give
            // false with AND, true with OR.
            return values
                .Select(obj => ((IConvertible)obj).ToBoolean(CultureInfo.InvariantCulture))
                .Aggregate(seed, (a, b) => (operation == BooleanOperation.And) ? (a && b) : (a || b));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Normally, we could unaggregate the final result presuming that parameters is the identity element of the operation
            // I.e., TRUE for AND and FALSE for OR.
            // Then we could try splitting value into n number of equal values (where n = targetTypes.Length).
            // But we decieded that back conversion is most likely not needed.
            throw new NotSupportedException();
        }
    }
}
