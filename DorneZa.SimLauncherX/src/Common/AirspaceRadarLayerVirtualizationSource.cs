/*
 * Makes the shared airspace map layer source serve only Radar boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceRadarLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceRadarLayerVirtualizationSource() : base(BoundaryTypes.Radar) { }
    }
}
