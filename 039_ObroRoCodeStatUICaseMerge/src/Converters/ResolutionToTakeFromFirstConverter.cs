using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;


namespace ObroRo.CodeStat.UI.CaseMerge.Converters
{
    /// <summary>
    /// Maps TakeFromFirst to true and TakeFromSecond to false. Any other resolution, such as
    /// Unresolved, becomes null.
    /// </summary>
    [ValueConversion(typeof(Resolution), typeof(bool))]
    public class ResolutionToTakeFromFirstConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resolution = (Resolution) value;
            bool? result = null;
            switch (resolution)
            {
                case Resolution.TakeFromFirst:
                    result = true;
                    break;
                case Resolution.TakeFromSecond:
                    result = false;
                    break;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, the third state, maps back to Unresolved. A true or false value maps
            // to the matching side.
            var result = (bool?) value;
            if (result == null)
                return Resolution.Unresolved;
            return result.Value ? Resolution.TakeFromFirst : Resolution.TakeFromSecond;
        }
    }
}
