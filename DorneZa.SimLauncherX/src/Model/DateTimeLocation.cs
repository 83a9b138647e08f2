using System;
using DorneZa.SimLauncherX.Messages;
using DorneZa.Utilities;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using NLog;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// The date, time and position of a flight. The time is kept as the simulator's local time, as
    /// a flight file holds it, so moving the flight keeps the local time; UTC is the local time in
    /// the time zone nearest to the position. All times have an Unspecified kind.
    /// </summary>
    public class DateTimeLocation : ObservableObject
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public const string LocationPropertyName = "Location";
        public const string UtcDateTimePropertyName = "UtcDateTime";
        public const string LocalDateTimePropertyName = "LocalDateTime";
        public const string MagneticVariationPropertyName = "MagneticVariation";
        public const string IndicatedAltitudeFlightPropertyName = "IndicatedAltitudeFlight";

        private Flight parentFlight;
        private GeoLocation location;
        private DateTime localDateTime;
        private TimeZoneInfo timeZoneInfo;
        private double magneticVariation;
        private double indicatedAltitudeFlight;

        /// <summary>
        /// A flight at 0° 0' at the current time.
        /// </summary>
        public DateTimeLocation(Flight parentFlight)
        {
            this.parentFlight = parentFlight;
            this.location = new GeoLocation();
            this.localDateTime = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
        }

        /// <summary>
        /// A flight at a position with the simulator's local time there (as a flight file holds it).
        /// </summary>
        public DateTimeLocation(DateTime simLocal, GeoLocation location, Flight parentFlight)
        {
            this.parentFlight = parentFlight;
            this.location = location;
            this.localDateTime = DateTime.SpecifyKind(simLocal, DateTimeKind.Unspecified);
        }

        public GeoLocation Location
        {
            get
            {
                return this.location;
            }

            set
            {
                if (this.location == value)
                {
                    return;
                }

                RaisePropertyChanging(LocationPropertyName);
                this.location = value;
                this.timeZoneInfo = null;
                if (this.parentFlight != null)
                {
                    this.parentFlight.IsPositionDirty = true;
                }
                RaisePropertyChanged(LocationPropertyName);
                RaisePropertyChanged(UtcDateTimePropertyName);
                // The positions the simulator streams for its aircraft move no flight.
                if (!this.IsSimAircraft)
                {
                    Messenger.Default.Send(new LocationChangedMessage(this));
                    Messenger.Default.Send(new UtcChangedMessage(this, this, false));
                }
            }
        }

        public double Latitude
        {
            get { return this.location.Latitude; }
        }

        public double Longitude
        {
            get { return this.location.Longitude; }
        }

        public double AltitudeInFeet
        {
            get { return this.location.AltitudeInFeet; }
        }

        /// <summary>
        /// The altitude the altimeter shows, set from the Kollsman setting of the aircraft.
        /// </summary>
        public double IndicatedAltitudeFlight
        {
            get
            {
                return this.indicatedAltitudeFlight;
            }

            set
            {
                if (this.indicatedAltitudeFlight == value)
                {
                    return;
                }

                RaisePropertyChanging(IndicatedAltitudeFlightPropertyName);
                this.indicatedAltitudeFlight = value;
                RaisePropertyChanged(IndicatedAltitudeFlightPropertyName);
            }
        }

        public DateTime UtcDateTime
        {
            get
            {
                return DateTime.SpecifyKind(this.localDateTime - this.GetTimeZoneInfo().GetUtcOffset(this.localDateTime), DateTimeKind.Unspecified);
            }

            set
            {
                this.SetLocal(TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), this.GetTimeZoneInfo()));
            }
        }

        /// <summary>
        /// The simulator's local time at the position.
        /// </summary>
        public DateTime LocalDateTime
        {
            get
            {
                return this.localDateTime;
            }

            set
            {
                this.SetLocal(value);
            }
        }

        public double MagneticVariation
        {
            get
            {
                return this.magneticVariation;
            }

            set
            {
                if (this.magneticVariation == value)
                {
                    return;
                }

                RaisePropertyChanging(MagneticVariationPropertyName);
                this.magneticVariation = value;
                RaisePropertyChanged(MagneticVariationPropertyName);
            }
        }

        /// <summary>
        /// Takes the magnetic variation of the airport closest to the position.
        /// </summary>
        public void SetMagneticVariation()
        {
            var airport = this.location.ClosestAirport();
            this.MagneticVariation = airport == null ? 0 : airport.MagneticVariation;
        }

        /// <summary>
        /// The time as the simulator's flight file holds it.
        /// </summary>
        public DateTime ConvertToSimLocal()
        {
            return this.localDateTime;
        }

        /// <summary>
        /// A copy with its own position; the parent flight is shared.
        /// </summary>
        public DateTimeLocation Clone()
        {
            var clone = (DateTimeLocation)this.MemberwiseClone();
            clone.location = this.location.Clone();
            return clone;
        }

        private void SetLocal(DateTime value)
        {
            value = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
            if (this.localDateTime == value)
            {
                return;
            }

            RaisePropertyChanging(LocalDateTimePropertyName);
            this.localDateTime = value;
            if (this.parentFlight != null)
            {
                this.parentFlight.IsTimeDirty = true;
            }
            RaisePropertyChanged(UtcDateTimePropertyName);
            RaisePropertyChanged(LocalDateTimePropertyName);
            Messenger.Default.Send(new UtcChangedMessage(this, this, this.IsSimAircraft));
        }

        /// <summary>
        /// Whether this is the position and time of an aircraft the simulator reports.
        /// </summary>
        private bool IsSimAircraft
        {
            get { return this.parentFlight != null && this.parentFlight.Aircraft != null && this.parentFlight.Aircraft.IsSimAircraft; }
        }

        /// <summary>
        /// The zone of the nearest time zone entry in the database; UTC when there is none.
        /// </summary>
        private TimeZoneInfo GetTimeZoneInfo()
        {
            if (this.timeZoneInfo == null)
            {
                try
                {
                    this.timeZoneInfo = TimeZone.GetTimeZoneInfo(this.location.GetTimeZone().Name);
                }
                catch (InvalidOperationException ex)
                {
                    logger.Trace("No time zone for {0}: {1}", this.location, ex.Message);
                    this.timeZoneInfo = TimeZoneInfo.Utc;
                }
            }

            return this.timeZoneInfo;
        }
    }
}
