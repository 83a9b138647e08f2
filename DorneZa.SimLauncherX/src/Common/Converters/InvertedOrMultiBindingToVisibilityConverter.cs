/*
 * Works like the NOR converter but returns Visibility: Visible when none of the bound booleans is
 * true, Collapsed otherwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class InvertedOrMultiBindingToVisibilityConverter : IMultiValueConverter
    {
        #region Methods

        #region Interface implementations

        /// <summary>
        /// Converts whether the button must be visible.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility result = Visibility.Collapsed;

            try
            {
                // Example: {false, false} gives Visible and {true, false} gives Collapsed, while
                // an empty array gives Visible. A non-bool value reached before any true throws on
                // the cast and is caught, which leaves Collapsed.
                result = !values.Any(x => (bool)x) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion
    }
}
