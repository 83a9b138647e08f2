/*
 * Radios passed to TuneRadioAsync; all but Vor1, Vor2 and Xpndr have a Standby counterpart.
 */
namespace DorneZa.SimLauncherX.Model.Common
{
    public enum RadioType
    {
        Com1,
        Com1Standby,
        Com2,
        Com2Standby,
        Nav1,
        Nav1Standby,
        Nav2,
        Nav2Standby,
        Vor1,
        Vor2,
        Adf1,
        Adf1Standby,
        Adf2,
        Adf2Standby,
        Xpndr
    }
}
