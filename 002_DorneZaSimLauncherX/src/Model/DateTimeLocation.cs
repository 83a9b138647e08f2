using System;
using DorneZa.Utilities;
using GalaSoft.MvvmLight;
using NLog;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// The date, time and position of a flight. The time is kept in UTC; the simulator's local time
    /// is the UTC time in the time zone nearest to the position, so moving the flight keeps the UTC
    /// time and changes the local time. All times have an Unspecified kind.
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
        private DateTime utcDateTime;
        private TimeZoneInfo timeZoneInfo;
        private double magneticVariation;
        private double indicatedAltitudeFlight;

        /// <summary>
        /// A flight at 0° 0' at the current UTC time.
        /// </summary>
        public DateTimeLocation(Flight parentFlight)
        {
            this.parentFlight = parentFlight;
            this.location = new GeoLocation();
            this.utcDateTime = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
        }

        /// <summary>
        /// A flight at a position with the simulator's local time there (as a flight file holds it).
        /// </summary>
        public DateTimeLocation(DateTime simLocal, GeoLocation location, Flight parentFlight)
        {
            this.parentFlight = parentFlight;
            this.location = location;
            this.utcDateTime = this.ToUtc(simLocal);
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
                RaisePropertyChanged(LocalDateTimePropertyName);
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
                return this.utcDateTime;
            }

            set
            {
                this.SetUtc(DateTime.SpecifyKind(value, DateTimeKind.Unspecified));
            }
        }

        /// <summary>
        /// The simulator's local time at the position.
        /// </summary>
        public DateTime LocalDateTime
        {
            get
            {
                return this.ConvertToSimLocal();
            }

            set
            {
                this.SetUtc(this.ToUtc(value));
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

        public DateTime ConvertToSimLocal()
        {
            return DateTime.SpecifyKind(TimeZoneInfo.ConvertTimeFromUtc(this.utcDateTime, this.GetTimeZoneInfo()), DateTimeKind.Unspecified);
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

        private void SetUtc(DateTime value)
        {
            if (this.utcDateTime == value)
            {
                return;
            }

            RaisePropertyChanging(UtcDateTimePropertyName);
            this.utcDateTime = value;
            if (this.parentFlight != null)
            {
                this.parentFlight.IsTimeDirty = true;
            }
            RaisePropertyChanged(UtcDateTimePropertyName);
            RaisePropertyChanged(LocalDateTimePropertyName);
        }

        private DateTime ToUtc(DateTime simLocal)
        {
            simLocal = DateTime.SpecifyKind(simLocal, DateTimeKind.Unspecified);
            return DateTime.SpecifyKind(simLocal - this.GetTimeZoneInfo().GetUtcOffset(simLocal), DateTimeKind.Unspecified);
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
