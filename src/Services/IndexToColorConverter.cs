/*
 * Binding converter that maps an even int to true and an odd int or any non-int to false;
 * ConvertBack throws.
 */
using Microsoft.Maui.Controls;
using System;
using System.Globalization;


namespace zaldeTec.Services
{
    public class IndexToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int)
            {
                var index = (int)value;
                // C# remainder keeps the sign, so -3 % 2 is -1 (false) and -2 % 2 is 0 (true).
                return (index % 2 == 0);
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
