/*
 * Piston, not None, is zero, so an unset EngineTypes value reads as Piston.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum EngineTypes
    {
        Piston,
        Jet,
        None,
        [Description("Helo-turbine")]
        HeloTurbine,
        Rocket,
        [Description("Turboprop")]
        TurboProp

    }
}
