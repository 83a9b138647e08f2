/*
 * Makes the shared airspace map layer source serve only Class B boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceBLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceBLayerVirtualizationSource() : base(BoundaryTypes.ClassB) { }
    }
}
