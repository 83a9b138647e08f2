/*
 * Holds one position record: an integer Id plus latitude, longitude and altitude as doubles, each
 * kept in a private field behind a virtual get/set property. The accessors pass values straight
 * through with no range checks or unit conversion, so any double, NaN included, is stored as
 * given.
 */
using Telerik.OpenAccess;

namespace DorneZa.SimLauncherX.Model
{
    public class MefEntry
    {
        private int _id;
        private double _latitude;
        private double _longitude;
        private double _altitude;

        /// <summary>
        /// Id is zero until it is assigned.
        /// </summary>
        public virtual int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public virtual double Latitude
        {
            get
            {
                return this._latitude;
            }
            set
            {
                this._latitude = value;
            }
        }

        public virtual double Longitude
        {
            get
            {
                return this._longitude;
            }
            set
            {
                this._longitude = value;
            }
        }

        public virtual double Altitude
        {
            get
            {
                return this._altitude;
            }
            set
            {
                this._altitude = value;
            }
        }

    }
}
