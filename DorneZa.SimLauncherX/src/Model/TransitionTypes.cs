/*
 * Transition kinds numbered from zero; None is the default, and Full and Dme carry labels.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum TransitionTypes
    {
        [Description("")]
        None,
        [Description("Full")]
        Full,
        [Description("DME")]
        Dme
    }
}
