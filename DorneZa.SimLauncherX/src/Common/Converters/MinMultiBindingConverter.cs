/*
 * Returns the smallest bound value as a double, or 0 for a null or empty array.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class MinMultiBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double outputvalue = 0;

            try
            {
                if (values == null || !values.Any())
                {
                    return outputvalue;
                }
                // Each entry must be a boxed double. A boxed int or an unset value throws on
                // unboxing, and the catch then returns 0, which can't be told apart from a real
                // minimum of 0.
                outputvalue = values.Min(x => (double)x);
            }
            catch (Exception ex)
            {
            }

            return outputvalue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
