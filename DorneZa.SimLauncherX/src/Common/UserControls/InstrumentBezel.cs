using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DorneZa.SimLauncherX.Common.UserControls
{
    /// <summary>
    /// The round frame drawn over an instrument's face.
    /// </summary>
    public class InstrumentBezel : UserControl
    {
        public InstrumentBezel()
        {
            IsHitTestVisible = false;
            Content = new Ellipse { Stroke = Brushes.DimGray, StrokeThickness = 6 };
        }
    }
}
