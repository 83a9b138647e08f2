/*
 * Location is read-only, while Heading and MagneticVariation can be set.
 */
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    public interface ILocation
    {
        GeoLocation Location { get; }
        double Heading { get; set; }
        double MagneticVariation { get; set; }
    }
}
