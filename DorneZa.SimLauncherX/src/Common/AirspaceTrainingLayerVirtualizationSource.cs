/*
 * Makes the shared airspace map layer source serve only Training boundaries, shown from their
 * configured zoom.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceTrainingLayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceTrainingLayerVirtualizationSource() : base(BoundaryTypes.Training) { }
    }
}
