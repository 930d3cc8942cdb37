/*
 * Turns a flag that may be DBNull into a plain bool for binding, treating DBNull as false.
 */
using System;
using System.Windows.Data;

namespace HolterDatabase
{
    public class ValidatedToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The DBNull test runs before the cast, so a null never reaches the unboxing.
            if (!(value is DBNull) && (bool)value)
                return true;
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The edited bool is passed back unchanged.
            return value;
        }
    }
}
