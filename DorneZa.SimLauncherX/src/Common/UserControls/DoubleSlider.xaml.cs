using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.UserControls
{
    public partial class DoubleSlider : UserControl
    {
        #region Constants

        /// <summary>
        /// The name of the Value property.
        /// </summary>
        public const string ValuePropertyName = "Value";

        /// <summary>
        /// The name of the Min property.
        /// </summary>
        public const string MinPropertyName = "Min";

        /// <summary>
        /// The name of the Max property.
        /// </summary>
        public const string MaxPropertyName = "Max";

        #endregion

        #region Dependency Properties

        /// <summary>
        /// This defines the Value DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.Register("Value", typeof(double), typeof(DoubleSlider), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// This defines the Min DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty MinProperty
            = DependencyProperty.Register("Min", typeof(double), typeof(DoubleSlider), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// This defines the Max DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty MaxProperty
            = DependencyProperty.Register("Max", typeof(double), typeof(DoubleSlider), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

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

        /// <summary>
        /// This is the instance property for the Min dependency property.
        /// </summary>
        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        /// <summary>
        /// This is the instance property for the Max dependency property.
        /// </summary>
        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        #endregion
        
        /// <summary>
        /// Constructs a new instance of the <see cref="DoubleSlider" /> class.
        /// </summary>
        public DoubleSlider()
        {
            InitializeComponent();
            // The handler sits on the whole control so the popup can follow the pointer even when
            // it leaves the thumb during a drag.
            this.MouseMove += new MouseEventHandler(MainPage_MouseMove);
            
        }

        /// <summary>
        /// Centers the popup over the pointer while dragging. Pointer positions outside the
        /// slider's width leave the popup where it was, so it stops at the ends.
        /// </summary>
        void MainPage_MouseMove(object sender, MouseEventArgs e)
        {
            double positionX = e.GetPosition(slider1).X;
            if (xPopup.IsOpen)
            {
                if (positionX >= 0 && positionX <= slider1.ActualWidth)
                {
                    // Subtracting half the text width centers it; for example, pointer at 120 and
                    // text 30 wide gives offset 105.
                    xPopup.HorizontalOffset = e.GetPosition(slider1).X - xPopupText.ActualWidth / 2;
                }
            }
        }

        /// <summary>
        /// The popup is visible only between drag start and drag completion.
        /// </summary>
        private void Slider_DragCompleted(object sender, Telerik.Windows.Controls.RadDragCompletedEventArgs e)
        {
            xPopup.IsOpen = false;
        }

        private void Slider_DragStarted(object sender, Telerik.Windows.Controls.RadDragStartedEventArgs e)
        {
            xPopup.IsOpen = true;
        }

        /// <summary>
        /// The popup text is refreshed on every value change, rounded to a whole number, so it is
        /// current when a drag opens it.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The guard covers ValueChanged firing while InitializeComponent applies the initial
            // binding, before xPopupText is assigned.
            if (xPopupText != null)
                xPopupText.Text = Math.Round(e.NewValue, 0).ToString();
        }
    }
}
