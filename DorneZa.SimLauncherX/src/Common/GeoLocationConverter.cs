/*
 * Converts GeoLocation values to and from comma-separated strings and Telerik map Location values.
 * Reading accepts a string or a Location and yields a GeoLocation, or null for anything else.
 * Writing turns a GeoLocation into its ToString text, or into a Location that keeps only latitude
 * and longitude.
 */
namespace DorneZa.SimLauncherX.Common
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using DorneZa.Utilities;
    using Telerik.Windows.Controls.Map;

    public class GeoLocationConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            return typeof(string) == t || typeof(Location) == t;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return typeof(string) == destinationType || typeof(Location) == destinationType;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string strValue = value as string;
                if (string.IsNullOrEmpty(strValue))
                {
                    return null;
                }

                // The split does not trim. "1.5,2.5,300,x" gives four items: the first three go to
                // GeoLocation as strings and the fourth is ignored. "1.5,2.5" has too few items
                // and returns null.
                string[] items = strValue.Split(new char[] { ',' });
                if (items.Length < 3)
                {
                    return null;
                }

                return new GeoLocation(items[0], items[1], items[2]);
            }

            if (value is Location)
            {
                Location location = (Location)value;
                // A Location has no third value, so double.MinValue fills that slot.
                return new GeoLocation(location.Latitude, location.Longitude, double.MinValue);
            }

            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (typeof(string) == destinationType)
            {
                GeoLocation geoLocation = value as GeoLocation;

                if (geoLocation != null)
                {
                    return geoLocation.ToString();
                }

                return null;
            }

            if (typeof(Location) == destinationType)
            {
                GeoLocation geoLocation = value as GeoLocation;

                if (geoLocation != null)
                {
                    return new Location(geoLocation.Latitude, geoLocation.Longitude);
                }

                // When the value is not a GeoLocation, this branch returns a Location at 0,0,
                // whereas the string branch returns null.
                return new Location(0, 0);
            }

            return null;
        }
    }
}
