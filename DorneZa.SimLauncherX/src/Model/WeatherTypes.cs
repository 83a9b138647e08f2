/*
 * Weather source kinds coded 0 to 4; Theme is the default and has no Description, and the other
 * labels are bracketed.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum WeatherTypes
    {
        Theme = 0,
        [Description("[Real world static]")]
        RealWorldStatic = 1,
        [Description("[User defined]")]
        UserDefined = 2,
        [Description("[Real world dynamic]")]
        RealWorldDynamic = 3,
        [Description("[Unknown weather]")]
        Unknown = 4
    }
}
