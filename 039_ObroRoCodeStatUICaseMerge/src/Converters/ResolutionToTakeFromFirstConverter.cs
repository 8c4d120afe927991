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
    /// Maps TakeFromFirstCase to true and TakeFromSecondCase to false. Any other resolution, such as
    /// Unspecified, becomes null.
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
                case Resolution.TakeFromFirstCase:
                    result = true;
                    break;
                case Resolution.TakeFromSecondCase:
                    result = false;
                    break;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, the third state, maps back to Unspecified. A true or false value maps
            // to the matching side.
            var result = (bool?) value;
            if (result == null)
                return Resolution.Unspecified;
            return result.Value ? Resolution.TakeFromFirstCase : Resolution.TakeFromSecondCase;
        }
    }
}
