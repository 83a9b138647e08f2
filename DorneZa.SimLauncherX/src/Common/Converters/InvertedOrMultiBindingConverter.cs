/*
 * Combines several boolean bindings into one NOR result for enabling a control: true only when
 * none of the values is true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class InvertedOrMultiBindingConverter : IMultiValueConverter
    {
        #region Methods

        #region Interface implementations

        /// <summary>
        /// Converts whether the button must be enabled.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;

            try
            {
                // Example: {false, false} gives true, {false, true} gives false, and an empty
                // array gives true. A null or non-bool value reached before any true makes the
                // cast throw, and the catch leaves false.
                result = !values.Any(x => (bool)x);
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
