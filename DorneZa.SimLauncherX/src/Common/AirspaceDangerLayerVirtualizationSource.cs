/*
 * Makes the shared airspace map layer source serve only Danger boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceDangerLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceDangerLayerVirtualizationSource() : base(BoundaryTypes.Danger) { }
    }
}
