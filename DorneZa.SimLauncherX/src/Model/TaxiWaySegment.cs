/*
 * A plain holder for one taxiway segment: two end locations, a midpoint, a rotation angle and the
 * taxiway name.
 */
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Model
{
    public class TaxiWaySegment
    {
        public Location LocationA { get; set; }
        public Location LocationB { get; set; }
        public Location MidPoint { get; set; }

        public double RotationAngle { get; set; }

        public string TaxiWayName { get; set; }

    }
}
