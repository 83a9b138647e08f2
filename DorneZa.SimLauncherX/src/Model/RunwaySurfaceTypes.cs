/*
 * Surface codes are explicit and have gaps, such as 5, 6, 10 and 11, and Unknown sits at 254;
 * Concrete at zero is the default.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum RunwaySurfaceTypes
    {
        Concrete = 0,
        Grass = 1,
        Water = 2,
        Cement = 3,
        Asphalt = 4,
        Clay = 7,
        Snow = 8,
        Ice = 9,
        Dirt = 12,
        Coral = 13,
        Gravel = 14,
        [Description("Oil treated")]
        OilTreated = 15,
        [Description("Steel mats")]
        SteelMats = 16,
        Bituminous = 17,
        Brick = 18,
        Macadam = 19,
        Planks = 20,
        Sand = 21,
        Shale = 22,
        Tarmac = 23,
        /// <summary>
        /// Only OilTreated and SteelMats carry a Description; the others display their member
        /// names.
        /// </summary>
        Unknown = 254,
    }
}
