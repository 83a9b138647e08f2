/*
 * Names boundary point kinds by fixed codes running from 1 to 6.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum BoundaryPointTypes
    {
        Start = 0x01,
        Line = 0x02,
        Origin = 0x03,
        ArcCw = 0x04,
        ArcCcw = 0x05,
        Circle = 0x06
    }
}
