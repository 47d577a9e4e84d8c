/*
 * WPF value converter that ignores the bound value and returns the translated text of the
 * converter parameter, for use in XAML bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Common.Localization.Converters
{
    public class TranslateParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter gives null.
            return (parameter?.ToString()).Translate();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
