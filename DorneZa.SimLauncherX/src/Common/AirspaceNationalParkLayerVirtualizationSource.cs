/*
 * Makes the shared airspace map layer source serve only National Park boundaries, shown from their
 * configured zoom.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceNationalParkLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceNationalParkLayerVirtualizationSource() : base(BoundaryTypes.NationalPark) { }
    }
}
