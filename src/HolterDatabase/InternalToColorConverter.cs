/*
 * Gives rows whose bound flag is true a light green background and all other rows a transparent
 * one.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace HolterDatabase
{
    public class InternalToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // DBNull and false both give Transparent; true builds a new brush on every call.
            if (!(value is DBNull) && (bool)value)
                return new SolidColorBrush(Color.FromRgb(190, 240, 150));
            else
                return Brushes.Transparent;
        }

        /// <summary>
        /// One-way only; binding back through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
