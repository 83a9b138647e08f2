/*
 * Holds one list per kind of navigation object read from a bgl file, so a file, a section and a
 * subsection share the same shape. BglFile and BglSection inherit from it and fill the protected
 * fields directly with AddRange while merging their children's lists. They then set each child's
 * lists to null through the setters, so after a merge a child's lists may be null rather than
 * empty. Every list starts empty, so a collection that was never filled still yields zero items.
 */
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;

using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    #region BglCollections
    /// <summary>
    /// A collection with all the different kinds of objects in a BglFile or BglSection
    /// </summary>
    public class BglCollection
    {
        #region Properties
        
        #region Airports

        /// <summary>
        /// Protected so that BglFile and BglSection can append merged results without going through
        /// the property.
        /// </summary>
        protected List<Airport> airports = new List<Airport>();

        /// <summary>
        /// The setter swaps the whole list reference, so the caller and this object then share the
        /// same list instance.
        /// </summary>
        public List<Airport> Airports
        {
            get
            {
                return airports;
            }

            set
            {
                airports = value;
            }
        }

        #endregion

        #region Vors

        protected List<Vor> vors = new List<Vor>();

        public List<Vor> Vors
        {
            get
            {
                return vors;
            }

            set
            {
                vors = value;
            }
        }
        #endregion

        #region Ilss

        protected List<Ils> ilss = new List<Ils>();
        public List<Ils> Ilss
        {
            get
            {
                return ilss;
            }

            set
            {
                ilss = value;
            }
        }
        #endregion

        #region Ndbs

        protected List<Ndb> ndbs = new List<Ndb>();
        public List<Ndb> Ndbs
        {
            get
            {
                return ndbs;
            }

            set
            {
                ndbs = value;
            }
        }
        #endregion

        #region Markers

        protected List<Marker> markers = new List<Marker>();
        public List<Marker> Markers
        {
            get
            {
                return markers;
            }

            set
            {
                markers = value;
            }
        }

        #endregion

        #region Boundaries

        protected List<Boundary> boundaries = new List<Boundary>();
        public List<Boundary> Boundaries
        {
            get
            {
                return boundaries;
            }

            set
            {
                boundaries = value;
            }
        }

        #endregion 

        #region Waypoints
        /// <summary>
        /// Waypoints follow the same rule as the other lists: empty at start, and replaceable or
        /// nullable through the setter.
        /// </summary>
        protected List<Waypoint> waypoints = new List<Waypoint>();
        public List<Waypoint> Waypoints
        {
            get
            {
                return waypoints;
            }

            set
            {
                waypoints = value;
            }
        }

        #endregion
        #endregion
    }
    #endregion
}
