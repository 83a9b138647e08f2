using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The launcher tiles of one simulator, the root of SimLauncherX.{FSX|P3D}.Launchentries.xml.
    /// </summary>
    [XmlRoot("LaunchEntries")]
    public class LaunchEntries
    {
        [XmlElement("LaunchEntry")]
        public ObservableCollection<LaunchEntry> Entries { get; set; } = new ObservableCollection<LaunchEntry>();
    }
}
