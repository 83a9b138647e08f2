/*
 * Makes the shared airspace map layer source serve only Warning boundaries, shown from their
 * configured zoom.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceWarningLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceWarningLayerVirtualizationSource() : base(BoundaryTypes.Warning) { }
    }
}
