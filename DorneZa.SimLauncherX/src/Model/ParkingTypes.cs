/*
 * Parking types with display labels, numbered from None at 0 to DockGA at 11.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum ParkingTypes
    {
        /// <summary>
        /// None is labelled Unknown, so its displayed text differs from its member name.
        /// </summary>
        [Description("Unknown")]
        None = 0,
        [Description("Ramp GA")]
        RampGA,
        [Description("Ramp GA Small")]
        RampGASmall,
        [Description("Ramp GA Medium")]
        RampGAMedium,
        [Description("Ramp GA Large")]
        RampGALarge,
        [Description("Ramp Cargo")]
        RampCargo,
        /// <summary>
        /// RampMilCargo is 6 and RampMilCombat is 7 here, while ParkingCategories numbers MIL_CARGO
        /// 4 and MIL_COMBAT 5.
        /// </summary>
        [Description("Ramp Military Cargo")]
        RampMilCargo,
        [Description("Ramp Military Combat")]
        RampMilCombat,
        [Description("Gate Small")]
        GateSmall,
        [Description("Gate Medium")]
        GateMedium,
        [Description("Gate Heavy")]
        GateHeavy,
        [Description("Dock GA")]
        DockGA
    }
}
