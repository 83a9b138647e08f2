/*
 * Map object kinds with display labels, numbered from zero in declaration order; Airport is the
 * default.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum MapDatabaseObjectType
    {
        [Description("Airport")]
        Airport,
        [Description("VOR")]
        Vor,
        [Description("NDB")]
        Ndb,
        [Description("Waypoint")]
        Waypoint,
        [Description("Placemark")]
        Placemark
    }
}
