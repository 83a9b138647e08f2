using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace DorneZa.Utilities
{
    /// <summary>
    /// Conversions of the texts read from the simulator's cfg files and the program's own XML
    /// files. Numbers are written with a dot, whatever the user's culture.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Parses an invariant-culture number; a null, blank or malformed text gives 0.
        /// </summary>
        public static double ToDouble(this string value)
        {
            double result;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        /// <summary>
        /// Parses an invariant-culture integer. A null or blank text (a missing cfg key, or a
        /// runway id without digits) gives 0; any other malformed text throws FormatException.
        /// </summary>
        public static int ToInt(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }

            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses "True" or "False" in any case, as bool.ToString writes them.
        /// </summary>
        public static bool ToBool(this string value)
        {
            return bool.Parse(value);
        }

        /// <summary>
        /// Writes the object as XmlSerializer XML; null gives an empty string.
        /// </summary>
        public static string SerializeToString(this object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads an object written by SerializeToString; a blank text or XML that is not a T gives
        /// the default of T.
        /// </summary>
        public static T DeSerializeFromString<T>(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }

            try
            {
                using (var reader = new StringReader(value))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return default(T);
            }
        }
    }
}
