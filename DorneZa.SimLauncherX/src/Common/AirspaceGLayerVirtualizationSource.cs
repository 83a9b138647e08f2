/*
 * Makes the shared airspace map layer source serve only Class G boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceGLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceGLayerVirtualizationSource() : base(BoundaryTypes.ClassG) { }
    }
}
