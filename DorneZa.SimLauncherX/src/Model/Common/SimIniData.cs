#region

using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DorneZa.Utilities.IniParser;
using IniParser.Model;
using NLog;

#endregion

// ReSharper disable CheckNamespace

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// A simulator INI file (.FLT, fsx.cfg / Prepar3D.cfg, scenery.cfg, aircraft.cfg, Cameras.cfg,
    /// camera files) or a Prepar3D v2 .fxml flight, which holds the same sections and keys as XML.
    /// Values are read and written in the simulator's formats. Keys and sections the program does
    /// not touch are written back as they were read.
    /// </summary>
    public class SimIniData
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private static readonly Regex LeadingNumber = new Regex(@"^[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");

        private readonly string path;
        private readonly string commentDelimiter = string.Empty;
        private XDocument xmlDocument;

        public SimIniData()
        {
            this.IniData = new IniDataCaseInsensitive();
            this.Errors = new Collection<string>();
        }

        public SimIniData(string path)
            : this(path, string.Empty)
        {
        }

        /// <summary>
        /// Reads the file. A missing or unreadable file leaves the data empty and the reason in
        /// Errors.
        /// </summary>
        public SimIniData(string path, string commentDelimiter)
            : this()
        {
            this.path = path;
            this.commentDelimiter = commentDelimiter;
            if (!File.Exists(path))
            {
                this.Errors.Add(string.Format("File {0} does not exist", path));
                return;
            }
            try
            {
                if (IsXml(path))
                {
                    this.ReadXml();
                }
                else
                {
                    this.IniData = new FileIniParser(commentDelimiter).ReadFile(path, Encoding.Default);
                }
            }
            catch (Exception ex)
            {
                logger.Trace("Unable to read {0}: {1}", path, ex.Message);
                this.IniData = new IniDataCaseInsensitive();
                this.Errors.Add(string.Format("File {0} could not be read: {1}", path, ex.Message));
            }
        }

        public IniData IniData { get; private set; }

        public SectionDataCollection Sections
        {
            get { return this.IniData.Sections; }
        }

        public Collection<string> Errors { get; private set; }

        public bool HasErrors
        {
            get { return this.Errors.Count > 0; }
        }

        /// <summary>
        /// A missing section or key reads as default(T), a missing string as "". Numbers use the
        /// invariant culture and, like the simulator, only their leading number counts
        /// ("2550 // pounds" is 2550); booleans are True/False or a number (0 is false).
        /// </summary>
        public T Read<T>(string section, string key)
        {
            var keys = this.Sections[section];
            return ConvertValue<T>(keys == null ? null : keys[key]);
        }

        /// <summary>
        /// Sets the key, adding it and its section when missing.
        /// </summary>
        public void Write<T>(string section, string key, T value)
        {
            if (!this.Sections.ContainsSection(section))
            {
                this.Sections.AddSection(section);
            }
            this.Sections[section][key] = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        public static T IniRead<T>(string file, string section, string key, string commentDelimiter)
        {
            return new SimIniData(file, commentDelimiter).Read<T>(section, key);
        }

        public static string IniRead(string file, string section, string key, string commentDelimiter)
        {
            return IniRead<string>(file, section, key, commentDelimiter);
        }

        /// <summary>
        /// Sets one key in the file, creating the file when missing. A file that exists but can
        /// not be read is left alone.
        /// </summary>
        public static void IniWrite<T>(string file, string section, string key, T value, string commentDelimiter = "")
        {
            var data = new SimIniData(file, commentDelimiter);
            if (data.HasErrors && File.Exists(file))
            {
                logger.Trace("Unable to write {0}/{1} to {2}", section, key, file);
                return;
            }
            data.Write(section, key, value);
            data.Save(false, commentDelimiter);
        }

        public void Save()
        {
            this.Save(false, this.commentDelimiter);
        }

        public void Save(bool makeBackup, string commentDelimiter)
        {
            this.Save(this.path, makeBackup, commentDelimiter);
        }

        /// <summary>
        /// Writes to fileName in the form its extension gives: XML for ".fxml", INI otherwise.
        /// </summary>
        public void Save(string fileName, bool makeBackup, string commentDelimiter)
        {
            if (IsXml(fileName))
            {
                this.SaveXml(fileName, makeBackup);
            }
            else
            {
                this.SaveFlt(fileName, makeBackup, commentDelimiter);
            }
        }

        public void SaveFlt(string fileName, bool makeBackup, string commentDelimiter)
        {
            new FileIniParser(commentDelimiter).SaveFile(fileName, this.IniData, makeBackup);
        }

        /// <summary>
        /// Writes the sections as a Prepar3D v2 flight: SimBase.Document / Flight.Sections /
        /// Section Name= / Property Name= Value=. A document read from XML keeps its other elements.
        /// </summary>
        public void SaveXml(string fileName, bool makeBackup)
        {
            var document = this.xmlDocument != null
                ? new XDocument(this.xmlDocument)
                : new XDocument(
                    new XDeclaration("1.0", "UTF-8", null),
                    new XElement("SimBase.Document",
                        new XAttribute("Type", "AceXML"),
                        new XAttribute("version", "1,0"),
                        new XElement("Descr", "AceXML Document")));
            var flightSections = document.Root.Element("Flight.Sections");
            if (flightSections == null)
            {
                flightSections = new XElement("Flight.Sections");
                document.Root.Add(flightSections);
            }
            flightSections.RemoveNodes();
            foreach (var section in this.Sections)
            {
                flightSections.Add(new XElement("Section",
                    new XAttribute("Name", section.SectionName),
                    section.Keys.Select(k => new XElement("Property", new XAttribute("Name", k.KeyName), new XAttribute("Value", k.Value ?? string.Empty)))));
            }
            if (makeBackup)
            {
                FileIniParser.BackupFile(fileName);
            }
            document.Save(fileName);
        }

        private void ReadXml()
        {
            this.xmlDocument = XDocument.Load(this.path);
            foreach (var section in this.xmlDocument.Descendants("Section"))
            {
                var name = (string)section.Attribute("Name");
                this.Sections.AddSection(name);
                var keys = this.Sections[name];
                foreach (var property in section.Elements("Property"))
                {
                    keys.AddKey((string)property.Attribute("Name"), (string)property.Attribute("Value") ?? string.Empty);
                }
            }
        }

        private static bool IsXml(string fileName)
        {
            return Path.GetExtension(fileName).ToLower().EndsWith("xml");
        }

        private static T ConvertValue<T>(string value)
        {
            var type = typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)(value ?? string.Empty);
            }
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }
            value = value.Trim();
            bool flag;
            if (type == typeof(bool) && bool.TryParse(value, out flag))
            {
                return (T)(object)flag;
            }
            if (type.IsEnum)
            {
                try
                {
                    return (T)Enum.Parse(type, value, true);
                }
                catch (ArgumentException)
                {
                    return default(T);
                }
            }
            var number = LeadingNumber.Match(value);
            if (!number.Success)
            {
                return default(T);
            }
            var result = double.Parse(number.Value, CultureInfo.InvariantCulture);
            if (type == typeof(bool))
            {
                return (T)(object)(result != 0);
            }
            return (T)Convert.ChangeType(result, type, CultureInfo.InvariantCulture);
        }
    }
}
