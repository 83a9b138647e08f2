/*
 * A plain data record for one map database entry: ICAO id, name, place fields, a type, a distance
 * and a Tag holding the object's ILocation. The setters store values as given, with no
 * notifications or checks.
 */
using System;


namespace DorneZa.SimLauncherX.Model
{
    public class MapDatabaseObject
    {
        /// <summary>
        /// Unlike the other text fields, IcaoId starts as null, so code comparing or trimming it
        /// must handle an unset value.
        /// </summary>
        private String icaoId;

        public String IcaoId
        {
            get { return icaoId; }
            set { icaoId = value; }
        }     

        private String name = String.Empty;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        private String city = String.Empty;

        public String City
        {
            get { return city; }
            set { city = value; }
        }

        private String state = String.Empty;

        public String State
        {
            get { return state; }
            set { state = value; }
        }

        private String country = String.Empty;

        public String Country
        {
            get { return country; }
            set { country = value; }
        }

        private String region = String.Empty;

        public String Region
        {
            get { return region; }
            set { region = value; }
        }

        private MapDatabaseObjectType type;

        public MapDatabaseObjectType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Holds any ILocation as given; its concrete type is not checked against Type.
        /// </summary>
        private ILocation tag;

        public ILocation Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Starts at zero and is only stored here; nothing in this class computes it.
        /// </summary>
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
        
    }
}
