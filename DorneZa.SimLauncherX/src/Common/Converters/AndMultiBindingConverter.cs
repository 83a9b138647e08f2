/*
 * Combines multi-binding inputs with a logical AND, giving false for a null or empty array.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class AndMultiBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool outputvalue = false;

            try
            {
                if(values == null || !values.Any())
                {
                    return outputvalue;
                }
                // A non-bool entry reached before any false one, such as
                // DependencyProperty.UnsetValue, throws InvalidCastException. The catch absorbs
                // it, so the result is false either way.
                outputvalue = values.All(x => (bool)x);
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
