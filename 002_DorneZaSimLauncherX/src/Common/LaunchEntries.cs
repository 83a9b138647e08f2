using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using NLog;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The launcher tiles of one simulator, the root of SimLauncherX.{FSX|P3D}.Launchentries.xml.
    /// </summary>
    [XmlRoot("LaunchEntries")]
    public class LaunchEntries
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        [XmlElement("LaunchEntry")]
        public ObservableCollection<LaunchEntry> Entries { get; set; } = new ObservableCollection<LaunchEntry>();

        /// <summary>
        /// Reads a launch entries file (LaunchViewModel chooses the file).
        /// </summary>
        public static LaunchEntries Load(string launchEntriesFile)
        {
            XmlSerializer xs = new XmlSerializer(typeof(LaunchEntries));

            try
            {
                // FileShare.ReadWrite lets the file be read even while another handle has it open
                // for writing.
                using (XmlReader xr = XmlReader.Create(File.Open(launchEntriesFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    LaunchEntries le = (LaunchEntries)xs.Deserialize(xr);

                    // First sort, then compress (i.e. make the order 1,2,3,4... from 0,1,4,7)
                    le.Entries = new ObservableCollection<LaunchEntry>(le.Entries.OrderBy(x => x, new CompareLaunchEntries()));
                    // Indices become 0-based and contiguous, for example 0,1,4,7 becomes 0,1,2,3.
                    CompactDisplayIndices(le.Entries);

                    return le;
                }
            }
            catch (Exception e)
            {
                // An unreadable or malformed file gives an empty list. If that empty list is later
                // saved, the file on disk is overwritten.
                logger.Trace($"Unable to read launch entries from {launchEntriesFile}", e);
                return new LaunchEntries();
            }
        }

        public static void CompactDisplayIndices(ObservableCollection<LaunchEntry> entries)
        {
            if (entries == null || entries.Count == 0)
                return;

            int counter = 0;
            // Entries that share a DisplayIndex keep their relative order, because OrderBy is a
            // stable sort.
            foreach (LaunchEntry le in entries.OrderBy(x => x.DisplayIndex))
            {
                le.DisplayIndex = counter;
                counter++;
            }
        }

        /// <summary>
        /// Writes the entries to a launch entries file (LaunchViewModel chooses the file).
        /// </summary>
        public void Save(string launchEntriesFile)
        {
            XmlWriterSettings xwss = new XmlWriterSettings()
            {
                Indent = true,
                NewLineOnAttributes = false,
                NewLineHandling = NewLineHandling.Replace,
                CloseOutput = true,
            };

            XmlSerializer xs = new XmlSerializer(typeof(LaunchEntries));

            try
            {
                // File.Create truncates the existing file before serialising, so a failure partway
                // through can leave it incomplete. CloseOutput makes disposing the writer close
                // the file stream as well.
                using (XmlWriter xw = XmlWriter.Create(File.Create(launchEntriesFile), xwss))
                {
                    xs.Serialize(xw, this);
                }
            }
            catch (Exception e)
            {
                logger.Trace($"Unable to save launch entries to {launchEntriesFile}", e);
            }
        }
    }
}
