/*
 * Makes the shared airspace map layer source serve only MOA boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceMoaLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceMoaLayerVirtualizationSource() : base(BoundaryTypes.Moa) { }
    }
}
