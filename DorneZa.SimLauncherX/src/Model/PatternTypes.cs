/*
 * Pattern side with fixed codes: Left is 0 and the default, and Right is 1.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum PatternTypes
    {
        Left = 0,
        Right = 1
    }
}
