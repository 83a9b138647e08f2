namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// Simulator type
    /// </summary>
    public enum Simulator
    {
        /// <summary>
        /// None is zero and is the default.
        /// </summary>
        None, 
        FSX,
        Prepar3D
    }
}
