/*
 * Fuel amounts are given by weight or by volume; Weight is the default.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum FuelUnits
    {
        Weight,
        Volume
    }
}
