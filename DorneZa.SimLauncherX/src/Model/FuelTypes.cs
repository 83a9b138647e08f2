/*
 * AvGas is 1 and JetA is 2; zero, the default, has no name.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum FuelTypes
    {
        [Description("Avgas")]
        AvGas = 1,
        [Description("Jet-A")]
        JetA
    }
}
