using System;
using System.Linq;
using System.Xml.Linq;
using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.Model.Entities
{
    /// <summary>
    /// One Launch.Addon element of a simulator's dll.xml or exe.xml. The values are read from and
    /// written to the element itself, so elements this class does not name (DLLStartName,
    /// CommandLine, NewConsole, ...) are kept as they are.
    /// </summary>
    public class DllExeEntry : ObservableObject
    {
        public DllExeEntry(XElement element)
        {
            Element = element;
        }

        public XElement Element { get; private set; }

        public const string NamePropertyName = "Name";

        public string Name
        {
            get { return Get("Name"); }
            set { Set(NamePropertyName, "Name", value); }
        }

        public const string DisabledPropertyName = "Disabled";

        public bool Disabled
        {
            // A missing element, or any text other than True in any case, reads as false.
            get { return string.Equals(Get("Disabled"), "True", StringComparison.OrdinalIgnoreCase); }
            set { Set(DisabledPropertyName, "Disabled", value ? "True" : "False"); }
        }

        public const string ManualLoadPropertyName = "ManualLoad";

        public bool ManualLoad
        {
            get { return string.Equals(Get("ManualLoad"), "True", StringComparison.OrdinalIgnoreCase); }
            set { Set(ManualLoadPropertyName, "ManualLoad", value ? "True" : "False"); }
        }

        public const string PathPropertyName = "Path";

        public string Path
        {
            get { return Get("Path"); }
            set { Set(PathPropertyName, "Path", value); }
        }

        private string Get(string name)
        {
            // A missing child reads as an empty string. When there are duplicates, the first one
            // wins.
            XElement e = Element.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            return e == null ? string.Empty : e.Value.Trim();
        }

        private void Set(string propertyName, string name, string value)
        {
            // The stored text is trimmed before it is compared, so a value that differs only by
            // surrounding whitespace is left alone and raises no change events. Null is written as
            // an empty element.
            if (Get(name) == (value ?? string.Empty))
                return;

            RaisePropertyChanging(propertyName);
            // With a non-null value this adds the child when it is missing instead of removing it.
            Element.SetElementValue(name, value ?? string.Empty);
            RaisePropertyChanged(propertyName);
        }
    }
}
