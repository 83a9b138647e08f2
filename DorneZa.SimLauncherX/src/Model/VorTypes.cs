/*
 * Terminal is 1, Low 2 and High 3, then Vot jumps to 5 with the label VORTAC; 0 and 4 are unnamed.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum VorTypes
    {
        [Description("Terminal VOR")]
        Terminal = 1,
        [Description("Low altitude VOR")]
        Low,
        [Description("High altitude VOR")]
        High,
        [Description("VORTAC")]
        Vot = 5
    }
}
