/*
 * Both is 3, numerically Left plus Right; no Flags attribute is declared.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum PushbackTypes
    {
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3
    }
}
