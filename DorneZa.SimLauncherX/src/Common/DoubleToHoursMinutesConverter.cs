/*
 * Formats a number of hours as an "HH:mm" string for a binding and parses such a string back into
 * hours.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common
{
    [ValueConversion(typeof(double), typeof(string))]
    public class DoubleToHoursMinutesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Math.Floor rounds negative values down: -1.25 gives hours -2 and a fraction of 0.75,
            // which is 45 minutes, so the text is "-02:45".
            var hours = Math.Floor((double)value);
            // The minutes are rounded. For example, 1.5 becomes "01:30". A fraction of 59.5
            // minutes or more carries into the hour, as in 1.999, which gives "02:00".
            var minutes = Math.Round(((double)value - hours) * 60);
            if (minutes >= 60)
            {
                hours += 1;
                minutes -= 60;
            }
            return $"{hours:00}:{minutes:00}";
        }

        /// <summary>
        /// The hours are always read from characters 0–1 and the minutes from characters 3–4, so
        /// "07:45" gives 7 + 45/60 = 7.75. A part that fails to parse counts as 0. For example,
        /// "100:30" reads "10" and "0:" and returns 10. A null string or one shorter than five
        /// characters throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            var dateTime = value as string;
            double hoursDouble;
            double.TryParse(dateTime.Substring(0, 2), out hoursDouble);
            double minutesDouble;
            double.TryParse(dateTime.Substring(3, 2), out minutesDouble);
            return hoursDouble + (minutesDouble / 60);
        }
    }
}
