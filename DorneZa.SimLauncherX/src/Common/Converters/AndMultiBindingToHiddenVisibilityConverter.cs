/*
 * Shows an element only when every bound value is true. Otherwise it hides the element and keeps
 * its layout space.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class AndMultiBindingToHiddenVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool outputvalue = false;
            try
            {
                // There is no null check here: a null array throws and ends Hidden. An empty array
                // makes All return true and yields Visible, unlike AndMultiBindingConverter.
                outputvalue = values.All(x => (bool)x);
            }
            catch (Exception ex)
            {
            }

            return outputvalue ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
