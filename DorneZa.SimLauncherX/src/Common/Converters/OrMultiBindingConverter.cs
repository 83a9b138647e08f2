/*
 * Combines several boolean bindings with a logical OR: the result is true when at least one value
 * is true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class OrMultiBindingConverter : IMultiValueConverter
    {
        #region Methods

        #region Interface implementations

        /// <summary>
        /// Converts whether the button musn't be enabled.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;

            try
            {
                // Example: {false, true} gives true, while {false, false} and an empty array give
                // false. Any stops at the first true; a non-bool value reached before it throws on
                // the cast, and the catch keeps false.
                result = values.Any(x => (bool)x);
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
