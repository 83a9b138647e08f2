/*
 * Joystick setting values; DoNotChange is zero, so it is the default.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model.Common
{
    public enum JoystickModes
    {
        [Description("Do not change")]
        DoNotChange,
        Enabled,
        Disabled
    }
}
