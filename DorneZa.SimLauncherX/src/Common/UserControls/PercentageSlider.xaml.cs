/*
 * Wraps a slider with a popup that shows the rounded value while the thumb is being dragged. Value
 * is a double dependency property that binds two-way by default. Starting a drag opens the popup
 * and completing it closes it. Value changes rewrite the popup text. While the popup is open,
 * mouse moves over the control keep it centred on the pointer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.UserControls
{
    public partial class PercentageSlider : UserControl
    {
        #region Fields

        /// <summary>
        /// The name of the Value property.
        /// </summary>
        public const string ValuePropertyName = "Value";

        /// <summary>
        /// This defines the Value DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.Register("Value", typeof(double), typeof(PercentageSlider), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion

        #region Properties

        /// <summary>
        /// This is the instance property for the Value dependency property.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion

        /// <summary>
        /// Constructs a new instance of the <see cref="PercentageSlider" /> class.
        /// </summary>
        public PercentageSlider()
        {
            InitializeComponent();
            // The handler is attached to the whole control, not just the slider, so moves anywhere
            // over the control reposition the popup.
            this.MouseMove += new MouseEventHandler(MainPage_MouseMove);
        }

        void MainPage_MouseMove(object sender, MouseEventArgs e)
        {
            double positionX = e.GetPosition(slider1).X;
            if (xPopup.IsOpen)
            {
                // The popup follows the pointer only while the pointer is within the slider's
                // width. For example, with the pointer at x = 100 and text 30 wide, the offset
                // becomes 85.
                if (positionX >= 0 && positionX <= slider1.ActualWidth)
                {
                    xPopup.HorizontalOffset = e.GetPosition(slider1).X - xPopupText.ActualWidth / 2;
                }
            }
        }

        private void Slider_DragCompleted(object sender, Telerik.Windows.Controls.RadDragCompletedEventArgs e)
        {
            xPopup.IsOpen = false;
        }

        private void Slider_DragStarted(object sender, Telerik.Windows.Controls.RadDragStartedEventArgs e)
        {
            xPopup.IsOpen = true;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The null check skips updates that arrive before the text element exists. Math.Round
            // uses banker's rounding here, so 2.5 shows as 2 and 3.5 shows as 4.
            if (xPopupText != null)
                xPopupText.Text = Math.Round(e.NewValue, 0).ToString();
        }
    }
}
