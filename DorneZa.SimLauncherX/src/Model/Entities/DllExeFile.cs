using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model.Entities
{
    /// <summary>
    /// A simulator's dll.xml or exe.xml (SimBase.Document of type Launch): the Launch.Addon
    /// entries the simulator loads or starts. A missing file is an empty list; a file that is no
    /// SimBase.Document is not valid and is never written.
    /// </summary>
    public class DllExeFile : ObservableINotifyDataErrorInfoObject
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const string AddonElementName = "Launch.Addon";

        private XDocument document;

        public DllExeFile(Profile profile, bool isDllXml)
        {
            Profile = profile;
            IsDllXml = isDllXml;
            Path = isDllXml ? profile.DllXml : profile.ExeXml;
            Load();
        }

        public Profile Profile { get; private set; }

        public bool IsDllXml { get; private set; }

        public string Path { get; private set; }

        public bool IsValid { get; private set; }

        public ObservableCollection<DllExeEntry> Entries { get; private set; } = new ObservableCollection<DllExeEntry>();

        public const string IsDirtyPropertyName = "IsDirty";
        private bool isDirty = false;

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                if (isDirty == value)
                    return;

                RaisePropertyChanging(IsDirtyPropertyName);
                isDirty = value;
                RaisePropertyChanged(IsDirtyPropertyName);
                Messenger.Default.Send(new DllExeFileDirtyChangedMessage(this, isDirty));
            }
        }

        /// <summary>
        /// Entries that name the same file (paths compared without case).
        /// </summary>
        public bool HasDuplicates
        {
            get { return Entries.GroupBy(x => x.Path.ToLower()).Any(x => x.Count() > 1); }
        }

        public void Load()
        {
            foreach (DllExeEntry entry in Entries)
            {
                entry.PropertyChanged -= EntryPropertyChanged;
            }
            Entries.Clear();
            IsValid = false;

            try
            {
                if (File.Exists(Path))
                {
                    document = XDocument.Load(Path);
                }
                else
                {
                    document = new XDocument(new XElement("SimBase.Document", new XAttribute("Type", "Launch"), new XAttribute("version", "1,0"),
                        new XElement("Descr", "Launch"),
                        new XElement("Filename", IsDllXml ? "dll.xml" : "exe.xml")));
                }
                IsValid = document.Root.Name.LocalName == "SimBase.Document";
            }
            catch (Exception e)
            {
                logger.Trace($"Unable to load {Path}", e);
            }

            if (IsValid)
            {
                foreach (XElement element in document.Root.Elements().Where(x => x.Name.LocalName == AddonElementName))
                {
                    Add(new DllExeEntry(element));
                }
            }
            IsDirty = false;
            Validate();
        }

        public void Save()
        {
            if (!IsValid)
                return;

            document.Save(Path);
            IsDirty = false;
        }

        public void Save(string fileName)
        {
            Path = fileName;
            Save();
        }

        public bool EntryExists(DllExeEntry entry)
        {
            return Entries.Any(x => string.Equals(x.Path, entry.Path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds an entry for an add-on file, named after the file. Returns null when an entry for
        /// that file exists already.
        /// </summary>
        public DllExeEntry AddNewEntry(string fileName)
        {
            return AddNewEntry(new DllExeEntry(new XElement(AddonElementName,
                new XElement("Name", System.IO.Path.GetFileNameWithoutExtension(fileName)),
                new XElement("Disabled", "False"),
                new XElement("ManualLoad", "False"),
                new XElement("Path", fileName))));
        }

        /// <summary>
        /// Adds a copy of an entry (of this or another file). Returns null when an entry for the
        /// same path exists already.
        /// </summary>
        public DllExeEntry AddNewEntry(DllExeEntry entry)
        {
            if (!IsValid || EntryExists(entry))
                return null;

            DllExeEntry newEntry = new DllExeEntry(new XElement(entry.Element));
            document.Root.Add(newEntry.Element);
            Add(newEntry);
            Changed();
            return newEntry;
        }

        public void EditPath(DllExeEntry entry, string newPath)
        {
            if (entry == null)
                return;

            entry.Path = newPath;
        }

        public void DeleteEntry(DllExeEntry entry)
        {
            if (entry == null || !Entries.Contains(entry))
                return;

            entry.PropertyChanged -= EntryPropertyChanged;
            entry.Element.Remove();
            Entries.Remove(entry);
            Changed();
        }

        /// <summary>
        /// Deletes every entry whose path an earlier entry has already.
        /// </summary>
        public void FixDuplicates()
        {
            foreach (DllExeEntry entry in Entries.GroupBy(x => x.Path.ToLower()).SelectMany(x => x.Skip(1)).ToList())
            {
                DeleteEntry(entry);
            }
        }

        /// <summary>
        /// Writes paths on a network share as local paths, and paths inside the simulator's
        /// folder relative to it, the form of the simulator's own entries.
        /// </summary>
        public void NormalizePaths()
        {
            string simPath = Profile.SimPath.TrimEnd('\\', '/') + "\\";
            foreach (DllExeEntry entry in Entries)
            {
                string path = entry.Path;
                if (path.StartsWith(@"\\") && !string.IsNullOrEmpty(path.FromUnc()))
                {
                    path = path.FromUnc();
                }
                if (path.StartsWith(simPath, StringComparison.OrdinalIgnoreCase))
                {
                    path = path.Substring(simPath.Length);
                }
                entry.Path = path;
            }
        }

        private void Add(DllExeEntry entry)
        {
            entry.PropertyChanged += EntryPropertyChanged;
            Entries.Add(entry);
        }

        private void EntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Changed();
        }

        private void Changed()
        {
            IsDirty = true;
            Validate();
            RaisePropertyChanged(nameof(HasDuplicates));
        }

        private void Validate()
        {
            List<string> errors = new List<string>();
            foreach (DllExeEntry entry in Entries.Where(x => string.IsNullOrWhiteSpace(x.Path)))
            {
                errors.Add($"{entry.Name} has no path");
            }
            SetErrors(nameof(Entries), errors);
        }
    }
}
