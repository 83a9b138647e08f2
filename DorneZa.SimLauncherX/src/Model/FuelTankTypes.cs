/*
 * Fuel tank positions numbered from zero in declaration order, so reordering them changes the
 * codes.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum FuelTankTypes
    {
        Center1,
        Center2,
        Center3,
        Leftmain,
        Leftaux,
        Lefttip,
        Rightmain,
        Rightaux,
        Righttip,
        External1,
        External2
    }
}
