/*
 * Turns an enum value into the text of its DescriptionAttribute, falling back to the value's name.
 */
using System;
using System.ComponentModel;

namespace DorneZa.Utilities
{
    public static class EnumExtensions
    {
        public static string ToDescription(this Enum value)
        {
            try
            {
                if (value == null)
                {
                    return string.Empty;
                }
                // Combined flag values and numbers with no named member have no matching field, so
                // this lookup throws and the catch returns an empty string.
                var attribs = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                return (attribs.Length > 0) ? attribs[0].Description : value.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
