/*
 * Makes the shared airspace map layer source serve only Alert boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceAlertLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceAlertLayerVirtualizationSource() : base(BoundaryTypes.Alert) { }
    }
}
