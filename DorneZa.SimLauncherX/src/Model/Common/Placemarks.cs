using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using NLog;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// The user's placemarks, as stored in Documents\SimLauncherX\SimLauncherX.Placemarks.xml.
    /// </summary>
    public class Placemarks
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public Placemarks()
        {
            PlacemarksCollection = new ObservableCollection<Placemark>();
        }

        public ObservableCollection<Placemark> PlacemarksCollection { get; set; }

        /// <summary>
        /// Writes the collection to the file MapViewModel.LoadPlacemarks reads; a failure is
        /// logged, as a failed read is.
        /// </summary>
        public void Save()
        {
            string placemarksFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.Placemarks.xml");

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(placemarksFile));

                using (TextWriter writer = new StreamWriter(placemarksFile))
                {
                    new XmlSerializer(typeof(Placemarks)).Serialize(writer, this);
                }
            }
            catch (Exception ex)
            {
                logger.Trace(string.Format("Unable to write placemarks to {0}", placemarksFile), ex);
            }
        }
    }
}
