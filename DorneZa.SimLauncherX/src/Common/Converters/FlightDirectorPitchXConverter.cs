/*
 * Reads pitch, two warning flags and a pitch maximum from slots 0 to 3. It returns 0 for an empty
 * array or a failed cast, and -146 when the first flag is true or the second is false. Otherwise
 * it returns an arcsine-cosine formula of the pitch's distance from the maximum.
 */
using DorneZa.Utilities;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Converters
{
    /// <summary>
    /// Converts a degree value in the corresponding horizontal pixels where the rectangle needs to move to.
    /// </summary>
    public class FlightDirectorPitchXConverter : IMultiValueConverter
    {
        public FlightDirectorPitchXConverter()
        {
            
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double outputvalue = 0;

            if (values == null || !values.Any())
            {
                return outputvalue;
            }

            try
            {
                double pitch = (double)values[0];
                bool warningAdiruValid = (bool)values[1];
                bool warningAdiruNotAligned = (bool)values[2];
                double pitchMaxValue = (double)values[3];

                if (warningAdiruValid || !warningAdiruNotAligned)
                {
                    outputvalue = -146;
                }
                else
                {
                    // The sine argument is the distance from pitchMaxValue scaled by 2/98. A pitch
                    // equal to pitchMaxValue gives arcsine of 0 and 98*(cos 0 - 1) = 0. The
                    // argument leaves the arcsine range -1..1 once the two differ by more than 49.
                    outputvalue = 98 * (MathExt.CosD(MathExt.AsinD(2 * (pitchMaxValue - pitch) / 98)) - 1);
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
