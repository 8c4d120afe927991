using System;
using System.Windows.Data;
using ObroRo.CodeStat.CaseMerge.Actions;

namespace ObroRo.CodeStat.UI.CaseMerge.Converters
{
    [ValueConversion(typeof(Resolution), typeof(Boolean))]
    public class ResolutionToTakeFromSecondConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or is not a Resolution.
            var sourceValue = (Resolution)value;

            // Starts as null, so Unspecified or any value other than the two below yields null.
            bool? result = null;
            switch (sourceValue)
            {
                case Resolution.TakeFromFirstCase:
                    result = false;
                    break;
                case Resolution.TakeFromSecondCase:
                    result = true;
                    break;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var sourceValue = (bool?)value;
            // A null check state maps back to Unspecified rather than to either side.
            if (!sourceValue.HasValue) return Resolution.Unspecified;

            // True maps to TakeFromSecondCase and false to TakeFromFirstCase, the reverse of Convert.
            return sourceValue.Value ? Resolution.TakeFromSecondCase : Resolution.TakeFromFirstCase;
        }
    }
}
