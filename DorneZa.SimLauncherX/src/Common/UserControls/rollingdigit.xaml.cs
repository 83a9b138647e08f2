/*
 * Shows one digit by sliding a vertical stack of digits. Value is first coerced to its remainder
 * modulo 10. On each change, the stack's top margin is animated over 0.2 seconds to an offset
 * computed from the new value. When WholeNumbers is set, the value is floored first. Once the
 * animation completes it is removed and the final margin is set directly, so the next animation
 * starts from that margin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DorneZa.SimLauncherX.Common.UserControls
{
    public partial class RollingDigit : UserControl
    {
        #region Fields

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(RollingDigit),
  new PropertyMetadata(0.0, OnValueChanged, OnCoerceValue));

        private double oldValue;
        
        #endregion

        #region Dependency properties

        public static readonly DependencyProperty WholeNumbersProperty = DependencyProperty.Register("WholeNumbers", typeof(Boolean), typeof(RollingDigit),
new PropertyMetadata(false));

        #endregion      

        /// <summary>
        /// Constructs a new instance of the <see cref="RollingDigit" /> class.
        /// </summary>
        public RollingDigit()
        {
            InitializeComponent();
            xDigitStack.Margin = new Thickness(0, 0, 0, 0);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the previously displayed value.
        /// </summary>
        public double OldValue
        {
            get { return oldValue; }
            set { oldValue = value; }
        }

        /// <summary>
        /// This is the instance property for the Value dependency property.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        #endregion

        private static object OnCoerceValue(DependencyObject d, object baseValue)
        {
            // The C# remainder keeps the sign of the input, so -13 becomes -3 and 23.5 becomes
            // 3.5. The offset formula applies Math.Abs to handle the negative case.
            return ((double)baseValue) % 10;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rollingDigit = (RollingDigit)d;
            double newValue;
            if (rollingDigit.WholeNumbers)
            {
                // With WholeNumbers set, 3.7 shows as 3. Without it, fractional values stop
                // between two digits; for example, 3.5 gives a margin of -73.
                newValue = Math.Floor((Double)e.NewValue);
            }
            else
            {
                newValue = (Double)e.NewValue;
            }
            // The offset is -3 - n * 20, with zero mapped to row 10 instead of row 0. So 7 gives
            // -143, 9 gives -183 and 0 gives -203. The animation starts from the current margin.
            var offsetAnimation = new ThicknessAnimation()
            {
                Duration = TimeSpan.FromSeconds(0.2),
                From = rollingDigit.xDigitStack.Margin,
                To = new Thickness(0, -3 - (newValue == 0 ? 10 : Math.Abs(newValue)) * 20, 0, 0)
            };

            offsetAnimation.Completed += (s, a) =>
            {
                // Removing the animation is required. Otherwise the held end value would keep
                // overriding the margin, and the local assignment below would have no visible
                // effect.
                rollingDigit.xDigitStack.BeginAnimation(FrameworkElement.MarginProperty, null);
                rollingDigit.xDigitStack.Margin = new Thickness(0, -3 - (newValue == 0 ? 10 : Math.Abs(newValue)) * 20, 0, 0);
            };

            rollingDigit.xDigitStack.BeginAnimation(FrameworkElement.MarginProperty, offsetAnimation);

            // Records the value actually displayed, after any flooring, rather than the raw
            // coerced value.
            rollingDigit.OldValue = newValue;
        }

        /// <summary>
        /// This is the instance property for the WholeNumbers dependency property.
        /// </summary>
        public bool WholeNumbers
        {
            get { return (bool)GetValue(WholeNumbersProperty); }
            set { SetValue(WholeNumbersProperty, value); }
        }
    }
}
