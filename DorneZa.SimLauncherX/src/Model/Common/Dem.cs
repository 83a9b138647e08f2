using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using NLog;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// The digital elevation model: ground elevation in metres from the SRTM tiles (*.hgt, e.g.
    /// N47W123.hgt) in Documents\SimLauncherX\Dem, and the MEF in feet of a half-degree cell from
    /// the MEF database. Where there is no data the value is 0.
    /// </summary>
    public static class Dem
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static Dictionary<string, string> demFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Finds the tiles of the Dem folder.
        /// </summary>
        public static void SetDemFiles()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX", "Dem");
            var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.EnumerateFiles(folder, "*.hgt"))
                {
                    files[Path.GetFileNameWithoutExtension(file)] = file;
                }
            }
            logger.Trace("{0} DEM files found in {1}", files.Count, folder);
            demFiles = files;
        }

        public static double GetElevation(GeoLocation location)
        {
            return location == null ? 0 : GetElevation(location.Latitude, location.Longitude);
        }

        /// <summary>
        /// The sample nearest to the point in the tile covering it. A tile's first row is its
        /// north edge and its first column its west edge; samples are big-endian 16-bit metres.
        /// </summary>
        public static double GetElevation(double latitude, double longitude)
        {
            var south = (int)Math.Floor(latitude);
            var west = (int)Math.Floor(longitude);
            string file;
            if (!demFiles.TryGetValue(string.Format("{0}{1:00}{2}{3:000}", south < 0 ? "S" : "N", Math.Abs(south), west < 0 ? "W" : "E", Math.Abs(west)), out file))
            {
                return 0;
            }
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    var size = (int)Math.Sqrt(stream.Length / 2);
                    var row = (int)Math.Round((1 - (latitude - south)) * (size - 1));
                    var column = (int)Math.Round((longitude - west) * (size - 1));
                    stream.Seek(((long)row * size + column) * 2, SeekOrigin.Begin);
                    var value = (short)((stream.ReadByte() << 8) | stream.ReadByte());
                    return value == short.MinValue ? 0 : value;
                }
            }
            catch (Exception ex)
            {
                logger.Trace("Unable to read {0}: {1}", file, ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Callers pass the centre of the cell, e.g. 47.25, -122.25.
        /// </summary>
        public static double GetMef(double latitude, double longitude)
        {
            if (!DatabaseService.MefDatabaseAvailable)
            {
                return 0;
            }
            var entry = DatabaseService.GetMefContext().MefEntries.FirstOrDefault(x => x.Latitude == latitude && x.Longitude == longitude);
            return entry == null ? 0 : entry.Altitude;
        }
    }
}
