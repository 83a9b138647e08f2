/*
 * Keeps the set of airport publishers for the simulator chosen in SimSettings, persisted as XML in
 * the user's Documents\SimLauncherX folder with one file per simulator (FSX or P3D). Load reads
 * the file into the publishers collection, merges in the built-in publishers whose airport lists
 * are rebuilt from the settings, writes the result back and then derives CustomPublishers. Save
 * serializes this object, keeps the previous file as a .bak, and also runs whenever a
 * PublisherChangedMessage arrives. Both methods need the SimSettings passed to the first
 * constructor; the parameterless one exists for XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Media;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using NLog;

using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;

namespace DorneZa.SimLauncherX.Model.Entities
{
    [XmlRoot("AirportPublishers")]
    public class AirportPublishers : ObservableObject
    {
        static private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        
        private SimSettings simSettings = null;

        private ObservableCollection<AirportPublisher> publishers = new ObservableCollection<AirportPublisher>();
    
        public AirportPublishers(SimSettings simSettings)
        {
            this.simSettings = simSettings;

            // Each PublisherChangedMessage received triggers a full Save; the message contents are
            // ignored.
            Messenger.Default.Register<PublisherChangedMessage>(this, _ => Save());
        }

        // Needed for XML Serialize / Deserialize
        public AirportPublishers()
        {
        }

        [XmlElement("AirportPublisher")]
        public ObservableCollection<AirportPublisher> Publishers
        {
            get
            {
                return publishers;
            }
            set
            {
                // Assigning through this setter also rebuilds CustomPublishers and broadcasts
                // PublishersChangedMessage. Load and AddMainPublishers write the field directly,
                // so they send no message.
                publishers = value;

                // Where is deferred: CustomPublishers enumerates this collection each time it is
                // read, so later additions or IsCustomPublisher changes show up in it.
                // HasCustomPublishers, however, is recomputed only when a new sequence is
                // assigned.
                this.CustomPublishers = publishers == null ? null : publishers.Where(x => x.IsCustomPublisher);

                Messenger.Default.Send(new PublishersChangedMessage(this));
            }
        }

        public const string CustomPublishersPropertyName = "CustomPublishers";
        private IEnumerable<AirportPublisher> customPublishers = null;
        [XmlIgnore]
        public IEnumerable<AirportPublisher> CustomPublishers
        {
            get
            {
                return customPublishers;
            }
            set
            {
                if (customPublishers == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportPublishers.CustomPublishersPropertyName);

                customPublishers = value;

                // The sequence is counted at assignment time and needs more than one match. For
                // example, "None" plus one user publisher gives true, while "None" alone gives
                // false.
                this.HasCustomPublishers = customPublishers != null && customPublishers.Count() > 1;

                RaisePropertyChanged(AirportPublishers.CustomPublishersPropertyName);
            }
        }

        public const string HasCustomPublishersPropertyName = "HasCustomPublishers";
        private bool hasCustomPublishers = false;
        [XmlIgnore]
        public bool HasCustomPublishers
        {
            get
            {
                return hasCustomPublishers;
            }
            set
            {
                if (hasCustomPublishers == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportPublishers.HasCustomPublishersPropertyName);

                hasCustomPublishers = value;

                RaisePropertyChanged(AirportPublishers.HasCustomPublishersPropertyName);
            }
        }

        public void Load()
        {
            // Check if the publishers file exists
            string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), simSettings.Sim == Common.Simulator.FSX ? @"SimLauncherX\SimLauncherX.FSX.AirportPublishers.xml" : @"SimLauncherX\SimLauncherX.P3D.AirportPublishers.xml");
            // With no file, the list starts empty and is filled only by AddMainPublishers below,
            // after which Save creates the file.
            if (!File.Exists(filename))
            {
                publishers = new ObservableCollection<AirportPublisher>();
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AirportPublishers));

                try
                {
                    // FileShare.ReadWrite lets the file be opened while another handle has it open
                    // for writing.
                    using (FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        // Deserializing builds a separate AirportPublishers through the
                        // parameterless constructor. Its items are then appended to this
                        // instance's existing collection rather than replacing it.
                        AirportPublishers loadedPublishers = (AirportPublishers)serializer.Deserialize(reader);

                        if (loadedPublishers != null)
                        {
                            foreach (AirportPublisher airportPublisher in loadedPublishers.Publishers)
                            {
                                publishers.Add(airportPublisher);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any read or parse failure is logged at Trace level and the list restarts
                    // empty, dropping items already appended from a partly read file. The built-in
                    // publishers are still added afterwards.
                    logger.Trace(string.Format("Unable to read airport publishers from {0}", filename), ex);
                    publishers = new ObservableCollection<AirportPublisher>();
                }
            }

            AddMainPublishers();

            // Saving on every load writes the merged list back, so the refreshed built-in airport
            // lists are persisted and the file exists after the first run.
            Save();

            this.CustomPublishers = publishers.Where(x => x.IsCustomPublisher);
        }

        public void Save()
        {
            // Path depends on the activated sim
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX");
            // The simulator check mirrors Load: FSX uses the FSX file, and every other value uses
            // the P3D file.
            string filename = Path.Combine(path, simSettings.Sim == Common.Simulator.FSX ? @"SimLauncherX.FSX.AirportPublishers.xml" : @"SimLauncherX.P3D.AirportPublishers.xml");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineOnAttributes = false;
            settings.NewLineHandling = System.Xml.NewLineHandling.Replace;
            // CloseOutput makes disposing the writer close the stream as well.
            settings.CloseOutput = true;

            XmlSerializer serializer = new XmlSerializer(typeof(AirportPublishers));

            try
            {
                if (File.Exists(filename))
                {
                    // The old file is kept as a backup before it is replaced. For example,
                    // SimLauncherX.FSX.AirportPublishers.xml is copied over
                    // SimLauncherX.FSX.AirportPublishers.bak, overwriting any earlier backup.
                    File.Copy(filename, @Path.Combine(path, Path.GetFileNameWithoutExtension(filename) + @".bak"), true);
                    File.Delete(filename);
                }

                using (FileStream stream = File.Create(filename))
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    serializer.Serialize(writer, this);
                }
            }
            catch (Exception ex)
            {
                // Failures here, including a missing SimLauncherX folder that makes File.Create
                // throw, are logged at Trace level and not rethrown, so callers cannot tell that a
                // save failed.
                logger.Trace(string.Format("Unable to save aircraft publishers to: {0}", filename), ex);
            }
        }

        /// <summary>
        /// Function to check if the primary publishers exist. If not add them.
        /// </summary>
        private void AddMainPublishers()
        {
            if (publishers == null)
            {
                publishers = new ObservableCollection<AirportPublisher>();
            }

            // Existing publishers are found by exact, case-sensitive name. An existing "None"
            // keeps its stored colours and flag, and only a missing one is created, marked as a
            // custom publisher.
            AirportPublisher airportPublisher = publishers.FirstOrDefault(x => x.Name == "None");
            if (airportPublisher == null)
            {
                publishers.Add(new AirportPublisher() { Name = "None", IconColor = Color.FromRgb(6, 57, 242), DefaultIconColor = Color.FromRgb(6, 57, 242), IsCustomPublisher = true});
            }

            // A built-in publisher found in the file keeps its colours, but its airport list is
            // overwritten from the settings on every load, so ids stored for it in the file are
            // replaced. For ORBX, the comma-separated values of every FtxAirports entry are
            // flattened: values "a,b" and "b,c" give a, b, c.
            airportPublisher = publishers.FirstOrDefault(x => x.Name == "ORBX");
            if( airportPublisher == null)
            {
                airportPublisher = new AirportPublisher() { Name = "ORBX", IconColor = Color.FromRgb(70, 220, 25), DefaultIconColor = Color.FromRgb(70, 220, 25)};
                publishers.Add(airportPublisher);
            }

            // Assign to ORBX all active ORBX airports
            airportPublisher.Airports = new ObservableCollection<string>(simSettings.FtxAirports.SelectMany(x => x.Value.Split(',')).Distinct().OrderBy(x => x));

            airportPublisher = publishers.FirstOrDefault(x => x.Name == "OZx");
            if (airportPublisher == null)
            {
                airportPublisher = new AirportPublisher() { Name = "OZx", IconColor = Color.FromRgb(167, 117, 7), DefaultIconColor = Color.FromRgb(167, 117, 7)};
                publishers.Add(airportPublisher);
            }

            // Assign to OZx all active OZx airports
            airportPublisher.Airports = new ObservableCollection<string>(simSettings.OZxAirports.Split(',').Distinct().OrderBy(x => x));

            // Aerosoft takes the keys of its settings collection, while OZx, FsAddon, FsDreamTeam
            // and NL2000 each split one comma-separated string. Distinct followed by OrderBy
            // removes repeats and sorts each list.
            airportPublisher = publishers.FirstOrDefault(x => x.Name == "Aerosoft");
            if (airportPublisher == null)
            {
                airportPublisher = new AirportPublisher() { Name = "Aerosoft", IconColor = Color.FromRgb(182, 40, 193), DefaultIconColor = Color.FromRgb(182, 40, 193)};
                publishers.Add(airportPublisher);
            }

            // Assign to Aerosoft all active Aerosoft airports
            airportPublisher.Airports = new ObservableCollection<string>(simSettings.AerosoftAirports.Select(x => x.Key).Distinct().OrderBy(x => x));

            airportPublisher = publishers.FirstOrDefault(x => x.Name == "FsAddon");
            if (airportPublisher == null)
            {
                airportPublisher = new AirportPublisher() { Name = "FsAddon", IconColor = Color.FromRgb(238, 13, 13), DefaultIconColor = Color.FromRgb(238, 13, 13)};
                publishers.Add(airportPublisher);
            }

            // Assign to FsAddon all active FsAddon airports
            airportPublisher.Airports = new ObservableCollection<string>(simSettings.FSAddonAirports.Split(',').Distinct().OrderBy(x => x));

            airportPublisher = publishers.FirstOrDefault(x => x.Name == "FsDreamTeam");
            if (airportPublisher == null)
            {
                airportPublisher = new AirportPublisher() { Name = "FsDreamTeam", IconColor = Color.FromRgb(250, 247, 7), DefaultIconColor = Color.FromRgb(250, 247, 7)};
                publishers.Add(airportPublisher);
            }

            // Assign to FsdreamTeam all active FsdreamTeam airports
            airportPublisher.Airports = new ObservableCollection<string>(simSettings.FsdtAirports.Split(',').Distinct().OrderBy(x => x));

            airportPublisher = publishers.FirstOrDefault(x => x.Name == "NL2000");
            if (airportPublisher == null)
            {
                airportPublisher = new AirportPublisher() { Name = "NL2000", IconColor=  Colors.Orange, DefaultIconColor = Colors.Orange };
                publishers.Add(airportPublisher);
            }

            // Assign to NL2000 all active NL2000 airports
            airportPublisher.Airports = new ObservableCollection<string>(simSettings.NL2000Airports.Split(',').Distinct().OrderBy(x => x));

            if (publishers.Count > 0)
            {
                // The result is a new collection sorted by Name with the default string comparer.
                // This is the collection Save writes out and the one CustomPublishers is later
                // built from.
                publishers = new ObservableCollection<AirportPublisher>(publishers.OrderBy(x => x.Name));
            }
        }

        public AirportPublishers Clone()
        {
            // MemberwiseClone runs no constructor, so the clone registers for no messages. It also
            // shares simSettings and the customPublishers sequence, which still enumerates this
            // instance's collection. Only publishers is rebuilt, with each item cloned through
            // AirportPublisher.Clone.
            AirportPublishers other = this.MemberwiseClone() as AirportPublishers;

            other.publishers = new ObservableCollection<AirportPublisher>();
            foreach (AirportPublisher other2 in this.publishers)
            {
                other.publishers.Add(other2.Clone());
            }

            return other;
        }
    }
}
