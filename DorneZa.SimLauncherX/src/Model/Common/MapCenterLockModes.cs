/*
 * Map centering modes; Locked is zero and therefore the default value.
 */
namespace DorneZa.SimLauncherX.Model.Common
{
    public enum MapCenterLockModes
    {
        Locked,
        Follow,
        Unlocked
    }
}
