/*
 * Makes the shared airspace map layer source serve only Restricted boundaries, shown from their
 * configured zoom.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceRestrictedLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceRestrictedLayerVirtualizationSource() : base(BoundaryTypes.Restricted) { }
    }
}
