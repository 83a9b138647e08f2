using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// Defines various values for the ResetTextureMaxLoad setting
    /// </summary>
    public enum ResetTextureMaxLoadValues
    {
        /// <summary>
        /// Each value other than DoNotReset equals the texture size it names.
        /// </summary>
        [Description("Do not reset")]
        DoNotReset = 0,
        [Description("1024")]
        _1024 = 1024,
        [Description("2048")]
        _2048 = 2048,
        [Description("4096")]
        _4096 = 4096
    }
}
