/*
 * IFR or VFR plan type with uppercase display labels; Ifr is the default.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum FlightPlanTypes
    {
        [Description("IFR")]
        Ifr,
        [Description("VFR")]
        Vfr
    }
}
