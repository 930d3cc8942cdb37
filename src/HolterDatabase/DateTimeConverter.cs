/*
 * Shows dates as day/month/year without zero padding and reads them back from text separated by
 * dots or slashes. For example, day 7 of month 4 shows with "7/4/" before the year.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace HolterDatabase
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Database nulls show as an empty field; any other value that is not a DateTime throws
            // at the cast.
            if (value is DBNull)
                return "";
            DateTime date = (DateTime)value;
            return date.Day + "/" + date.Month + "/" + date.Year;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string stringDate = (string)value;
            string[] parts;
            // A dot takes precedence; text with neither separator splits into one part and gives
            // null.
            if (stringDate.Contains('.'))
                parts = stringDate.Split('.');
            else
                parts = stringDate.Split('/');

            if (parts.Length != 3)
                return null;
            // Parts are read as day, month, year. Non-numeric parts throw FormatException and
            // out-of-range values throw ArgumentOutOfRangeException.
            return new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
        }
    }
}
