using System;
using System.Globalization;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Properties;
using NLog;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Asks the Bing Maps elevation service for the ground elevation of a point. The address is the
    /// BingMapsElevationAddress setting, a format string taking the latitude and the longitude.
    /// </summary>
    public class BingMapsClient
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The ground elevation in metres (the first value of the answer's "elevations" list). A
        /// failed request or an answer without elevations throws.
        /// </summary>
        public async Task<double> GetElevation(Location location)
        {
            var url = string.Format(CultureInfo.InvariantCulture, Settings.Default.BingMapsElevationAddress, location.Latitude, location.Longitude);
            using (var client = new HttpClient { Timeout = new TimeSpan(0, 0, 15) })
            {
                var result = await client.GetStringAsync(url);
                var match = Regex.Match(result, @"""elevations""\s*:\s*\[\s*(-?[0-9.]+)");
                if (!match.Success)
                {
                    logger.Trace("No elevation in answer from {0}", url);
                    throw new InvalidOperationException("No elevation in the answer");
                }

                return double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            }
        }
    }
}
