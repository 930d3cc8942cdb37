using System;
using System.Linq;
using System.Windows.Data;

namespace HolterDatabase
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DBNull)
                return "";
            DateTime date = (DateTime)value;
            return date.Day + "/" + date.Month + "/" + date.Year;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string stringDate = (string)value;
            string[] temp;
            if (stringDate.Contains('.'))
                temp = stringDate.Split('.');
            else
                temp = stringDate.Split('/');

            if (temp.Length != 3)
                return null;
            return new DateTime(int.Parse(temp[2]), int.Parse(temp[1]), int.Parse(temp[0]));
        }
    }
}
