/*
 * Makes the shared airspace map layer source serve only Mode C boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceModeCLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceModeCLayerVirtualizationSource() : base(BoundaryTypes.ModeC) { }
    }
}
