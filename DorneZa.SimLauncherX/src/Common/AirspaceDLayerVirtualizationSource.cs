/*
 * Makes the shared airspace map layer source serve only Class D boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceDLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceDLayerVirtualizationSource() : base(BoundaryTypes.ClassD) { }
    }
}
