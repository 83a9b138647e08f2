/*
 * Makes the shared airspace map layer source serve only Prohibited boundaries, shown from their
 * configured zoom.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceProhibitedLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceProhibitedLayerVirtualizationSource() : base(BoundaryTypes.Prohibited) { }
    }
}
