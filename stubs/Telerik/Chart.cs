// Stands in for Telerik UI for WPF: RadCartesianChart, its series, data points and annotations (Telerik.Charting, ChartView); the chart keeps its series and annotations, nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Charting
{
    public struct RadRect
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public RadRect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Point Center
        {
            get { return new Point(X + Width / 2, Y + Height / 2); }
        }

        public bool Contains(double x, double y)
        {
            return x >= X && x <= X + Width && y >= Y && y <= Y + Height;
        }
    }

    public class DataTuple
    {
        public DataTuple(object firstValue, object secondValue)
        {
            FirstValue = firstValue;
            SecondValue = secondValue;
        }

        public object FirstValue { get; private set; }

        public object SecondValue { get; private set; }
    }

    public abstract class DataPoint
    {
        public object DataItem { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>Where the point is laid out in the plot area; nothing is laid out here.</summary>
        public RadRect LayoutSlot { get; internal set; }
    }

    public class ScatterDataPoint : DataPoint
    {
        public double XValue { get; set; }

        public double YValue { get; set; }
    }

    public class CategoricalDataPoint : DataPoint
    {
    }
}

namespace Telerik.Windows.Controls
{
    public class RadCartesianChart : Control
    {
        private readonly ObservableCollection<CartesianSeries> series = new ObservableCollection<CartesianSeries>();
        private readonly ObservableCollection<CartesianChartAnnotation> annotations = new ObservableCollection<CartesianChartAnnotation>();
        private readonly ObservableCollection<ChartBehavior> behaviors = new ObservableCollection<ChartBehavior>();

        public RadCartesianChart()
        {
            Zoom = new Size(1, 1);
            VerticalZoomRangeEnd = 1;
        }

        public ObservableCollection<CartesianSeries> Series
        {
            get { return series; }
        }

        public ObservableCollection<CartesianChartAnnotation> Annotations
        {
            get { return annotations; }
        }

        public ObservableCollection<ChartBehavior> Behaviors
        {
            get { return behaviors; }
        }

        public Size Zoom { get; set; }

        public double HorizontalZoomRangeStart { get; set; }

        public double VerticalZoomRangeEnd { get; set; }

        /// <summary>The plot area: the whole chart, as nothing else is laid out.</summary>
        public RadRect PlotAreaClip
        {
            get { return new RadRect(0, 0, ActualWidth, ActualHeight); }
        }

        /// <summary>The data values under a point; without axes there are none.</summary>
        public DataTuple ConvertPointToData(Point coordinates)
        {
            return new DataTuple(null, null);
        }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CartesianSeries : Control
    {
    }

    public abstract class ChartRenderOptions
    {
    }

    public class Direct2DRenderOptions : ChartRenderOptions
    {
    }

    public class ScatterLineSeries : CartesianSeries
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(ScatterLineSeries), new PropertyMetadata(null, (d, e) => ((ScatterLineSeries)d).CreateDataPoints()));

        private readonly ObservableCollection<ScatterDataPoint> dataPoints = new ObservableCollection<ScatterDataPoint>();

        public ObservableCollection<ScatterDataPoint> DataPoints
        {
            get { return dataPoints; }
        }

        /// <summary>The items; each becomes a data point whose values are the items' XValueBinding and YValueBinding properties.</summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>The name of the items' property that gives a point's X value.</summary>
        public string XValueBinding { get; set; }

        /// <summary>The name of the items' property that gives a point's Y value.</summary>
        public string YValueBinding { get; set; }

        public DataTemplate PointTemplate { get; set; }

        private void CreateDataPoints()
        {
            dataPoints.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (object item in ItemsSource)
            {
                dataPoints.Add(new ScatterDataPoint { DataItem = item, XValue = Value(item, XValueBinding), YValue = Value(item, YValueBinding) });
            }
        }

        private static double Value(object item, string property)
        {
            var info = property == null ? null : item.GetType().GetProperty(property);
            return info == null ? 0 : Convert.ToDouble(info.GetValue(item, null));
        }

        public ChartRenderOptions RenderOptions { get; set; }
    }

    public class CategoricalSeries : CartesianSeries
    {
        private readonly ObservableCollection<CategoricalDataPoint> dataPoints = new ObservableCollection<CategoricalDataPoint>();

        public ObservableCollection<CategoricalDataPoint> DataPoints
        {
            get { return dataPoints; }
        }
    }

    public abstract class CartesianChartAnnotation : Control
    {
    }

    public abstract class ChartBehavior : DependencyObject
    {
    }

    /// <summary>Reports the data points selected on the chart; without layout no point is hit, so it reports none.</summary>
    public class ChartSelectionBehavior : ChartBehavior
    {
#pragma warning disable 67
        public event EventHandler<ChartSelectionChangedEventArgs> SelectionChanged;
#pragma warning restore 67
    }

    public class CartesianCustomAnnotation : CartesianChartAnnotation
    {
        public object HorizontalValue { get; set; }

        public object VerticalValue { get; set; }
    }

    public class CartesianCustomLineAnnotation : CartesianChartAnnotation
    {
    }

    public class CartesianGridLineAnnotation : CartesianChartAnnotation
    {
        /// <summary>Where on the axis the line stands.</summary>
        public object Value { get; set; }

        /// <summary>The text shown beside the line.</summary>
        public object Label { get; set; }
    }

    public class ChartSelectionChangedEventArgs : EventArgs
    {
        public ChartSelectionChangedEventArgs(IList<DataPoint> addedPoints)
        {
            AddedPoints = addedPoints;
        }

        public IList<DataPoint> AddedPoints { get; private set; }
    }
}
