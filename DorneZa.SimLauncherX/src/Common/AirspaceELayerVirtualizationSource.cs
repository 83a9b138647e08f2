/*
 * Makes the shared airspace map layer source serve only Class E boundaries.
 */
namespace DorneZa.SimLauncherX.Common
{
    using DorneZa.SimLauncherX.Model;

    public class AirspaceELayerVirtualizationSource : AirspaceLayerVirtualizationSource
    {
        public AirspaceELayerVirtualizationSource() : base(BoundaryTypes.ClassE) { }
    }
}
