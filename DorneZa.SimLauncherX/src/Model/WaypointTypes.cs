/*
 * Waypoint kinds with explicit codes 1 to 16, each with a display label.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum WaypointTypes
    {
        [Description("Named")]
        Named = 1,
        [Description("Unnamed")]
        UnNamed = 2,
        [Description("VOR")]
        Vor = 3,
        [Description("NDB")]
        Ndb = 4,
        [Description("Off Route")]
        OffRoute = 5,
        [Description("IAF")]
        Iaf = 6,
        [Description("FAF")]
        Faf = 7,
        /// <summary>
        /// Several members are single letters that are told apart only by their Description text;
        /// Other is labelled Unknown.
        /// </summary>
        [Description("Airport")]
        A = 8,
        [Description("Departure airport")]
        Adep = 9,
        [Description("Destination airport")]
        Ades = 10,
        [Description("Intersection")]
        I = 11,
        /// <summary>
        /// V and N repeat the VOR and NDB labels of codes 3 and 4, so a label alone does not
        /// identify one code.
        /// </summary>
        [Description("VOR")]
        V = 12,
        [Description("NDB")]
        N = 13,
        [Description("User")]
        U = 14,
        [Description("ATC")]
        T = 15,
        [Description("Unknown")]
        Other = 16
    }
}
