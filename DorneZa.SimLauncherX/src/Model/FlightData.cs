/*
 * Holds one flight's editable attitude, body-axis velocities, speeds, wind and time values as
 * notifying properties, and reads them from and writes them to the "SimVars.0" and date-time
 * sections of a SimIniData file. Attitude and velocity are coupled: when the parent flight's
 * aircraft is present and not a sim aircraft, setting Pitch, Bank, VerticalSpeed or
 * IndicatedAirspeedFlight rewrites the body-axis velocities so the other derived values stay in
 * step, then recomputes GroundSpeed, and GroundSpeed in turn recomputes DeltaHeadingRate. Private
 * setting* flags are raised around nested setter calls so these setters don't feed changes back
 * into each other. Most setters also mark the parent flight's position dirty, so parentFlight must
 * be assigned before they run.
 */
using GalaSoft.MvvmLight;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;
using System;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Velocities are stored as X and Z in knots, Y in feet per minute and the P, B and H rates in
    /// degrees; the constructor and Save convert to and from the raw units in the file.
    /// </summary>
    public class FlightData : ObservableObject
    {
        #region Constants

        /// <summary>
        /// Multiplying a feet-per-second value by this gives knots; the constructor applies it to
        /// the X and Z velocities read from the file, and Save divides by it.
        /// </summary>
        private const Double FeetPerSecondToKnots = 0.592483361092276;
        /// <summary>
        /// Equals FeetPerSecondToKnots divided by 60, so it turns the feet-per-minute Y velocity
        /// and vertical speed into knots; dividing a knot value by it gives feet per minute.
        /// </summary>
        private const Double FeetPerMinuteToKnots = 0.009874722684871266;
        /// <summary>
        /// Equals 180 divided by pi; the three rotation rates are multiplied by it on load and
        /// divided by it on save.
        /// </summary>
        private const Double RadiansToDegrees = 57.29577951308232;

        #endregion

        #region Member variables

        /// <summary>
        /// The owning flight: its Aircraft decides whether the coupled recalculations run, and most
        /// setters set its IsPositionDirty flag.
        /// </summary>
        private Flight parentFlight;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a default state: a default DateTimeLocation for the parent flight, level
        /// attitude, zero velocities and on the ground; GroundSpeed and VerticalSpeed keep their
        /// zero field defaults.
        /// </summary>
        public FlightData( Flight parentFlight )
        {
            this.parentFlight = parentFlight;

            this.dateTimeLocation = new DateTimeLocation( this.parentFlight );

            this.pitch = 0;
            this.bank = 0;
            this.heading = 0;
            this.track = 0;
            this.pVelBodyAxis = 0;
            this.bVelBodyAxis = 0;
            this.hVelBodyAxis = 0;
            this.xVelBodyAxis = 0;
            this.yVelBodyAxis = 0;
            this.zVelBodyAxis = 0;
            this.simOnGround = true;
            // Same value as the field initializer of onPlatformHeight.
            this.onPlatformHeight = -9.999999999e9;
        }

        /// <summary>
        /// Loads the state from the "SimVars.0" and "datetimeseason" sections, converting raw file
        /// units to the units the properties use and deriving ground speed, vertical speed,
        /// indicated airspeed and heading rate from them.
        /// </summary>
        public FlightData( SimIniData iniData, Flight parentFlight )
        {
            this.parentFlight = parentFlight;

            // Latitude, longitude and altitude are passed to GeoLocation as the strings read from
            // the file.
            GeoLocation location = new GeoLocation( iniData.Read<String>("SimVars.0", "Latitude"),
                                                    iniData.Read<String>("SimVars.0", "Longitude"),
                                                    iniData.Read<String>("SimVars.0", "Altitude") );

            Int32 year = iniData.Read<Int32>("datetimeseason", "Year");
            // A stored year of 0 falls back to the current year.
            if ( year == 0 ) year = DateTime.Now.Year;

            // Day is 1-based: starting on the first of January and adding Day - 1 days means Day 1
            // adds nothing; Hours and Minutes are then added on top, and seconds are not read.
            DateTime dt = new DateTime(year, 1, 1);
            dt = dt.AddDays( iniData.Read<Int32>("datetimeseason", "Day") - 1 );
            dt = dt.AddHours( iniData.Read<Int32>("datetimeseason", "Hours") );
            dt = dt.AddMinutes( iniData.Read<Int32>("datetimeseason", "Minutes") );
            DateTime.SpecifyKind( dt, DateTimeKind.Unspecified );

            // The DateTimeLocation must exist before the airspeed and heading-rate lines below,
            // since they read its altitude and latitude.
            this.dateTimeLocation = new DateTimeLocation( dt, location, this.parentFlight );

            // Pitch and bank are written straight to the fields, skipping the setters' coupling
            // and dead bands.
            this.pitch = iniData.Read<Double>("SimVars.0", FlightData.PitchPropertyName);
            this.bank = iniData.Read<Double>("SimVars.0", FlightData.BankPropertyName);
            // Wraps the heading into 0..360 and clamps the result: 370 gives 10 and -10 gives 350.
            this.heading = Math.Max( Math.Min( 360, (iniData.Read<Double>("SimVars.0", FlightData.HeadingPropertyName) + 360) % 360 ), 0 );
            this.track = 0;
            // Rotation rates are read in radians and stored in degrees.
            this.pVelBodyAxis = iniData.Read<Double>("SimVars.0", FlightData.PVelBodyAxisPropertyName) * RadiansToDegrees;
            this.bVelBodyAxis = iniData.Read<Double>("SimVars.0", FlightData.BVelBodyAxisPropertyName) * RadiansToDegrees;
            this.hVelBodyAxis = iniData.Read<Double>("SimVars.0", FlightData.HVelBodyAxisPropertyName) * RadiansToDegrees;
            // X and Z are read in feet per second and stored in knots: 100 ft/s becomes about
            // 59.25 knots.
            this.xVelBodyAxis = FeetPerSecondToKnots * iniData.Read<Double>("SimVars.0", FlightData.XVelBodyAxisPropertyName);
            // Y is read in feet per second and multiplied by 60, so it is stored in feet per
            // minute.
            this.yVelBodyAxis = 60 * iniData.Read<Double>("SimVars.0", FlightData.YVelBodyAxisPropertyName);
            this.zVelBodyAxis = FeetPerSecondToKnots * iniData.Read<Double>("SimVars.0", FlightData.ZVelBodyAxisPropertyName);

            // Ground speed is the length of a two-component vector built from the body velocities,
            // attitude-adjusted with Y converted to knots. Level flight reduces it to sqrt(x² +
            // z²): x = 0 and z = 100 gives 100 knots.
            this.groundSpeed = Math.Sqrt( Math.Pow( (this.xVelBodyAxis * MathExt.CosD(this.bank) - (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.bank))), 2 ) +
                                          Math.Pow( (this.zVelBodyAxis * MathExt.CosD(this.pitch) + (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.pitch))), 2 ) );
            // Vertical speed in feet per minute: the X and Z terms are in knots and divided by
            // FeetPerMinuteToKnots, while the Y term is already in feet per minute. The
            // VerticalSpeed and IndicatedAirspeedFlight setters adjust velocities against this
            // same formula.
            this.verticalSpeed = -this.xVelBodyAxis * MathExt.CosD(this.pitch) * MathExt.SinD(this.bank) / FeetPerMinuteToKnots +
                                 this.yVelBodyAxis * MathExt.CosD(this.pitch) * MathExt.CosD(this.bank) +
                                 -this.zVelBodyAxis * MathExt.SinD(this.pitch) * MathExt.CosD(this.bank) / FeetPerMinuteToKnots;

            // Indicated airspeed scales Z by the square root of density at altitude over sea-level
            // density. At 10,000 ft the ratio is about 0.7385, its root about 0.859, so 150 knots
            // of Z shows about 129.
            this.indicatedAirspeedFlight = this.zVelBodyAxis * Math.Sqrt( (this.GetRho( this.dateTimeLocation.AltitudeInFeet )) / this.GetRho( 0 ) );
            // Zero when ground speed rounds to 0.0; the fixed 861.7 when the cosine of bank rounds
            // to 0.0, i.e. bank within about 3 degrees of ±90; otherwise the bank and latitude
            // formula, which is zero at zero bank. The GroundSpeed and Bank setters repeat this
            // expression.
            this.deltaHeadingRate = Math.Round( this.groundSpeed, 1 ) == 0 ? 0 : 
                (Math.Round(MathExt.CosD(this.bank), 1) == 0 ? 861.7 :
                                                               -7.776e+7 * MathExt.TanD(this.bank) * (9.806 - 0.026 * MathExt.CosD(this.dateTimeLocation.Latitude * 2 * Math.PI / 180)) / (11636.459188896593 * this.groundSpeed));

            this.simOnGround = iniData.Read<Boolean>("SimVars.0", FlightData.SimOnGroundPropertyName);
            this.onPlatformHeight = iniData.Read<Double>("SimVars.0", FlightData.OnPlatformHeightPropertyName);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Recomputes IndicatedAirspeedFlight from the current Z velocity and altitude.
        /// settingAltitude is raised for the call so the IndicatedAirspeedFlight setter only stores
        /// the value instead of rewriting Z from it.
        /// </summary>
        public void SetIndicatedAirspeedFlight()
        {
            this.settingAltitude = true;
            this.IndicatedAirspeedFlight = this.zVelBodyAxis * Math.Sqrt( (this.GetRho( this.dateTimeLocation.AltitudeInFeet ) / this.GetRho( 0 )) );
            this.settingAltitude = false;
        }

        /// <summary>
        /// Writes the state back in the raw file units, reversing the constructor's conversions.
        /// </summary>
        public void Save( SimIniData f )
        {
            // Latitude and longitude are written with the "F2" format and altitude rounded to two
            // decimals.
            f.Write("SimVars.0", "Latitude", this.dateTimeLocation.Location.LatitudeToString("F2"));
            f.Write("SimVars.0", "Longitude", this.dateTimeLocation.Location.LongitudeToString("F2"));
            f.Write("SimVars.0", "Altitude", Math.Round(this.dateTimeLocation.AltitudeInFeet, 2).ToString());
            f.Write("SimVars.0", FlightData.PitchPropertyName, this.Pitch);
            f.Write("SimVars.0", FlightData.BankPropertyName, this.Bank);
            f.Write("SimVars.0", FlightData.HeadingPropertyName, this.Heading);
            // Magnitudes below 0.01 are written as exactly 0, then converted back: rates to
            // radians, X and Z to feet per second.
            f.Write("SimVars.0", FlightData.PVelBodyAxisPropertyName, ( Math.Abs(this.PVelBodyAxis) < 0.01 ? 0 : this.PVelBodyAxis ) / RadiansToDegrees);
            f.Write("SimVars.0", FlightData.BVelBodyAxisPropertyName, ( Math.Abs(this.BVelBodyAxis) < 0.01 ? 0 : this.BVelBodyAxis ) / RadiansToDegrees);
            f.Write("SimVars.0", FlightData.HVelBodyAxisPropertyName, ( Math.Abs(this.HVelBodyAxis) < 0.01 ? 0 : this.HVelBodyAxis ) / RadiansToDegrees);
            f.Write("SimVars.0", FlightData.XVelBodyAxisPropertyName, ( Math.Abs(this.XVelBodyAxis) < 0.01 ? 0 : this.XVelBodyAxis ) / FlightData.FeetPerSecondToKnots);
            // Y is divided by 60 to return from feet per minute to feet per second.
            f.Write("SimVars.0", FlightData.YVelBodyAxisPropertyName, ( Math.Abs(this.YVelBodyAxis) < 0.01 ? 0 : this.YVelBodyAxis ) / 60);
            f.Write("SimVars.0", FlightData.ZVelBodyAxisPropertyName, (Math.Abs(this.ZVelBodyAxis) < 0.01 ? 0 : this.ZVelBodyAxis) / FlightData.FeetPerSecondToKnots);
            f.Write("SimVars.0", FlightData.SimOnGroundPropertyName, this.SimOnGround );
            f.Write("SimVars.0", FlightData.OnPlatformHeightPropertyName, this.OnPlatformHeight);
            // The time written is the DateTimeLocation converted to sim local time; the year, day
            // of year, hour, minute and second are stored as separate keys.
            DateTime dt = this.dateTimeLocation.ConvertToSimLocal();
            f.Write("DateTimeSeason", "Year", dt.Year);
            f.Write("DateTimeSeason", "Day", dt.DayOfYear);
            f.Write("DateTimeSeason", "Hours", dt.Hour);
            f.Write("DateTimeSeason", "Minutes", dt.Minute);
            f.Write("DateTimeSeason", "Seconds", dt.Second);
        }

        /// <summary>
        /// Plain accessor; replacing the parent changes which aircraft the coupled setters consult
        /// and which flight gets marked dirty.
        /// </summary>
        public Flight ParentFlight
        {
            get { return parentFlight; }
            set
            {
                parentFlight = value;
            }
        }

        public const string IndicatedAltitudePropertyName = "IndicatedAltitude";
        private double indicatedAltitude = 0;
        /// <summary>
        /// Plain notifying property; no other member of this class reads or writes it.
        /// </summary>
        public double IndicatedAltitude
        {
            get
            {
                return indicatedAltitude;
            }

            set
            {
                if ( indicatedAltitude == value )
                {
                    return;
                }

                RaisePropertyChanging( IndicatedAltitudePropertyName );
                indicatedAltitude = value;
                RaisePropertyChanged( IndicatedAltitudePropertyName );
            }
        }

        public const string IndicatedAirspeedPropertyName = "IndicatedAirspeed";
        private double indicatedAirspeed = 0;
        /// <summary>
        /// Changes smaller than 0.2 are ignored, so for example 120.1 over a stored 120.0 raises no
        /// notification. Nothing else in this class sets it.
        /// </summary>
        public double IndicatedAirspeed
        {
            get
            {
                return indicatedAirspeed;
            }

            set
            {
                if ( Math.Abs(indicatedAirspeed - value) < 0.2 )
                {
                    return;
                }

                RaisePropertyChanging(IndicatedAirspeedPropertyName);
                indicatedAirspeed = value;
                RaisePropertyChanged(IndicatedAirspeedPropertyName);
            }
        }

        /// <summary>
        /// Raised only by SetIndicatedAirspeedFlight so the IndicatedAirspeedFlight setter stores
        /// the value without adjusting the velocities.
        /// </summary>
        private bool settingAltitude = false;
        /// <summary>
        /// Air density at an altitude in feet, from the standard-atmosphere barometric formula.
        /// Callers only use the ratio GetRho(alt) / GetRho(0), so the constant factors cancel
        /// there.
        /// </summary>
        public double GetRho( double altitude )
        {
            // Feet to metres.
            Double altitudeInMeters = altitude * 0.3048;
            // Pressure in pascals: 101325 at sea level, falling with a 0.0065 K/m temperature
            // lapse from 288.15 K.
            Double pressure = 101325 * Math.Pow( (1 - 0.0065 * altitudeInMeters / 288.15), 5.255781292873008 );
            // Density as pressure times molar mass over gas constant times temperature, then
            // converted with 0.3048³ and 14.5939029 so the result is in slugs per cubic foot
            // (about 0.00238 at sea level).
            return Math.Pow(0.3048, 3) * pressure * .0289644 / (8.31447 * (288.15 - 0.0065 * altitudeInMeters) * 14.5939029);
        }

        /// <summary>
        /// Raised while the IndicatedAirspeedFlight setter changes VerticalSpeed, so the
        /// VerticalSpeed setter does not change IndicatedAirspeedFlight again.
        /// </summary>
        private bool settingIndicatedAirspeedFlight = false;

        public const string IndicatedAirspeedFlightPropertyName = "IndicatedAirspeedFlight";
        private double indicatedAirspeedFlight = 0;
        /// <summary>
        /// Setting this value rewrites the Z velocity to match it. Unless pitch or bank is being
        /// set, it then keeps vertical speed unchanged through a Y correction, or, when a cosine of
        /// pitch or bank is zero, passes the change to VerticalSpeed.
        /// </summary>
        public double IndicatedAirspeedFlight
        {
            get
            {
                return indicatedAirspeedFlight;
            }

            set
            {
                if ( indicatedAirspeedFlight == value )
                {
                    return;
                }

                RaisePropertyChanging(IndicatedAirspeedFlightPropertyName);
                // Negative values are stored as 0, so Z can never be driven below zero through
                // this property.
                indicatedAirspeedFlight = Math.Max( value, 0 );

                if ( !this.settingAltitude )
                {
                    // delta is the Z velocity this indicated airspeed needs at the current
                    // altitude minus the current Z. At sea level with Z = 100, setting 110 gives
                    // delta = 10.
                    Double delta = this.IndicatedAirspeedFlight / Math.Sqrt( (this.GetRho( this.dateTimeLocation.AltitudeInFeet ) / this.GetRho( 0 )) ) - this.zVelBodyAxis;
                    this.ZVelBodyAxis += delta;
                    // The Pitch and Bank setters raise their flags when they use this setter to
                    // rescale Z, and in that case Y and vertical speed are left alone.
                    if ( !this.settingPitch && !this.settingBank )
                    {
                        if ( MathExt.CosD(this.pitch) != 0 && MathExt.CosD(this.bank) != 0 ) // pitch, not 90 or -90?
                        {
                            // Z appears in vertical speed as -z·sinP·cosB / FeetPerMinuteToKnots;
                            // adding delta·sinP·cosB / FeetPerMinuteToKnots / (cosP·cosB) to Y
                            // adds exactly that amount back, so vertical speed stays the same.
                            this.YVelBodyAxis += delta * MathExt.SinD(this.pitch) *
                                MathExt.CosD(this.bank) / FeetPerMinuteToKnots / (MathExt.CosD(this.pitch) * MathExt.CosD(this.bank));
                        }
                        else
                        {
                            // The flag blocks the VerticalSpeed setter from setting
                            // IndicatedAirspeedFlight again, which would otherwise recurse.
                            this.settingIndicatedAirspeedFlight = true;
                            if ( !this.settingVerticalSpeed )
                            {
                                // Converts delta from knots to feet per minute before adding it to
                                // vertical speed.
                                this.VerticalSpeed += delta / FeetPerMinuteToKnots;
                            }
                            this.settingIndicatedAirspeedFlight = false;
                        }
                    }
                    // Recomputed after Z and possibly Y changed; the GroundSpeed setter then
                    // refreshes DeltaHeadingRate.
                    this.GroundSpeed = Math.Sqrt( Math.Pow( (this.xVelBodyAxis * MathExt.CosD(this.bank)) - (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.bank)), 2 ) +
                                                  Math.Pow( (this.zVelBodyAxis * MathExt.CosD(this.pitch)) + (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.pitch)), 2 ) );
                }

                RaisePropertyChanged(IndicatedAirspeedFlightPropertyName);
            }
        }

        public const string DateTimeLocationPropertyName = "DateTimeLocation";
        private DateTimeLocation dateTimeLocation = null;
        /// <summary>
        /// Carries the date, time and position; the airspeed, density and heading-rate formulas
        /// read its AltitudeInFeet and Latitude, so it must not be null when they run.
        /// </summary>
        public DateTimeLocation DateTimeLocation
        {
            get
            {
                return dateTimeLocation;
            }

            set
            {
                if ( dateTimeLocation == value )
                {
                    return;
                }

                RaisePropertyChanging( DateTimeLocationPropertyName );
                dateTimeLocation = value;
                RaisePropertyChanged( DateTimeLocationPropertyName );
            }
        }

        public const string GroundSpeedPropertyName = "GroundSpeed";
        private double groundSpeed = 0;
        /// <summary>
        /// When the aircraft is present and not a sim aircraft, storing a new ground speed also
        /// recomputes DeltaHeadingRate.
        /// </summary>
        public double GroundSpeed
        {
            get
            {
                return groundSpeed;
            }

            set
            {
                if ( groundSpeed == value )
                {
                    return;
                }

                RaisePropertyChanging( GroundSpeedPropertyName );
                groundSpeed = value;
                // The same expression as in the constructor, evaluated with the ground speed
                // stored on the line above.
                if ( this.parentFlight != null && this.parentFlight.Aircraft != null && !this.parentFlight.Aircraft.IsSimAircraft )
                {
                    this.DeltaHeadingRate = Math.Round( groundSpeed, 1 ) == 0 ? 0 : 
                        (Math.Round(MathExt.CosD(this.bank), 1) == 0 ? 861.7 :
                                                                       -7.776e+7 * MathExt.TanD(this.bank) * (9.806 - 0.026 * MathExt.CosD(this.dateTimeLocation.Latitude * 2 * Math.PI / 180)) / (11636.459188896593 * this.groundSpeed));
                }
                RaisePropertyChanged( GroundSpeedPropertyName );
            }
        }

        public const string AirspeedTruePropertyName = "AirspeedTrue";
        private double airspeedTrue = 0;
        /// <summary>
        /// Plain notifying property; no other member of this class reads or writes it.
        /// </summary>
        public double AirspeedTrue
        {
            get
            {
                return airspeedTrue;
            }

            set
            {
                if ( airspeedTrue == value )
                {
                    return;
                }

                RaisePropertyChanging( AirspeedTruePropertyName );
                airspeedTrue = value;
                RaisePropertyChanged( AirspeedTruePropertyName );
            }
        }

        public const string ToAirportPropertyName = "ToAirport";
        private Airport toAirport = null;
        /// <summary>
        /// Plain notifying property; Clone copies only the reference, so a clone shares the same
        /// Airport object.
        /// </summary>
        public Airport ToAirport
        {
            get
            {
                return toAirport;
            }

            set
            {
                    if ( toAirport == value )
                    {
                        return;
                    }

                    RaisePropertyChanging( ToAirportPropertyName );
                    toAirport = value;
                    RaisePropertyChanged( ToAirportPropertyName );
            }
        }

        public const string EtaPropertyName = "Eta";
        private DateTime eta = new DateTime();
        /// <summary>
        /// Plain notifying property; it starts at the default DateTime value.
        /// </summary>
        public DateTime Eta
        {
            get
            {
                return eta;
            }

            set
            {
                if ( eta == value )
                {
                    return;
                }

                RaisePropertyChanging( EtaPropertyName );
                eta = value;
                RaisePropertyChanged( EtaPropertyName );
            }
        }

        public const string FromAirportPropertyName = "FromAirport";
        private Airport fromAirport = null;
        /// <summary>
        /// Plain notifying property; a clone shares the same Airport object.
        /// </summary>
        public Airport FromAirport
        {
            get
            {
                return fromAirport;
            }

            set
            {
                if ( fromAirport == value )
                {
                    return;
                }

                RaisePropertyChanging( FromAirportPropertyName );
                fromAirport = value;
                RaisePropertyChanged( FromAirportPropertyName );
            }
        }

        public const string EtdPropertyName = "Etd";
        private DateTime etd = new DateTime();
        public DateTime Etd
        {
            get
            {
                return etd;
            }

            set
            {
                if ( etd == value )
                {
                    return;
                }

                RaisePropertyChanging( EtdPropertyName );
                etd = value;
                RaisePropertyChanged( EtdPropertyName );
            }
        }

        public const string SimTimePropertyName = "SimTime";
        private DateTime simTime = new DateTime();
        /// <summary>
        /// Plain notifying property; no member of this class keeps it in step with
        /// DateTimeLocation.
        /// </summary>
        public DateTime SimTime
        {
            get
            {
                return simTime;
            }

            set
            {
                if ( simTime == value )
                {
                    return;
                }

                RaisePropertyChanging( SimTimePropertyName );
                simTime = value;
                RaisePropertyChanged( SimTimePropertyName );
            }
        }

        public const string SimLocalTimePropertyName = "SimLocalTime";
        private DateTime simLocalTime = new DateTime();
        public DateTime SimLocalTime
        {
            get
            {
                return simLocalTime;
            }

            set
            {
                if ( simLocalTime == value )
                {
                    return;
                }

                RaisePropertyChanging( SimLocalTimePropertyName );
                simLocalTime = value;
                RaisePropertyChanged( SimLocalTimePropertyName );
            }
        }

        public const string SimTimeZoneOffsetPropertyName = "SimTimeZoneOffset";
        private double simTimeZoneOffset = 0;
        /// <summary>
        /// Plain notifying property; no other member of this class reads or writes it.
        /// </summary>
        public double SimTimeZoneOffset
        {
            get
            {
                return simTimeZoneOffset;
            }

            set
            {
                if ( simTimeZoneOffset == value )
                {
                    return;
                }

                RaisePropertyChanging( SimTimeZoneOffsetPropertyName );
                simTimeZoneOffset = value;
                RaisePropertyChanged( SimTimeZoneOffsetPropertyName );
            }
        }

        public const string WindSpeedPropertyName = "WindSpeed";
        private double windSpeed = 0;
        /// <summary>
        /// The wind properties that follow are plain notifying properties that no other member of
        /// this class reads or writes; an exact-equality guard suppresses repeat notifications.
        /// </summary>
        public double WindSpeed
        {
            get
            {
                return windSpeed;
            }

            set
            {
                if ( windSpeed == value )
                {
                    return;
                }

                RaisePropertyChanging( WindSpeedPropertyName );
                windSpeed = value;
                RaisePropertyChanged( WindSpeedPropertyName );
            }
        }

        public const string WindDirectionPropertyName = "WindDirection";
        private double windDirection = 0;
        public double WindDirection
        {
            get
            {
                return windDirection;
            }

            set
            {
                if ( windDirection == value )
                {
                    return;
                }

                RaisePropertyChanging( WindDirectionPropertyName );
                windDirection = value;
                RaisePropertyChanged( WindDirectionPropertyName );
            }
        }

        public const string WindDirectionMagneticPropertyName = "WindDirectionMagnetic";
        private double windDirectionMagnetic = 0;

        public double WindDirectionMagnetic
        {
            get
            {
                return windDirectionMagnetic;
            }

            set
            {
                if ( windDirectionMagnetic == value )
                {
                    return;
                }

                RaisePropertyChanging( WindDirectionMagneticPropertyName );
                windDirectionMagnetic = value;
                RaisePropertyChanged( WindDirectionMagneticPropertyName );
            }
        }

        public const string WindXPropertyName = "WindX";
        private double windX = 0;

        public double WindX
        {
            get
            {
                return windX;
            }

            set
            {
                if ( windX == value )
                {
                    return;
                }

                RaisePropertyChanging( WindXPropertyName );
                windX = value;
                RaisePropertyChanged( WindXPropertyName );
            }
        }

        public const string WindYPropertyName = "WindY";
        private double windY = 0;

        public double WindY
        {
            get
            {
                return windY;
            }

            set
            {
                if ( windY == value )
                {
                    return;
                }

                RaisePropertyChanging( WindYPropertyName );
                windY = value;
                RaisePropertyChanged( WindYPropertyName );
            }
        }

        public const string HeadWindPropertyName = "HeadWind";
        private string headWind = String.Empty;

        /// <summary>
        /// HeadWind and CrossWind hold text, not numbers, and start as empty strings.
        /// </summary>
        public string HeadWind
        {
            get
            {
                return headWind;
            }

            set
            {
                if ( headWind == value )
                {
                    return;
                }

                RaisePropertyChanging( HeadWindPropertyName );
                headWind = value;
                RaisePropertyChanged( HeadWindPropertyName );
            }
        }

        public const string CrossWindPropertyName = "CrossWind";
        private string crossWind = String.Empty;

        public string CrossWind
        {
            get
            {
                return crossWind;
            }

            set
            {
                if ( crossWind == value )
                {
                    return;
                }

                RaisePropertyChanging( CrossWindPropertyName );
                crossWind = value;
                RaisePropertyChanged( CrossWindPropertyName );
            }
        }

        public const string WindZPropertyName = "WindZ";
        private double windZ = 0;

        public double WindZ
        {
            get
            {
                return windZ;
            }

            set
            {
                if ( windZ == value )
                {
                    return;
                }

                RaisePropertyChanging( WindZPropertyName );
                windZ = value;
                RaisePropertyChanged( WindZPropertyName );
            }
        }

        /// <summary>
        /// Raised while the Bank setter rescales Z through IndicatedAirspeedFlight, so that setter
        /// skips its vertical speed correction.
        /// </summary>
        private bool settingBank = false;

        public const string BankPropertyName = "Bank";
        private double bank = 0;
        /// <summary>
        /// Changes below 0.1 degree are ignored. For a non-sim aircraft the velocities are rescaled
        /// for the new bank before it is stored, followed by GroundSpeed and DeltaHeadingRate.
        /// </summary>
        public double Bank
        {
            get
            {
                return bank;
            }

            set
            {
                if ( Math.Abs(bank - value) < 0.1 )
                {
                    return;
                }

                RaisePropertyChanging( BankPropertyName );
                
                if ( this.parentFlight != null && this.parentFlight.Aircraft != null && !this.parentFlight.Aircraft.IsSimAircraft )
                {
                    // When the new bank's sine is nonzero, X is scaled by sin(old)/sin(new), which
                    // keeps x·sinB unchanged. Going from 30 to 60 degrees multiplies X by
                    // 0.5/0.866, about 0.577. Leaving a bank of 0 makes the old sine 0 and X
                    // becomes 0.
                    if ( MathExt.SinD(value) != 0 )
                    {
                        this.XVelBodyAxis = this.xVelBodyAxis * MathExt.SinD(this.bank) / MathExt.SinD(value);
                    }
                    else
                    {
                        // When the new bank's sine is zero, Z is rescaled instead, to
                        // z·cos(old)/cos(new), which keeps z·cosB unchanged. The change is made
                        // through IndicatedAirspeedFlight, converted by the density ratio, so that
                        // property stays in step.
                        Double delta = this.zVelBodyAxis * ((MathExt.CosD(this.bank) / MathExt.CosD(value)) - 1);
                        this.settingBank = true;
                        this.IndicatedAirspeedFlight += delta * Math.Sqrt( (this.GetRho( this.dateTimeLocation.AltitudeInFeet ) / this.GetRho( 0 )) );
                        this.settingBank = false;
                    }
                    // The new bank is stored before the derived speeds are rebuilt. Like the
                    // copies in the other setters, this formula uses pitch in the second term.
                    bank = value;
                    this.GroundSpeed = Math.Sqrt( Math.Pow( (this.xVelBodyAxis * MathExt.CosD(this.bank)) - (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.bank)), 2 ) +
                                                  Math.Pow( (this.zVelBodyAxis * MathExt.CosD(this.pitch)) + (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.pitch)), 2 ) );
                    // This evaluates with the new bank, which was stored above.
                    this.DeltaHeadingRate = Math.Round( this.groundSpeed, 1 ) == 0 ? 0 : 
                        (Math.Round(MathExt.CosD(this.bank), 1) == 0 ? 861.7 :
                                                                       -7.776e+7 * MathExt.TanD(this.bank) * (9.806 - 0.026 * MathExt.CosD(this.dateTimeLocation.Latitude * 2 * Math.PI / 180)) / (11636.459188896593 * this.groundSpeed));
                }
                // Stored for every aircraft; for a non-sim aircraft this repeats the assignment
                // made above.
                bank = value;
                RaisePropertyChanged( BankPropertyName );
                // parentFlight is dereferenced without a null check here, so a parent must be set.
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string BVelBodyAxisPropertyName = "BVelBodyAxis";
        private double bVelBodyAxis = 0;
        /// <summary>
        /// Rates are rounded to 0.01 on set, so 1.234 is stored as 1.23; any write to a body-axis
        /// velocity resets this to 0.
        /// </summary>
        public double BVelBodyAxis
        {
            get
            {
                return bVelBodyAxis;
            }

            set
            {
                if ( bVelBodyAxis == value )
                {
                    return;
                }

                RaisePropertyChanging( BVelBodyAxisPropertyName );
                bVelBodyAxis = Math.Round( value / 0.01 ) * 0.01;
                RaisePropertyChanged( BVelBodyAxisPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string HeadingPropertyName = "Heading";
        private double heading = 0;
        /// <summary>
        /// The incoming value is wrapped with (value + 360) % 360 and rounded to 0.01, and the
        /// change must be at least 0.1 to be stored: 359.95 over 0 is kept, 0.05 is ignored.
        /// </summary>
        public double Heading
        {
            get
            {
                return heading;
            }

            set
            {
                Double newHeading = Math.Round( ( value + 360 ) % 360 / 0.01 ) * 0.01;
                if ( Math.Abs(heading - newHeading) >= 0.1 )
                {
                    RaisePropertyChanging(HeadingPropertyName);
                    heading = newHeading;
                    this.parentFlight.IsPositionDirty = true;
                    RaisePropertyChanged(HeadingPropertyName);
                }
            }
        }

        public const string IndicatedHeadingPropertyName = "IndicatedHeading";
        private double indicatedHeading = 0;
        /// <summary>
        /// Plain notifying property; no other member of this class reads or writes it.
        /// </summary>
        public double IndicatedHeading
        {
            get
            {
                return indicatedHeading;
            }

            set
            {
                if ( indicatedHeading == value )
                {
                    return;
                }

                RaisePropertyChanging( IndicatedHeadingPropertyName );
                indicatedHeading = value;
                RaisePropertyChanged( IndicatedHeadingPropertyName );
            }
        }

        /// <summary>
        /// Raised while the VerticalSpeed setter changes IndicatedAirspeedFlight or X, so the
        /// IndicatedAirspeedFlight setter does not change VerticalSpeed again.
        /// </summary>
        private bool settingVerticalSpeed = false;

        public const string VerticalSpeedPropertyName = "VerticalSpeed";
        private double verticalSpeed = 0;
        /// <summary>
        /// Changes below 5 ft/min are ignored. For a non-sim aircraft the difference is put into
        /// one body velocity before the new value is stored.
        /// </summary>
        public double VerticalSpeed
        {
            get
            {
                return verticalSpeed;
            }

            set
            {
                if ( Math.Abs(verticalSpeed - value) < 5.0 )
                {
                    return;
                }

                RaisePropertyChanging( VerticalSpeedPropertyName );

                if ( this.parentFlight != null && this.parentFlight.Aircraft != null && !this.parentFlight.Aircraft.IsSimAircraft )
                {
                    // Read before verticalSpeed is assigned at the end, so this is the full change
                    // requested.
                    Double delta = value - this.VerticalSpeed;
                    if ( MathExt.CosD(this.bank) != 0 )
                    {
                        if ( MathExt.CosD(this.pitch) != 0 ) // pitch not 90 or -90?
                        {
                            // With both cosines nonzero, Y takes the whole change: Y enters
                            // vertical speed times cosP·cosB, so dividing delta by that product
                            // moves vertical speed by exactly delta. At pitch 0 and bank 0, +500
                            // ft/min adds 500 to Y.
                            this.YVelBodyAxis += delta / (MathExt.CosD(this.pitch) * MathExt.CosD(this.bank));
                        }
                        else
                        {
                            this.settingVerticalSpeed = true;
                            if ( !this.settingIndicatedAirspeedFlight )
                            {
                                // At pitch ±90 the Y term carries no weight, so the change goes
                                // into Z through IndicatedAirspeedFlight, with delta converted to
                                // knots, divided by sinP·cosB and scaled by the density root.
                                this.IndicatedAirspeedFlight -= delta * FeetPerMinuteToKnots * Math.Sqrt( (this.GetRho( this.dateTimeLocation.AltitudeInFeet ) / this.GetRho( 0 )) ) / (MathExt.SinD(this.pitch) * MathExt.CosD(this.bank));
                            }
                            this.settingVerticalSpeed = false;
                        }
                    }
                    else
                    {
                        this.settingVerticalSpeed = true;
                        // At bank ±90 both cosP·cosB terms drop out and the change goes into X,
                        // scaled by FeetPerMinuteToKnots over cosP·sinB.
                        this.XVelBodyAxis += delta * FeetPerMinuteToKnots / (MathExt.CosD(this.pitch) * MathExt.SinD(this.bank));
                        this.settingVerticalSpeed = false;
                    }
                    // Recomputed from the adjusted velocities; the GroundSpeed setter then
                    // refreshes DeltaHeadingRate.
                    this.GroundSpeed = Math.Sqrt( Math.Pow( (this.xVelBodyAxis * MathExt.CosD(this.bank)) - (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.bank)), 2 ) +
                                                  Math.Pow( (this.zVelBodyAxis * MathExt.CosD(this.pitch)) + (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.pitch)), 2 ) );
                }

                // The requested value is stored as given rather than recomputed from the
                // velocities.
                verticalSpeed = value;
                RaisePropertyChanged( VerticalSpeedPropertyName );
            }
        }

        public const string TurnCoordinatorBallPropertyName = "TurnCoordinatorBall";
        private double turnCoordinatorBall = 0;
        /// <summary>
        /// Written by the X and Z velocity setters; any other caller's value is replaced at the
        /// next velocity write.
        /// </summary>
        public double TurnCoordinatorBall
        {
            get
            {
                return turnCoordinatorBall;
            }

            set
            {
                if ( turnCoordinatorBall == value )
                {
                    return;
                }

                RaisePropertyChanging( TurnCoordinatorBallPropertyName );
                turnCoordinatorBall = value;
                RaisePropertyChanged( TurnCoordinatorBallPropertyName );
            }
        }

        public const string HVelBodyAxisPropertyName = "HVelBodyAxis";
        private double hVelBodyAxis = 0;
        public double HVelBodyAxis
        {
            get
            {
                return hVelBodyAxis;
            }

            set
            {
                if ( hVelBodyAxis == value )
                {
                    return;
                }

                RaisePropertyChanging( HVelBodyAxisPropertyName );
                // Rounded to 0.01 like the other rotation rates.
                hVelBodyAxis = Math.Round( value / 0.01 ) * 0.01;
                RaisePropertyChanged( HVelBodyAxisPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string OnPlatformHeightPropertyName = "OnPlatformHeight";
        private Double onPlatformHeight = -9.999999999e9;
        /// <summary>
        /// Stored and saved unchanged; this class performs no calculation with it.
        /// </summary>
        public Double OnPlatformHeight
        {
            get
            {
                return this.onPlatformHeight;
            }

            set
            {
                if ( this.onPlatformHeight == value )
                {
                    return;
                }

                this.RaisePropertyChanging( OnPlatformHeightPropertyName );
                this.onPlatformHeight = value;
                this.RaisePropertyChanged( OnPlatformHeightPropertyName );
            }
        }

        /// <summary>
        /// Raised while the Pitch setter rescales Z through IndicatedAirspeedFlight, so that setter
        /// skips its vertical speed correction.
        /// </summary>
        private bool settingPitch = false;

        public const string PitchPropertyName = "Pitch";
        private double pitch = 0;
        /// <summary>
        /// Changes below 0.1 degree are ignored. For a non-sim aircraft the velocities are rescaled
        /// for the new pitch and ground speed recomputed before the pitch field is assigned.
        /// </summary>
        public double Pitch
        {
            get
            {
                return pitch;
            }

            set
            {
                if ( Math.Abs(pitch - value) < 0.1 )
                {
                    return;
                }

                RaisePropertyChanging( PitchPropertyName );

                if ( this.parentFlight != null && this.parentFlight.Aircraft != null && !this.parentFlight.Aircraft.IsSimAircraft )
                {
                    // When the new pitch's cosine is nonzero, X is scaled by cos(old)/cos(new),
                    // keeping x·cosP unchanged; from 0 to 60 degrees X doubles.
                    if ( MathExt.CosD(value) != 0 )
                    {
                        this.XVelBodyAxis = this.xVelBodyAxis * MathExt.CosD(this.pitch) / MathExt.CosD(value);
                    }
                    else
                    {
                        // At pitch ±90 the cosine is zero, so Z is rescaled to z·sin(old)/sin(new)
                        // through IndicatedAirspeedFlight instead, keeping z·sinP unchanged.
                        Double delta = this.zVelBodyAxis * ((MathExt.SinD(this.pitch) / MathExt.SinD(value)) - 1);
                        this.settingPitch = true;
                        this.IndicatedAirspeedFlight += delta * Math.Sqrt( (this.GetRho( this.dateTimeLocation.AltitudeInFeet ) / this.GetRho( 0 )) );
                        this.settingPitch = false;
                    }
                    this.GroundSpeed = Math.Sqrt( Math.Pow( (this.xVelBodyAxis * MathExt.CosD(this.bank)) - (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.bank)), 2 ) +
                                                  Math.Pow( (this.zVelBodyAxis * MathExt.CosD(this.pitch)) + (this.yVelBodyAxis * FeetPerMinuteToKnots * MathExt.SinD(this.pitch)), 2 ) );
                }

                // Stored for every aircraft, with or without the coupled updates above.
                pitch = value;
                RaisePropertyChanged( PitchPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string PVelBodyAxisPropertyName = "PVelBodyAxis";
        private double pVelBodyAxis = 0;
        /// <summary>
        /// Rounded to 0.01 like the other rotation rates.
        /// </summary>
        public double PVelBodyAxis
        {
            get
            {
                return pVelBodyAxis;
            }

            set
            {
                if ( pVelBodyAxis == value )
                {
                    return;
                }

                RaisePropertyChanging( PVelBodyAxisPropertyName );
                pVelBodyAxis = Math.Round( value / 0.01 ) * 0.01;
                RaisePropertyChanged( PVelBodyAxisPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string SimOnGroundPropertyName = "SimOnGround";
        private bool simOnGround = true;
        /// <summary>
        /// Any change, in either direction, resets attitude, vertical speed and indicated airspeed.
        /// </summary>
        public bool SimOnGround
        {
            get
            {
                return simOnGround;
            }

            set
            {
                if ( simOnGround == value )
                {
                    return;
                }

                RaisePropertyChanging( SimOnGroundPropertyName );
                simOnGround = value;

                // A chained assignment runs right to left: VerticalSpeed, then Bank, then Pitch,
                // each getting 0 through its own setter, dead band and coupling.
                this.Pitch = this.Bank = this.VerticalSpeed = 0;
                // Clamped to 0 by its setter, which for a non-sim aircraft also moves Z to 0 at
                // the current altitude.
                this.IndicatedAirspeedFlight = 0;
                    
                RaisePropertyChanged( SimOnGroundPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string TrackPropertyName = "Track";
        private double track = 0;
        /// <summary>
        /// Both constructors set it to 0 and nothing else in this class changes it.
        /// </summary>
        public double Track
        {
            get
            {
                return track;
            }

            set
            {
                if ( track == value )
                {
                    return;
                }

                RaisePropertyChanging( TrackPropertyName );
                track = value;
                RaisePropertyChanged( TrackPropertyName );
            }
        }

        public const string XVelBodyAxisPropertyName = "XVelBodyAxis";
        private double xVelBodyAxis = 0;
        /// <summary>
        /// Holds the X velocity in knots. The setter has no equality guard, so every write
        /// notifies, clears the three rotation rates, updates TurnCoordinatorBall and marks the
        /// position dirty.
        /// </summary>
        public double XVelBodyAxis
        {
            get
            {
                return xVelBodyAxis;
            }

            set
            {
                RaisePropertyChanging( XVelBodyAxisPropertyName );
                xVelBodyAxis = value;
                // Setting any body-axis velocity clears the rotation rates through their setters.
                this.PVelBodyAxis = 0;
                this.BVelBodyAxis = 0;
                this.HVelBodyAxis = 0;
                // Zero when Z is zero; otherwise MathExt.ATan2D of X and Z, limited to -10..10 and
                // multiplied by 12.7, so the ball value never exceeds 127 in magnitude.
                this.TurnCoordinatorBall = this.zVelBodyAxis == 0 ? 0 : 12.7 * MathExt.Limit( MathExt.ATan2D( this.xVelBodyAxis, this.zVelBodyAxis ), -10, 10 );
                RaisePropertyChanged( XVelBodyAxisPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string YVelBodyAxisPropertyName = "YVelBodyAxis";
        private double yVelBodyAxis = 0;
        /// <summary>
        /// Holds Y in feet per minute; like X it always notifies and clears the rates, but it does
        /// not touch TurnCoordinatorBall.
        /// </summary>
        public double YVelBodyAxis
        {
            get
            {
                return yVelBodyAxis;
            }

            set
            {
                RaisePropertyChanging( YVelBodyAxisPropertyName );
                yVelBodyAxis = value;
                this.PVelBodyAxis = 0;
                this.BVelBodyAxis = 0;
                this.HVelBodyAxis = 0;
                RaisePropertyChanged( YVelBodyAxisPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string ZVelBodyAxisPropertyName = "ZVelBodyAxis";
        private double zVelBodyAxis = 0;
        /// <summary>
        /// Holds Z in knots; IndicatedAirspeedFlight is derived from it and writes back into it,
        /// and it updates TurnCoordinatorBall as X does.
        /// </summary>
        public double ZVelBodyAxis
        {
            get
            {
                return zVelBodyAxis;
            }

            set
            {
                RaisePropertyChanging( ZVelBodyAxisPropertyName );
                zVelBodyAxis = value;
                this.PVelBodyAxis = 0;
                this.BVelBodyAxis = 0;
                this.HVelBodyAxis = 0;
                this.TurnCoordinatorBall = this.zVelBodyAxis == 0 ? 0 : 12.7 * MathExt.Limit( MathExt.ATan2D( this.xVelBodyAxis, this.zVelBodyAxis ), -10, 10 );
                RaisePropertyChanged( ZVelBodyAxisPropertyName );
                this.parentFlight.IsPositionDirty = true;
            }
        }

        public const string ZAccBodyAxisPropertyName = "ZAccBodyAxis";
        private double zAccBodyAxis = 0;
        /// <summary>
        /// The three acceleration properties are plain notifying properties; this class neither
        /// reads nor saves them.
        /// </summary>
        public double ZAccBodyAxis
        {
            get
            {
                return zAccBodyAxis;
            }

            set
            {
                if ( zAccBodyAxis == value )
                {
                    return;
                }

                RaisePropertyChanging( ZAccBodyAxisPropertyName );
                zAccBodyAxis = value;
                RaisePropertyChanged( ZAccBodyAxisPropertyName );
            }
        }

        public const string XAccBodyAxisPropertyName = "XAccBodyAxis";
        private double xAccBodyAxis = 0;
        public double XAccBodyAxis
        {
            get
            {
                return xAccBodyAxis;
            }

            set
            {
                if ( xAccBodyAxis == value )
                {
                    return;
                }

                RaisePropertyChanging( XAccBodyAxisPropertyName );
                xAccBodyAxis = value;
                RaisePropertyChanged( XAccBodyAxisPropertyName );
            }
        }

        public const string YAccBodyAxisPropertyName = "YAccBodyAxis";
        private double yAccBodyAxis = 0;
        public double YAccBodyAxis
        {
            get
            {
                return yAccBodyAxis;
            }

            set
            {
                if ( yAccBodyAxis == value )
                {
                    return;
                }

                RaisePropertyChanging( YAccBodyAxisPropertyName );
                yAccBodyAxis = value;
                RaisePropertyChanged( YAccBodyAxisPropertyName );
            }
        }

        public const string DeltaHeadingRatePropertyName = "DeltaHeadingRate";
        private double deltaHeadingRate = 0;
        /// <summary>
        /// Set from the GroundSpeed and Bank setters; changes below 4.0 are ignored, so a move from
        /// 0 to 3.9 leaves it at 0.
        /// </summary>
        public double DeltaHeadingRate
        {
            get
            {
                return deltaHeadingRate;
            }

            set
            {
                if ( Math.Abs(deltaHeadingRate - value) < 4.0 )
                {
                    return;
                }

                RaisePropertyChanging( DeltaHeadingRatePropertyName );
                deltaHeadingRate = value;
                RaisePropertyChanged( DeltaHeadingRatePropertyName );
            }
        }

        #endregion FlightData Model Methods

        /// <summary>
        /// Makes a copy whose DateTimeLocation is cloned too, so changing the copy's time or
        /// position leaves this instance alone.
        /// </summary>
        public FlightData Clone()
        {
            // MemberwiseClone copies fields as they are: parentFlight and both Airport references
            // still point to the same objects.
            FlightData clone = (FlightData)this.MemberwiseClone();
            clone.dateTimeLocation = clone.dateTimeLocation.Clone();
            return clone;
        }
    }
}
