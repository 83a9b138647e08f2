/*
 * Makes the shared airspace map layer source serve only Class C boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceCLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceCLayerVirtualizationSource() : base(BoundaryTypes.ClassC) { }
    }
}
