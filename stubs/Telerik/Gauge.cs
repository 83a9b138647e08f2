// Stands in for Telerik UI for WPF: the gauges (RadRadialGauge, RadVerticalLinearGauge, RadialScale, Needle); they hold their scales and indicators, nothing is drawn.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadRadialGauge : ItemsControl
    {
    }

    public class RadVerticalLinearGauge : ItemsControl
    {
    }
}

namespace Telerik.Windows.Controls.Gauge
{
    /// <summary>A scale; its indicators are its items, so they share its data context.</summary>
    public class RadialScale : ItemsControl
    {
        public ItemCollection Indicators
        {
            get { return Items; }
        }
    }

    public class Needle : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(Needle));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
