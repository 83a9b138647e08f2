/*
 * Makes the shared airspace map layer source serve only Class F boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceFLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceFLayerVirtualizationSource() : base(BoundaryTypes.ClassF) { }
    }
}
