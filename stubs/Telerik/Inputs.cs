// Stands in for Telerik UI for WPF: the input controls (RadButton, RadNumericUpDown, masked inputs, RadSlider, RadColorPicker, RadComboBox, RadExpander); they keep their values, nothing is drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Telerik.Windows;
using Telerik.Windows.Controls.MaskedInput;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class RadComboBox : ComboBox
    {
    }

    public class RadExpander : Expander
    {
    }

    public class RadNumericUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadNumericUpDown), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty NumberDecimalDigitsProperty =
            DependencyProperty.Register("NumberDecimalDigits", typeof(int), typeof(RadNumericUpDown), new PropertyMetadata(2));

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int NumberDecimalDigits
        {
            get { return (int)GetValue(NumberDecimalDigitsProperty); }
            set { SetValue(NumberDecimalDigitsProperty, value); }
        }
    }

    public class RadMaskedTextInput : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(RadMaskedTextInput), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public event RadRoutedEventHandler ValueChanged;

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var input = (RadMaskedTextInput)d;
            if (input.ValueChanged != null)
            {
                input.ValueChanged(input, new RadMaskedInputValueChangingEventArgs(e.OldValue, e.NewValue));
            }
        }
    }

    public class RadMaskedNumericInput : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadMaskedNumericInput), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>The value as text.</summary>
        public string Text
        {
            // This stub formats Value with the current culture, ignores any mask and gives an
            // empty string for null; Telerik's masked input gives the text as shown through its
            // mask.
            get { return Value.HasValue ? Value.Value.ToString() : string.Empty; }
        }
    }

    public class RadDragStartedEventArgs : RadRoutedEventArgs
    {
    }

    public class RadDragCompletedEventArgs : RadRoutedEventArgs
    {
    }

    /// <summary>A slider that also reports the start and end of a thumb drag.</summary>
    public class RadSlider : Slider
    {
        public event System.EventHandler<RadDragStartedEventArgs> DragStarted;

        public event System.EventHandler<RadDragCompletedEventArgs> DragCompleted;

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            base.OnThumbDragStarted(e);
            if (DragStarted != null)
            {
                DragStarted(this, new RadDragStartedEventArgs());
            }
        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            base.OnThumbDragCompleted(e);
            if (DragCompleted != null)
            {
                DragCompleted(this, new RadDragCompletedEventArgs());
            }
        }
    }

    public class RadColorPicker : Control
    {
        /// <summary>The picker's main button was clicked.</summary>
        public event RoutedEventHandler Click;

        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(RadColorPicker), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(RadColorPicker));

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }
    }
}

namespace Telerik.Windows.Controls.MaskedInput
{
    public class RadMaskedInputValueChangingEventArgs : RadRoutedEventArgs
    {
        public RadMaskedInputValueChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }
}
