/*
 * Helipad marking kinds numbered from zero; None is the default value.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum HelipadTypes
    {
        None,
        H,
        Square,
        Circle,
        Medical
    }
}
