/*
 * Uses the same AND logic as the Hidden variant, but a false result collapses the element so it
 * takes no layout space.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    class AndMultiBindingToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool outputvalue = false;
            try
            {
                // A null array or a non-bool entry throws, is caught and gives Collapsed. An empty
                // array gives Visible because All is true when there are no elements.
                outputvalue = values.All(x => (bool)x);
            }
            catch (Exception ex)
            {
            }

            return outputvalue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
