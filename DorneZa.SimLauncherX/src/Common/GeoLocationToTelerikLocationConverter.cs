/*
 * Lets a binding pass a GeoLocation to a property that expects a Telerik map Location, and builds
 * a new GeoLocation from the Location when the binding writes back.
 */
using System.Globalization;
using System.Windows.Data;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Common
{
    public class GeoLocationToTelerikLocationConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType,
            object parameter, CultureInfo culture)
        {
            // The as-cast yields null for any value that is not a GeoLocation, and that null is
            // what reaches ToTelerikLocation.
            var geoLocation = value as GeoLocation;
            return geoLocation.ToTelerikLocation();
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, CultureInfo culture)
        {
            // The direct cast throws if the target property hands back anything other than a
            // Telerik Location.
            var telerikLocation = (Telerik.Windows.Controls.Map.Location)value;
            return new GeoLocation(telerikLocation);
        }
    }
}
