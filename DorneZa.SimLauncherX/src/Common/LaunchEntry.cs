using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using DorneZa.SimLauncherX.Messages;
using DorneZa.Utilities;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// A launcher tile: a program of this machine to start (Program), or a machine to wake with a
    /// wake-on-LAN packet (Machine). Process is the program's path; for a machine it is a path on
    /// that machine (e.g. its share), which tells whether the machine is online, the way a
    /// profile's SimPath does for the simulator machine.
    /// </summary>
    public class LaunchEntry : ObservableObject
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The process the last Start started.
        /// </summary>
        private System.Diagnostics.Process process;

        public LaunchEntry()
        {
        }

        public const string GuidPropertyName = "Guid";
        private Guid guid = Guid.NewGuid();

        public Guid Guid
        {
            get { return guid; }
            set { Set(GuidPropertyName, ref guid, value); }
        }

        public const string NamePropertyName = "Name";
        private string name = string.Empty;

        public string Name
        {
            get { return name; }
            set { Set(NamePropertyName, ref name, value); }
        }

        public const string ProcessPropertyName = "Process";
        private string processPath = string.Empty;

        public string Process
        {
            get { return processPath; }
            set { Set(ProcessPropertyName, ref processPath, value); }
        }

        public const string IconFilePropertyName = "IconFile";
        private string iconFile = string.Empty;

        public string IconFile
        {
            get { return iconFile; }
            set { Set(IconFilePropertyName, ref iconFile, value); }
        }

        public const string MacAddressPropertyName = "MacAddress";
        private string macAddress = string.Empty;

        public string MacAddress
        {
            get { return macAddress; }
            set { Set(MacAddressPropertyName, ref macAddress, value); }
        }

        public const string TypePropertyName = "Type";
        private LaunchEntryTypes type = LaunchEntryTypes.Program;

        public LaunchEntryTypes Type
        {
            get { return type; }
            set { Set(TypePropertyName, ref type, value); }
        }

        public const string RunAfterLaunchPropertyName = "RunAfterLaunch";
        private RunAfterLaunchTypes runAfterLaunch = RunAfterLaunchTypes.DoNotRun;

        public RunAfterLaunchTypes RunAfterLaunch
        {
            get { return runAfterLaunch; }
            set { Set(RunAfterLaunchPropertyName, ref runAfterLaunch, value); }
        }

        public const string TileTypePropertyName = "TileType";
        private TileType tileType = TileType.Single;

        public TileType TileType
        {
            get { return tileType; }
            set { Set(TileTypePropertyName, ref tileType, value); }
        }

        public const string DisplayIndexPropertyName = "DisplayIndex";
        private int displayIndex = 0;

        public int DisplayIndex
        {
            get { return displayIndex; }
            set { Set(DisplayIndexPropertyName, ref displayIndex, value); }
        }

        public const string IsRunningPropertyName = "IsRunning";

        /// <summary>
        /// A program entry whose program runs (started by this entry or otherwise).
        /// </summary>
        [XmlIgnore]
        public bool IsRunning
        {
            get
            {
                if (type != LaunchEntryTypes.Program || string.IsNullOrWhiteSpace(processPath))
                    return false;

                if (process != null && !process.HasExited)
                    return true;

                return System.Diagnostics.Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(processPath)).Any();
            }
        }

        public const string IsConnectedPropertyName = "IsConnected";

        /// <summary>
        /// A local path is connected; a path on another machine when that machine answers.
        /// </summary>
        [XmlIgnore]
        public bool IsConnected
        {
            get
            {
                try
                {
                    return Task.Run(() => processPath.IsConnected()).Result;
                }
                catch (Exception e)
                {
                    logger.Trace($"Unable to reach {processPath}", e);
                    return false;
                }
            }
        }

        private ICommand startCommand;

        [XmlIgnore]
        public ICommand StartCommand
        {
            get { return startCommand ?? (startCommand = new RelayCommand(Start, IsValid)); }
        }

        /// <summary>
        /// Starts the program in its own folder, or sends the machine its wake-up call.
        /// </summary>
        public void Start()
        {
            try
            {
                if (type == LaunchEntryTypes.Machine)
                {
                    using (WOLClass wol = new WOLClass())
                    {
                        wol.WakeUp(macAddress);
                    }
                    logger.Trace("Wake up call sent to {0} ({1})", name, macAddress);
                }
                else
                {
                    process = System.Diagnostics.Process.Start(new ProcessStartInfo(processPath) { WorkingDirectory = System.IO.Path.GetDirectoryName(processPath) });
                    if (process != null)
                    {
                        process.EnableRaisingEvents = true;
                        process.Exited += (s, e) => RaisePropertyChanged(IsRunningPropertyName);
                    }
                    logger.Trace("{0} started", processPath);
                    RaisePropertyChanged(IsRunningPropertyName);
                }
            }
            catch (Exception e)
            {
                logger.Trace($"Unable to start {name}", e);
            }
        }

        public bool IsValid()
        {
            return type == LaunchEntryTypes.Machine ? !string.IsNullOrWhiteSpace(macAddress) && macAddress.IsMacAddress() : !string.IsNullOrWhiteSpace(processPath);
        }

        public LaunchEntry Clone()
        {
            LaunchEntry clone = new LaunchEntry() { Guid = guid, DisplayIndex = displayIndex, TileType = tileType };
            clone.CopyValues(this);
            return clone;
        }

        /// <summary>
        /// Takes the edited values of another entry (its clone). A change of type gives the tile
        /// its new size, which the launch view hears of through TileTypeChangedMessage.
        /// </summary>
        public void UpdateFrom(LaunchEntry entry)
        {
            CopyValues(entry);
            TileType newTileType = (type == LaunchEntryTypes.Machine) ? TileType.Double : TileType.Single;
            if (newTileType != tileType)
            {
                TileType = newTileType;
                Messenger.Default.Send(new TileTypeChangedMessage(this, this, tileType));
            }
        }

        private void CopyValues(LaunchEntry entry)
        {
            Name = entry.Name;
            Process = entry.Process;
            IconFile = entry.IconFile;
            MacAddress = entry.MacAddress;
            Type = entry.Type;
            RunAfterLaunch = entry.RunAfterLaunch;
        }
    }
}
