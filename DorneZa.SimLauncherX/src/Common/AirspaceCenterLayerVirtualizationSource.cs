/*
 * Makes the shared airspace map layer source serve only Center boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceCenterLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceCenterLayerVirtualizationSource() : base(BoundaryTypes.Center) { }
    }
}
