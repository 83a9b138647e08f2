/*
 * Turns a set of speed bindings into an output between -160 and 160, or 180 otherwise. The
 * airspeed is mapped when its validity flag is set. Otherwise the groundspeed is mapped, but only
 * when the first warning flag is false and the second is true.
 */
using DorneZa.Utilities;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using static DorneZa.Utilities.MathExt;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class AirspeedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double outputvalue = 180;

            if (values == null || !values.Any())
            {
                return outputvalue;
            }

            try
            {
                // Slots are fixed: 0 groundspeed, 1 airspeed, 2 min, 3 max, 4 and 5 warning flags,
                // 6 airspeed flag. A shorter array or a non-matching value such as
                // DependencyProperty.UnsetValue throws, and the result stays 180.
                bool airspeedValid = (bool)values[6];
                double airspeedMin = (double)values[2];
                double airspeedMax = (double)values[3];

                if (airspeedValid)
                {
                    double airspeed = (double)values[1];
                    // With min 0, max 400 and an airspeed of 200 that Limit leaves unchanged, the
                    // result is 200*320/400-160 = 0. Equal min and max give a zero divisor, which
                    // in double arithmetic yields NaN or an infinity instead of an exception.
                    outputvalue = ((Limit(airspeed, airspeedMin, airspeedMax) - airspeedMin) * 320) / (airspeedMax - airspeedMin) - 160;
                    return outputvalue;
                }

                double groundspeed = (double)values[0];
                bool warningAdiruValid = (bool)values[4];
                bool warningAdiruNotAligned = (bool)values[5];

                if (warningAdiruValid || !warningAdiruNotAligned)
                {
                    outputvalue = 180;
                }
                else
                {
                    outputvalue = ((Limit(groundspeed, airspeedMin, airspeedMax) - airspeedMin) * 320) / (airspeedMax - airspeedMin) - 160;
                }
            }
            catch
            {
            }
            return outputvalue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
