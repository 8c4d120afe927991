// Runtime-only stand-in for PresentationFramework (WPF, which Mono lacks): the value converter interface of data binding.
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
