using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Common.UserControls
{
    /// <summary>
    /// The map's scale bar in nautical miles: a bar of a round distance (1, 2 or 5 times a power of
    /// ten) at most BarWidth pixels long for the map's zoom level and latitude.
    /// </summary>
    public class NauticalMileScale : UserControl
    {
        private const double BarWidth = 150;
        private readonly Rectangle bar = new Rectangle { Height = 4, Fill = Brushes.Black, HorizontalAlignment = HorizontalAlignment.Left };
        private readonly TextBlock text = new TextBlock();

        public NauticalMileScale()
        {
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Bottom;
            Margin = new Thickness(10);
            IsHitTestVisible = false;
            var panel = new StackPanel();
            panel.Children.Add(text);
            panel.Children.Add(bar);
            Content = panel;
        }

        /// <summary>
        /// Nautical miles per pixel of a Mercator map of 256-pixel tiles: the earth's circumference
        /// times the cosine of the latitude over the world's width of 256 * 2^zoom pixels.
        /// </summary>
        public static double NauticalMilesPerPixel(double latitude, int zoomLevel)
        {
            return Math.Cos(latitude * Math.PI / 180) * 2 * Math.PI * 6378137 / (256 * Math.Pow(2, zoomLevel)) / Constants.NMILE_TO_METER;
        }

        /// <summary>
        /// Sizes the bar and its text for the map at this latitude and zoom level.
        /// </summary>
        public void Update(double latitude, int zoomLevel)
        {
            var perPixel = NauticalMilesPerPixel(latitude, zoomLevel);
            var distance = RoundDistance(perPixel * BarWidth);
            bar.Width = distance / perPixel;
            text.Text = distance.ToString("0.###") + " NM";
        }

        /// <summary>
        /// The largest 1, 2 or 5 times a power of ten not above the distance, e.g. 3.7 gives 2.
        /// </summary>
        public static double RoundDistance(double distance)
        {
            var power = Math.Pow(10, Math.Floor(Math.Log10(distance)));
            var first = distance / power;
            return (first >= 5 ? 5 : first >= 2 ? 2 : 1) * power;
        }
    }
}
