/*
 * Parking categories with display labels; only RAMP is set explicitly to 0, and the rest follow in
 * order up to OTHER at 6.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum ParkingCategories
    {
        [Description("Ramp")]
        RAMP = 0,
        [Description("Cargo")]
        CARGO,
        [Description("Gate")]
        GATE,
        [Description("Dock")]
        DOCK,
        [Description("Military cargo")]
        MIL_CARGO,     
        [Description("Military combat")]
        MIL_COMBAT,
        [Description("Other")]
        OTHER
    }
}
