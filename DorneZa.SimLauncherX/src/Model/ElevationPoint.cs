/*
 * A plain holder for one sampled point: a distance, a geographic location, a minimum enroute
 * altitude value and an altitude in feet derived from the location.
 */
using System;

using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    public class ElevationPoint
    {
        #region Properties
        
        #region Distance

        private double distance;

        public double Distance
        {
            get
            {
                return distance;
            }

            set
            {
                distance = value;
            }
        }

        #endregion
        
        #region Location

        private GeoLocation location;

        public GeoLocation Location
        {
            get
            {
                return location;
            }

            set
            {
                location = value;
            }
        }

        #endregion  

        #region AltitudeInFeet
        /// <summary>
        /// Converts Location.Altitude with the feet-per-metre factor and rounds up, so 100 gives
        /// 329; Location must be set before this is read.
        /// </summary>
        public Double AltitudeInFeet
        {
            get
            {
                return Math.Ceiling(location.Altitude * 3.2808399);
            }
        }
        #endregion     

        #region Minimum Enroute Altitude

        /// <summary>
        /// Stored as given; nothing here derives it from the location.
        /// </summary>
        private double mef;

        public double Mef
        {
            get
            {
                return mef;
            }

            set
            {
                mef = value;
            }
        }

        #endregion  


        #endregion 
    }
}
