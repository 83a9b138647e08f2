/*
 * Attached properties that XAML sets on transforms, charts and series. AnimatedAngle,
 * AnimatedShiftX and AnimatedShiftY turn each new value into a 400 ms eased animation of a
 * RotateTransform angle or a TranslateTransform offset. Drag-to-select on a RadCartesianChart
 * keeps its state per chart in the private FromPosition, ToPosition and IsSelectionRectangleShown
 * properties. Button-down records the start point and adds a styled rectangle to the chart's
 * adorner canvas, mouse-move clamps the end point and resizes the rectangle, and button-up marks
 * the data points under it as selected, removes it and sends a ChartSelectionChangedMessage.
 * EncryptedPassword only stores a SecureString, and CheckDesingMode gives a ScatterLineSeries
 * Direct2D render options outside the designer.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.Utilities;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Every property value is stored on the DependencyObject it is attached to, so the class
    /// itself keeps no per-instance state apart from the tag constant.
    /// </summary>
    public static class AttachedProperties
    {
        #region EncryptedPassword (AttachedProperty)
        // AttachedProperty definition for EncryptedPassword, because Binding to the
        // SecureString Property of the SetupBox was not possible or did not work
        public static readonly DependencyProperty EncryptedPasswordProperty =
            DependencyProperty.RegisterAttached("EncryptedPassword", typeof(SecureString), typeof(AttachedProperties), new PropertyMetadata());

        public static SecureString GetEncryptedPassword(DependencyObject obj)
        {
            return (SecureString)obj.GetValue(EncryptedPasswordProperty);
        }

        public static void SetEncryptedPassword(DependencyObject obj, SecureString value)
        {
            obj.SetValue(EncryptedPasswordProperty, value);
        }
        #endregion

        #region AnimatedAngle (AttachedProperty)
        // AttachedProperty definition for the Angle property of a RotateTransform
        // with an animation (http://www.codeproject.com/Tips/368767/Extended-Rotate-Translate-Scale-Transforms-for-XAM)

        public static readonly DependencyProperty AnimatedAngleProperty =
            DependencyProperty.RegisterAttached("AnimatedAngle",
                                                typeof(double),
                                                typeof(AttachedProperties),
                                                new PropertyMetadata(0.0, OnAnimatedAngleChanged, CoerceAnimatedAngle));

        public static double GetAnimatedAngle(DependencyObject obj)
        {
            return (double)obj.GetValue(AnimatedAngleProperty);
        }

        public static void SetAnimatedAngle(DependencyObject obj, double value)
        {
            obj.SetValue(AnimatedAngleProperty, value);
        }

        /// <summary>
        /// Coercion runs before OnAnimatedAngleChanged, so the animation targets the reduced value.
        /// C# % keeps the sign: 725 becomes 5 and -450 becomes -90. Exactly 360 or -360 passes
        /// unchanged because the test is strict. NaN fails the test and passes through, and an
        /// infinity becomes NaN (infinity % 360).
        /// </summary>
        private static object CoerceAnimatedAngle(DependencyObject d, object baseValue)
        {
            var angle = (double)baseValue;
            if (Math.Abs(angle) > 360.0)
            {
                return angle % 360.0;
            }
            return angle;
        }

        /// <summary>
        /// BeginAnimation is given only a To value. A change that arrives mid-animation therefore
        /// starts from the angle currently shown, not from the last target.
        /// </summary>
        private static void OnAnimatedAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var transform = (RotateTransform)d;
            if (transform != null)
            {
                var newValue = (double)e.NewValue;
                // Non-finite targets are replaced by 0 so the DoubleAnimation always gets a finite
                // To. An infinite input already reaches here as NaN after coercion.
                if (double.IsNaN(newValue) || double.IsNegativeInfinity(newValue) || double.IsPositiveInfinity(newValue))
                {
                    newValue = 0;
                }
                // PowerEase with power 5 in EaseInOut mode starts and ends slowly, with most of
                // the movement in the middle of the 400 ms.
                transform.BeginAnimation(RotateTransform.AngleProperty,
                                              new DoubleAnimation
                                              {
                                                  To = newValue,
                                                  Duration = TimeSpan.FromMilliseconds(400),
                                                  EasingFunction = new PowerEase { EasingMode = EasingMode.EaseInOut, Power = 5 }
                                              });
            }
        }
        #endregion
        #region AnimatedShiftX (AttachedProperty)
        //AttachedProperty definition for the X property of a TranslateTransform with animation.
        //http://www.codeproject.com/Tips/368767/Extended-Rotate-Translate-Scale-Transforms-for-XAM
        public static readonly DependencyProperty AnimatedShiftXProperty =
            DependencyProperty.RegisterAttached("AnimatedShiftX",
                                                typeof(double),
                                                typeof(AttachedProperties),
                                                new PropertyMetadata(0.0, OnAnimatedShiftXChanged));

        public static double GetAnimatedShiftX(DependencyObject obj)
        {
            return (double)obj.GetValue(AnimatedShiftXProperty);
        }

        public static void SetAnimatedShiftX(DependencyObject obj, double value)
        {
            obj.SetValue(AnimatedShiftXProperty, value);
        }

        /// <summary>
        /// This works like the angle handler but has no coercion, so any finite offset is used as
        /// given. NaN and infinities fall back to 0.
        /// </summary>
        private static void OnAnimatedShiftXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var transform = (TranslateTransform)d;
            if (transform != null)
            {
                var newValue = (double)e.NewValue;
                if (double.IsNaN(newValue) || double.IsNegativeInfinity(newValue) || double.IsPositiveInfinity(newValue))
                {
                    newValue = 0;
                }
                transform.BeginAnimation(TranslateTransform.XProperty,
                        new DoubleAnimation
                        {
                            To = newValue,
                            Duration = TimeSpan.FromMilliseconds(400),
                            EasingFunction = new PowerEase { EasingMode = EasingMode.EaseInOut, Power = 5 }
                        });
            }
        }
        #endregion
        #region AnimatedShiftY (AttachedProperty)
        //AttachedProperty definition for the Y property of a TranslateTransform with animation.
        //http://www.codeproject.com/Tips/368767/Extended-Rotate-Translate-Scale-Transforms-for-XAM
        public static readonly DependencyProperty AnimatedShiftYProperty =
            DependencyProperty.RegisterAttached("AnimatedShiftY",
                                                typeof(double),
                                                typeof(AttachedProperties),
                                                new PropertyMetadata(0.0, OnAnimatedShiftYChanged));

        public static double GetAnimatedShiftY(DependencyObject obj)
        {
            return (double)obj.GetValue(AnimatedShiftYProperty);
        }

        public static void SetAnimatedShiftY(DependencyObject obj, double value)
        {
            obj.SetValue(AnimatedShiftYProperty, value);
        }

        /// <summary>
        /// This animates the transform's Y offset over the same 400 ms eased curve as the X offset.
        /// </summary>
        private static void OnAnimatedShiftYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var transform = (TranslateTransform)d;
            if (transform != null)
            {
                transform.BeginAnimation(TranslateTransform.YProperty,
                        new DoubleAnimation
                        {
                            To = (double)e.NewValue,
                            Duration = TimeSpan.FromMilliseconds(400),
                            EasingFunction = new PowerEase { EasingMode = EasingMode.EaseInOut, Power = 5 }
                        });
            }
        }
        #endregion
        #region IsDragToSelectEnabled (AttachedProperty)
        /// <summary>
        /// Changing this flag on a RadCartesianChart subscribes or unsubscribes the three mouse
        /// handlers below. It has no effect on any other element.
        /// </summary>
        public static readonly DependencyProperty IsDragToSelectEnabledProperty =
           DependencyProperty.RegisterAttached(
              "IsDragToSelectEnabled", typeof(bool), typeof(AttachedProperties),
              new PropertyMetadata(false, IsDragToSelectEnabledChanged));

        public static bool GetIsDragToSelectEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragToSelectEnabledProperty);
        }

        public static void SetIsDragToSelectEnabled(
            DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragToSelectEnabledProperty, value);
        }
        #endregion
        #region SelectionRectangleStyleProperty (AttachedProperty)
        /// <summary>
        /// The style's TargetType decides which element BuildSelectionRectangle creates. The style
        /// must be set before the first drag, because a press inside the plot area builds the
        /// rectangle from it.
        /// </summary>
        public static readonly DependencyProperty SelectionRectangleStyleProperty =
           DependencyProperty.RegisterAttached("SelectionRectangleStyle", typeof(Style), typeof(AttachedProperties), new PropertyMetadata());

        public static Style GetSelectionRectangleStyle(DependencyObject obj)
        {
            return (Style)obj.GetValue(SelectionRectangleStyleProperty);
        }

        public static void SetSelectionRectangleStyle(DependencyObject obj, Style value)
        {
            obj.SetValue(SelectionRectangleStyleProperty, value);
        }

        /// <summary>
        /// This holds the drag start point in chart coordinates from e.GetPosition(chart). It is
        /// private per-chart state written on button-down.
        /// </summary>
        private static readonly DependencyProperty FromPositionProperty = DependencyProperty.RegisterAttached(
            "FromPosition", typeof(Point), typeof(AttachedProperties), new PropertyMetadata());

        private static Point GetFromPosition(DependencyObject obj)
        {
            return (Point)obj.GetValue(FromPositionProperty);
        }

        private static void SetFromPosition(DependencyObject obj, Point value)
        {
            obj.SetValue(FromPositionProperty, value);
        }

        /// <summary>
        /// This holds the current drag end point. Button-down sets it equal to FromPosition, and
        /// mouse-move updates it clamped to the plot area.
        /// </summary>
        private static readonly DependencyProperty ToPositionProperty = DependencyProperty.RegisterAttached(
            "ToPosition", typeof(Point), typeof(AttachedProperties), new PropertyMetadata());

        private static Point GetToPosition(DependencyObject obj)
        {
            return (Point)obj.GetValue(ToPositionProperty);
        }

        private static void SetToPosition(DependencyObject obj, Point value)
        {
            obj.SetValue(ToPositionProperty, value);
        }

        /// <summary>
        /// This is true between a button-down inside the plot area and the next button-up.
        /// Mouse-move does nothing while it is false.
        /// </summary>
        private static readonly DependencyProperty IsSelectionRectangleShownProperty =
            DependencyProperty.RegisterAttached("IsSelectionRectangleShown", typeof(bool), typeof(AttachedProperties),
            new PropertyMetadata(false));

        private static bool GetIsSelectionRectangleShown(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSelectionRectangleShownProperty);
        }

        private static void SetIsSelectionRectangleShown(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectionRectangleShownProperty, value);
        }

        /// <summary>
        /// This tag marks the created rectangle so later handlers can find it among the chart's
        /// descendants.
        /// </summary>
        private const string SelectionRectangleTag = "SelectionRectangleTag";

        /// <summary>
        /// Old handlers are removed before new ones are added, so turning the flag off and on never
        /// subscribes twice. Targets that are not a RadCartesianChart are ignored.
        /// </summary>
        private static void IsDragToSelectEnabledChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            var chart = target as RadCartesianChart;
            if (chart == null)
            {
                return;
            }
            if ((bool)args.OldValue)
            {
                chart.MouseLeftButtonDown -= ChartMouseLeftButtonDown;
                chart.MouseLeftButtonUp -= ChartMouseLeftButtonUp;
                chart.MouseMove -= ChartMouseMove;
            }
            if ((bool)args.NewValue)
            {
                chart.MouseLeftButtonDown += ChartMouseLeftButtonDown;
                chart.MouseLeftButtonUp += ChartMouseLeftButtonUp;
                chart.MouseMove += ChartMouseMove;
            }
        }

        /// <summary>
        /// Both positions are reset before the plot-area test, so a press outside the plot area
        /// still records a zero-width span but shows no rectangle. The hit test uses the point
        /// shifted by the zoom offset. Capturing the mouse keeps move and up events arriving when
        /// the cursor leaves the chart.
        /// </summary>
        private static void ChartMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var chart = (RadCartesianChart)sender;
            var position = e.GetPosition(chart);
            SetFromPosition(chart, position);
            SetToPosition(chart, position);
            var chartPosition = ConvertWindowToPlotAreaClip(position, chart);
            if (!chart.PlotAreaClip.Contains(chartPosition.X, chartPosition.Y))
            {
                return;
            }
            chart.CaptureMouse();
            // First throws if the chart's visual tree holds no Canvas named adornerContainer.
            var adornerLayer = chart.ChildrenOfType<Canvas>().First(c => c.Name == "adornerContainer");
            var selectionRectangle = BuildSelectionRectangle(GetSelectionRectangleStyle(chart));
            adornerLayer.Children.Add(selectionRectangle);
            UpdateSelectionRectanglePositionAndSize(chart);
            SetIsSelectionRectangleShown(chart, true);
        }

        /// <summary>
        /// This runs on every button-up, also after a press outside the plot area. In that case
        /// From and To are equal, so the selection rectangle has zero width. Selection is computed
        /// before the rectangle is removed, and FirstOrDefault tolerates a rectangle that was never
        /// added.
        /// </summary>
        private static void ChartMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var chart = (RadCartesianChart)sender;
            UpdateDataPointsInSelectionRectangle(chart);
            chart.ReleaseMouseCapture();
            var adornerLayer = chart.ChildrenOfType<Canvas>().First(c => c.Name == "adornerContainer");
            var selectionRectangle = chart.ChildrenOfType<FrameworkElement>().FirstOrDefault(r => Equals(r.Tag, SelectionRectangleTag));
            if (selectionRectangle != null)
            {
                adornerLayer.Children.Remove(selectionRectangle);
            }
            SetIsSelectionRectangleShown(chart, false);
        }

        /// <summary>
        /// The end point is clamped to the plot area in window coordinates. For example, with the
        /// plot area starting at X 50 and 300 wide, maxX is 350, so a cursor at X 400 is stored as
        /// 350 and one at X 20 as 50.
        /// </summary>
        private static void ChartMouseMove(object sender, MouseEventArgs e)
        {
            var chart = (RadCartesianChart)sender;
            if (!GetIsSelectionRectangleShown(chart))
            {
                return;
            }
            var plotAreaClip = chart.PlotAreaClip;
            // The clip origin is turned back into window coordinates by subtracting the zoom
            // offset, so the bounds compare with raw mouse positions.
            var windowPosition = ConvertPlotAreaClipToWindow(new Point(plotAreaClip.X, plotAreaClip.Y), chart);
            var maxX = windowPosition.X + plotAreaClip.Width;
            var maxY = windowPosition.Y + plotAreaClip.Height;
            var currentPosition = e.GetPosition(chart);
            currentPosition.X = Math.Max(windowPosition.X, currentPosition.X);
            currentPosition.X = Math.Min(currentPosition.X, maxX);
            currentPosition.Y = Math.Max(windowPosition.Y, currentPosition.Y);
            currentPosition.Y = Math.Min(currentPosition.Y, maxY);
            SetToPosition(chart, currentPosition);
            UpdateSelectionRectanglePositionAndSize(chart);
        }

        /// <summary>
        /// Only X comes from the drag. The rectangle always spans the full plot-area height from
        /// top, which is the plotAreaDecoration border's Canvas.Top or 12 if that border is not
        /// found. The two points are ordered by X: dragging from X 200 to X 120 gives a rectangle
        /// at 120 that is 80 wide.
        /// </summary>
        private static void UpdateSelectionRectanglePositionAndSize(RadCartesianChart chart)
        {
            var fromPosition = GetFromPosition(chart);
            var toPosition = GetToPosition(chart);
            double top = 12;
            var plotAreaDecoration = chart.FindChild<Border>("plotAreaDecoration");
            if (plotAreaDecoration != null)
            {
                top = (double)plotAreaDecoration.GetValue(Canvas.TopProperty);
            }
            var tempFromPosition = new Point(fromPosition.X, top);
            var tempToPosition = new Point(toPosition.X, top + chart.PlotAreaClip.Height);
            Rect selectionRectangle;
            if (fromPosition.X <= toPosition.X)
            {
                selectionRectangle = new Rect(tempFromPosition, tempToPosition);
            }
            else
            {
                selectionRectangle = new Rect(tempToPosition, tempFromPosition);
            }
            // First throws if no tagged rectangle exists. It is only reached after button-down has
            // added one, or while IsSelectionRectangleShown is true.
            var selectionRectangleElement = chart.ChildrenOfType<FrameworkElement>().First(r => Equals(r.Tag, SelectionRectangleTag));
            Canvas.SetLeft(selectionRectangleElement, selectionRectangle.X);
            Canvas.SetTop(selectionRectangleElement, top);
            selectionRectangleElement.Width = selectionRectangle.Width;
            selectionRectangleElement.Height = chart.PlotAreaClip.Height;
        }

        /// <summary>
        /// This builds the same full-height span, but both points are first shifted by the zoom
        /// offset before they are compared with the centre of each point's LayoutSlot. Every point
        /// in every ScatterLineSeries and CategoricalSeries gets IsSelected set to true or false,
        /// so the previous selection is replaced.
        /// </summary>
        private static void UpdateDataPointsInSelectionRectangle(RadCartesianChart chart)
        {
            var fromPosition = ConvertWindowToPlotAreaClip(GetFromPosition(chart), chart);
            var toPosition = ConvertWindowToPlotAreaClip(GetToPosition(chart), chart);
            double top = 12;
            var plotAreaDecoration = chart.FindChild<Border>("plotAreaDecoration");
            if (plotAreaDecoration != null)
            {
                top = (double)plotAreaDecoration.GetValue(Canvas.TopProperty);
            }
            var tempFromPosition = new Point(fromPosition.X, top);
            var tempToPosition = new Point(toPosition.X, top + chart.PlotAreaClip.Height);
            Rect selectionRectangle;
            if (fromPosition.X <= toPosition.X)
            {
                selectionRectangle = new Rect(tempFromPosition, tempToPosition);
            }
            else
            {
                selectionRectangle = new Rect(tempToPosition, tempFromPosition);
            }
            // Update ScatterLineSeries
            foreach (var series in chart.Series.Where(x => x is ScatterLineSeries))
            {
                foreach (var dataPoint in ((ScatterLineSeries)series).DataPoints)
                {
                    dataPoint.IsSelected = selectionRectangle.Contains(dataPoint.LayoutSlot.Center.X, dataPoint.LayoutSlot.Center.Y);
                }
            }
            // Update CategoricalSeries
            foreach (var series in chart.Series.Where(x => x is CategoricalSeries))
            {
                foreach (var dataPoint in ((CategoricalSeries)series).DataPoints)
                {
                    dataPoint.IsSelected = selectionRectangle.Contains(dataPoint.LayoutSlot.Center.X, dataPoint.LayoutSlot.Center.Y);
                }
            }
            // The message is sent after every button-up, whether or not any point changed.
            // Receivers read the new IsSelected values from the chart they are handed.
            Messenger.Default.Send(new ChartSelectionChangedMessage(chart));
        }

        /// <summary>
        /// The style's TargetType is created through its parameterless constructor. If that type is
        /// not a FrameworkElement, the as-cast yields null and the Tag assignment throws. A null
        /// style also throws.
        /// </summary>
        private static FrameworkElement BuildSelectionRectangle(Style style)
        {
            var result = Activator.CreateInstance(style.TargetType) as FrameworkElement;
            result.Tag = SelectionRectangleTag;
            result.Style = style;
            return result;
        }


        /// <summary>
        /// The point is shifted by the zoomed scroll offset. For example, HorizontalZoomRangeStart
        /// 0.25, a clip width of 400 and Zoom.Width 2 add 200, so window X 50 becomes 250. A
        /// VerticalZoomRangeEnd of 1 adds no vertical offset.
        /// </summary>
        private static Point ConvertWindowToPlotAreaClip(Point from, RadCartesianChart chart)
        {
            return new Point
            {
                X = from.X + chart.HorizontalZoomRangeStart * chart.PlotAreaClip.Width * chart.Zoom.Width,
                Y = from.Y + (1 - chart.VerticalZoomRangeEnd) * chart.PlotAreaClip.Height * chart.Zoom.Height,
            };
        }

        /// <summary>
        /// This is the inverse of ConvertWindowToPlotAreaClip. It subtracts the same offsets, so a
        /// round trip returns the starting point.
        /// </summary>
        private static Point ConvertPlotAreaClipToWindow(Point from, RadCartesianChart chart)
        {
            return new Point
            {
                X = from.X - chart.HorizontalZoomRangeStart * chart.PlotAreaClip.Width * chart.Zoom.Width,
                Y = from.Y - (1 - chart.VerticalZoomRangeEnd) * chart.PlotAreaClip.Height * chart.Zoom.Height
            };
        }
        #endregion
        #region Animation Rendering bug

        // The animation bug only occurs RUNTIME, not in the Studio Designer
        // Issue: http://feedback.telerik.com/Project/128/Feedback/Details/148541-can-t-update-scatter-series-while-the-chart-animation-is-disabled/discussions
        // This issue already have a workaround, However, the interactive data points is not able to
        // work properly
        public static readonly DependencyProperty CheckDesingModeProperty =
          DependencyProperty.RegisterAttached(
             "CheckDesingMode", typeof(bool), typeof(AttachedProperties),
             new PropertyMetadata(false, OnCheckDesignModeChanged));

        public static bool GetCheckDesingMode(DependencyObject obj)
        {
            return (bool)obj.GetValue(CheckDesingModeProperty);
        }

        public static void SetCheckDesingMode(
            DependencyObject obj, bool value)
        {
            obj.SetValue(CheckDesingModeProperty, value);
        }

        /// <summary>
        /// The new value is never read, so any change, to true or back to false, applies the render
        /// options. Elements other than a ScatterLineSeries are ignored.
        /// </summary>
        private static void OnCheckDesignModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scatterLineSeries = d as ScatterLineSeries;
            if (scatterLineSeries != null && !DesignerProperties.GetIsInDesignMode(scatterLineSeries))
            {
                scatterLineSeries.RenderOptions = new Direct2DRenderOptions();
            }
        }
        #endregion
    }
}
