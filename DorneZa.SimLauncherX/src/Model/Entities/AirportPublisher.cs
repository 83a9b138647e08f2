/*
 * Holds one airport publisher: a name, a display name, icon colours and the ICAO ids of its
 * airports, raising change notifications around each setter and validating the name through the
 * error-info base class. The Name setter drives DisplayName and validation. Airports is the list
 * that gets serialized, while FullAirports resolves those ids to Airport records on demand. Clone
 * gives a copy whose id list can be edited without touching the original.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using DorneZa.SimLauncherX.Common;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using DorneZa.SimLauncherX.Model.Services;

namespace DorneZa.SimLauncherX.Model.Entities
{
    public class AirportPublisher : ObservableINotifyDataErrorInfoObject
    {
        public const string NamePropertyName = "Name";
        private string name = string.Empty;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name == value)
                {
                    return;
                }

                // Changing fires before the field is written, and Changed fires after DisplayName
                // and validation have run, so listeners of Name see the derived values already
                // updated.
                RaisePropertyChanging(AirportPublisher.NamePropertyName);

                name = value;

                // The built-in placeholder named "None" shows as blank; any other name, including
                // an empty one, is shown as is.
                this.DisplayName = name == "None" ? string.Empty : name;

                Validate();

                RaisePropertyChanged(AirportPublisher.NamePropertyName);
            }
        }

        public const string DisplayNamePropertyName = "DisplayName";
        private string displayName = string.Empty;
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                if (displayName == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportPublisher.DisplayNamePropertyName);

                displayName = value;

                RaisePropertyChanged(AirportPublisher.DisplayNamePropertyName);
            }
        }

        public const string IconColorPropertyName = "IconColor";
        /// <summary>
        /// The default matches the colour AirportPublishers assigns to its "None" publisher.
        /// </summary>
        private Color iconColor = Color.FromRgb(6, 57, 242);
        public Color IconColor
        {
            get
            {
                return iconColor;
            }
            set
            {
                if (iconColor == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportPublisher.IconColorPropertyName);

                iconColor = value;

                // Validate checks only the name, so this call refreshes the Name error rather than
                // checking the colour.
                Validate();

                RaisePropertyChanged(AirportPublisher.IconColorPropertyName);
            }
        }

        public const string DefaultIconColorPropertyName = "DefaultIconColor";
        private Color defaultIconColor = Color.FromRgb(6, 57, 242);
        public Color DefaultIconColor
        {
            get
            {
                return defaultIconColor;
            }
            set
            {
                if (defaultIconColor == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportPublisher.DefaultIconColorPropertyName);

                defaultIconColor = value;

                RaisePropertyChanged(AirportPublisher.DefaultIconColorPropertyName);
            }
        }

        public const string IsCustomPublisherPropertyName = "IsCustomPublisher";
        private bool isCustomPublisher = false;
        public bool IsCustomPublisher
        {
            get
            {
                return isCustomPublisher;
            }
            set
            {
                if (isCustomPublisher == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportPublisher.IsCustomPublisherPropertyName);

                isCustomPublisher = value;

                RaisePropertyChanged(AirportPublisher.IsCustomPublisherPropertyName);
            }
        }

        public const string AirportsPropertyName = "Airports";
        private ObservableCollection<string> airports = new ObservableCollection<string>();
        /// <summary>
        /// Serialized as a flat run of IcaoId elements directly inside the publisher element, with
        /// no wrapper element.
        /// </summary>
        [XmlElement("IcaoId")]
        public ObservableCollection<string> Airports
        {
            get
            {
                return airports;
            }
            set
            {
                if (airports == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportPublisher.AirportsPropertyName);

                airports = value;

                RaisePropertyChanged(AirportPublisher.AirportsPropertyName);
            }
        }

        private List<Airport> fullAirports = null;
        [XmlIgnore]
        public List<Airport> FullAirports
        {
            get
            {
                if (fullAirports == null)
                {
                    // The list is built on the first read and kept, so later reads return the same
                    // list even if Airports is changed or replaced. Ids are matched after
                    // lower-casing the database value, so an entry in Airports matches only if it
                    // is stored in lower case. For example, "eham" matches a record with IcaoId
                    // "EHAM", but "EHAM" matches nothing.
                    fullAirports = new List<Airport>(DatabaseService.GetContext().Airports.Where(x => airports.Contains(x.IcaoId.ToLower())).OrderBy(x => x.IcaoId));
                }

                return fullAirports;
            }
        }

        public AirportPublisher()
        {
        }

        private void Validate()
        {
            // Earlier errors are cleared first, so a name that has become valid loses its error; a
            // null, empty or whitespace-only name records one message under Name.
            ClearErrors();

            List<string> errors = new List<string>();

            if (string.IsNullOrWhiteSpace(name))
            {
                errors.Add(string.Format("Name cannot be empty"));
                SetErrors(AirportPublisher.NamePropertyName, errors);
                return;
            }
        }

        public AirportPublisher Clone()
        {
            // MemberwiseClone copies every field as is, so the clone shares the cached
            // fullAirports list with this instance. Only the id collection is rebuilt below,
            // giving the clone its own list to edit.
            AirportPublisher other = this.MemberwiseClone() as AirportPublisher;

            other.airports = new ObservableCollection<string>();
            foreach (string ap in this.airports)
            {
                other.airports.Add(string.Copy(ap));
            }

            return other;
        }
    }
}
