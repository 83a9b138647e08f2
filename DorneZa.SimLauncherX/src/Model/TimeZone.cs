/*
 * Represents one time zone entry, either parsed from a semicolon-separated line
 * (country;latitude;longitude;name) or filled through its properties. Each settable property
 * raises change notifications, and Location is built lazily from the coordinates. The static
 * constructor fills a shared table once, before the type is first used, with custom TimeZoneInfo
 * definitions for zone ids that the system lookup cannot find on this machine. GetTimeZoneInfo and
 * CheckValid resolve a name the same way: first the system lookup, then that table;
 * GetTimeZoneInfo then falls back to UTC.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    public class TimeZone : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private int id;
        private string country;
        private double latitude;
        private double longitude;
        private string name;
        private bool isValid;

        /// <summary>
        /// Keyed by zone id and shared by all instances; it holds only those ids whose system
        /// lookup threw when the type was initialized.
        /// </summary>
        private static Dictionary<string, TimeZoneInfo> missingTimeZones;

        /// <summary>
        /// Cached after the first read of Location, so it keeps the latitude and longitude held at
        /// that moment.
        /// </summary>
        private GeoLocation location;

        public virtual int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                // Notifies only on a real change, with PropertyChanging raised before the field is
                // assigned and PropertyChanged after; the other settable properties follow the
                // same pattern.
                if (this.id != value)
                {
                    OnPropertyChanging("Id");
                    this.id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public virtual string Country
        {
            get
            {
                return this.country;
            }
            set
            {
                if (this.country != value)
                {
                    OnPropertyChanging("Country");
                    this.country = value;
                    OnPropertyChanged("Country");
                }
            }
        }

        public virtual double Latitude
        {
            get
            {
                return this.latitude;
            }
            set
            {
                if (this.latitude != value)
                {
                    OnPropertyChanging("Latitude");
                    this.latitude = value;
                    OnPropertyChanged("Latitude");
                }
            }
        }

        public virtual double Longitude
        {
            get
            {
                return this.longitude;
            }
            set
            {
                if (this.longitude != value)
                {
                    OnPropertyChanging("Longitude");
                    this.longitude = value;
                    OnPropertyChanged("Longitude");
                }
            }
        }

        public virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.name != value)
                {
                    OnPropertyChanging("Name");
                    this.name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Hidden from property grids; unlike the other properties, setting it raises no
        /// notifications.
        /// </summary>
        [Browsable(false)]
        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        public GeoLocation Location
        {
            get
            {
                // The third constructor argument is passed as zero.
                return location ?? (location = new GeoLocation(latitude, longitude, 0d));
            }
        }

        /// <summary>
        /// Entries built this way count as valid until IsValid is set.
        /// </summary>
        public TimeZone()
        {
            isValid = true;
        }

        /// <summary>
        /// Runs once before the type is first used, so the table is ready before GetTimeZoneInfo
        /// can read it.
        /// </summary>
        static TimeZone()
        {
            CreateMissingTimeZones();
        }

        /// <summary>
        /// Any line that does not split into exactly four parts is rejected. A name containing ';'
        /// gives five parts, for example. In that case IsValid is false and every other field keeps
        /// its default.
        /// </summary>
        public TimeZone(string line)
        {
            var parts = line.Split(';');
            if (parts.Length != 4)
            {
                this.isValid = false;
                return;
            }
            country = parts[0].Trim();
            // Whitespace around each field is trimmed before the number conversion.
            latitude = parts[1].Trim().ToDouble();
            longitude = parts[2].Trim().ToDouble();
            name = parts[3].Trim();
            this.isValid = true;
        }

        private static void CreateMissingTimeZones()
        {
            // The null check means repeated calls leave an already filled table unchanged.
            if (missingTimeZones == null)
            {
                missingTimeZones = new Dictionary<string, TimeZoneInfo>();
                // The daylight saving transitions are 02:00 on the first Sunday of October to
                // start and 02:00 on the first Sunday of April to end.
                var adjustmentRule1 = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 0, 0, 0), 10, 1, DayOfWeek.Sunday);
                var adjustmentRule2 = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 0, 0, 0), 4, 1, DayOfWeek.Sunday);
                TimeZoneInfo.AdjustmentRule[] adjustmentRuleArray = new TimeZoneInfo.AdjustmentRule[1];
                
                // The rule spans every date and has a 30 minute saving, so Lord Howe moves from
                // +10:30 to +11:00 in summer.
                TimeZoneInfo.AdjustmentRule adjustmentRule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(DateTime.MinValue.Date, DateTime.MaxValue.Date, new TimeSpan(0, 30, 0), adjustmentRule1, adjustmentRule2);
                adjustmentRuleArray[0] = adjustmentRule;
                try
                {
                    // Each block below has the same pattern: any exception from the system lookup
                    // means the id is unknown, and the custom definition is added under that id.
                    TimeZoneInfo.FindSystemTimeZoneById("Lord Howe Standard Time");
                }
                catch(Exception)
                {
                    missingTimeZones.Add("Lord Howe Standard Time", TimeZoneInfo.CreateCustomTimeZone("Lord Howe Standard Time", new TimeSpan(10, 30, 0), "(GMT+10:30) Lord Howe Island", "Lord Howe Standard Time", 
                                                                          "Lord Howe Summer Time", adjustmentRuleArray));
                }
                try
                {
                    TimeZoneInfo.FindSystemTimeZoneById("Australia Eucla Time");
                }
                catch(Exception)
                {
                    // Eucla, Marquesas, Line Islands and Norfolk are created without adjustment
                    // rules, so they keep a fixed offset all year.
                    missingTimeZones.Add("Australia Eucla Time", TimeZoneInfo.CreateCustomTimeZone("Australia Eucla Time", new TimeSpan(8, 45, 0), "(GMT+08:45) Australia Eucla Time", "Australia Eucla Summer Time"));
                }
                try
                {
                    TimeZoneInfo.FindSystemTimeZoneById("Marquesas Time");
                }
                catch(Exception)
                {
                    missingTimeZones.Add("Marquesas Time", TimeZoneInfo.CreateCustomTimeZone("Marquesas Time", new TimeSpan(-9, -30, 0), "(GMT-09:30) Pacific/Marquesas Time", "Pacific Marquesas Time"));
                }
                try
                {
                    TimeZoneInfo.FindSystemTimeZoneById("Line Islands Time");
                }
                catch(Exception)
                {
                    missingTimeZones.Add("Line Islands Time", TimeZoneInfo.CreateCustomTimeZone("Line Islands Time", new TimeSpan(14, 0, 0), "(GMT+14:00) Pacific/Kiritimati Time", "Line Islands Time"));
                }

                // The variables are reused for a second rule. It starts at 02:45 in week 5 of
                // September, which TransitionTime treats as the last Sunday, and ends at 03:45 on
                // the first Sunday of April.
                adjustmentRule1 = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 45, 0, 0), 9, 5, DayOfWeek.Sunday);
                adjustmentRule2 = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 3, 45, 0, 0), 4, 1, DayOfWeek.Sunday);
                // A fresh array is built for each rule set instead of overwriting the element used
                // for Lord Howe.
                adjustmentRuleArray = new TimeZoneInfo.AdjustmentRule[1];
                // With a one hour saving, Chatham moves from +12:45 to +13:45 in summer.
                TimeZoneInfo.AdjustmentRule adjustmentRule_1 = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(DateTime.MinValue.Date, DateTime.MaxValue.Date, new TimeSpan(1, 0, 0), adjustmentRule1, adjustmentRule2);
                adjustmentRuleArray[0] = adjustmentRule_1;
                try
                {
                    TimeZoneInfo.FindSystemTimeZoneById("Chatham Island Standard Time");
                }
                catch(Exception)
                {
                    missingTimeZones.Add("Chatham Island Standard Time", TimeZoneInfo.CreateCustomTimeZone("Chatham Island Standard Time", new TimeSpan(12, 45, 0), "(GMT+12:45) Pacific/Chatham Time", 
                                                                          "Chatham Island Standard Time", "Chatham Island Daylight Time", adjustmentRuleArray));
                }
                try
                {
                    TimeZoneInfo.FindSystemTimeZoneById("Norfolk Time");
                }
                catch(Exception)
                {
                    missingTimeZones.Add("Norfolk Time", TimeZoneInfo.CreateCustomTimeZone("Norfolk Time", new TimeSpan(11, 30, 0), "(GMT+11:30) Pacific/Norfolk Time", "Norfolk Time"));
                }
                
                // West Samoa's rule starts at 03:00 on the last Sunday of September and ends at
                // 04:00 on the first Sunday of April. With a one hour saving, +13:00 becomes
                // +14:00.
                adjustmentRule1 = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 3, 0, 0, 0), 9, 5, DayOfWeek.Sunday);
                adjustmentRule2 = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 4, 0, 0, 0), 4, 1, DayOfWeek.Sunday);
                adjustmentRuleArray = new TimeZoneInfo.AdjustmentRule[1];
                TimeZoneInfo.AdjustmentRule adjustmentRule_2 = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(DateTime.MinValue.Date, DateTime.MaxValue.Date, new TimeSpan(1, 0, 0), adjustmentRule1, adjustmentRule2);
                adjustmentRuleArray[0] = adjustmentRule_2;
                try
                {
                    TimeZoneInfo.FindSystemTimeZoneById("West Samoa Time");
                }
                catch(Exception)
                {
                    missingTimeZones.Add("West Samoa Time", TimeZoneInfo.CreateCustomTimeZone("West Samoa Time", new TimeSpan(13, 0, 0), "(GMT+13:00) Pacific/Apia Time", "West Samoa Time", "West Samoa Daylight Time", adjustmentRuleArray));
                }
            }
        }


        /// <summary>
        /// Sets IsValid to true when the system knows Name or when the custom table holds it, and
        /// to false otherwise.
        /// </summary>
        private void CheckValid()
        {
            try
            {
                TimeZoneInfo.FindSystemTimeZoneById(this.Name);
                this.isValid = true;
            }
            catch (Exception)
            {
                // A null Name reaches this line, and Dictionary.ContainsKey throws
                // ArgumentNullException for a null key.
                this.isValid = missingTimeZones.ContainsKey(this.Name);
            }
        }

        /// <summary>
        /// Resolves a name in order: system zone, then custom table, then UTC. An unknown name such
        /// as "Nowhere Time" therefore yields TimeZoneInfo.Utc, and the caller gets no error.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfo(string timeZoneName)
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(timeZoneName);
            }
            catch (Exception)
            {
                if (missingTimeZones.ContainsKey(timeZoneName))
                    return missingTimeZones[timeZoneName];
                return TimeZoneInfo.Utc;
            }
        }
    }
}
