/*
 * Builds a latitude and longitude grid for the map area being requested. Solid gray lines are
 * spaced by a step chosen from the minimum zoom level, each with a degree label. Dashed lines mark
 * the polar circles and tropics, placed from the mean obliquity at the current flight time. The
 * constructor subscribes to flight and time change messages that keep flightTime current, and each
 * MapItemsRequest reads that value when it builds items. All drawing objects are made on the UI
 * dispatcher at Background priority and handed back in one CompleteItemsRequest call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Map;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Threading;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows.Media;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Common
{
    public class GraticuleLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        /// <summary>
        /// Time used for the obliquity of the tropic and polar circle lines. It starts at the local
        /// clock time and is overwritten by each flight or time change message, so a request sees
        /// whichever value was set last.
        /// </summary>
        DateTime flightTime = DateTime.Now;

        public GraticuleLayerVirtualizationSource()
        {
            // A new flight replaces the time only when it is not null, so clearing the flight
            // keeps the previous time.
            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
            {
                if (message.NewFlight != null)
                { flightTime = message.NewFlight.Aircraft.FlightData.DateTimeLocation.LocalDateTime; }
            });
            // The time from a UTC change message is stored as local time, the same form the flight
            // message uses.
            Messenger.Default.Register<UtcChangedMessage>(this, (message) =>
            {
                flightTime = message.DateTimeLocation.LocalDateTime;
            });
        }

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Builds the view rectangle from its two corners; the West, East, North and South
            // edges used below are read from it.
            var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

            // TextBlock labels are WPF elements, so all item building runs on the UI dispatcher.
            // Task.Run only posts that work from a pool thread, and Background priority makes it
            // wait behind input and rendering work. The method returns before any items are built.
            Task.Run(() => DispatcherHelper.UIDispatcher.InvokeAsync(() => {
                
                List<object> showItem = new List<object>();
                // One gray brush is shared by every line and label in this request.
                var brush = Brushes.Gray;

                // One rotation group is shared by all longitude labels, turning their text 90
                // degrees so it runs along the meridians.
                TransformGroup plotTransformGroup = new TransformGroup();
                plotTransformGroup.Children.Add(new RotateTransform { Angle = 90 });

                double gridDelta;
                // Grid spacing in degrees halves with each zoom step from 9 upward, so zoom 12
                // gives 0.125. The cast truncates a fractional zoom, so 6.8 uses case 6 and a 10
                // degree spacing. Zooms with no case, such as 2, 5 or anything above 20, fall to
                // the default of 1 degree.
                switch ((int)eventArgs.MinZoom)
                {
                    case 1:
                        gridDelta = 80;
                        break;
                    case 3:
                        gridDelta = 40;
                        break;
                    case 4:
                        gridDelta = 20;
                        break;
                    case 6:
                        gridDelta = 10;
                        break;
                    case 7:
                        gridDelta = 5;
                        break;
                    case 8:
                        gridDelta = 2;
                        break;
                    case 9:
                        gridDelta = 1;
                        break;
                    case 10:
                        gridDelta = 0.5;
                        break;
                    case 11:
                        gridDelta = 0.25;
                        break;
                    case 12:
                        gridDelta = 0.125;
                        break;
                    case 13:
                        gridDelta = 0.0625;
                        break;
                    case 14:
                        gridDelta = 0.03125;
                        break;
                    case 15:
                        gridDelta = 0.015625;
                        break;
                    case 16:
                        gridDelta = 0.0078125;
                        break;
                    case 17:
                        gridDelta = 0.00390625;
                        break;
                    case 18:
                        gridDelta = 0.001953125;
                        break;
                    case 19:
                        gridDelta = 0.0009765625;
                        break;
                    case 20:
                        gridDelta = 0.00048828125;
                        break;
                    default:
                        gridDelta = 1;
                        break;
                }

                // Starts at the first multiple of gridDelta at or east of the west edge. With West
                // = -7.3 and gridDelta = 2, Math.Ceiling(-3.65) = -3, so lines fall at -6, -4 and
                // onward up to East, inclusive.
                for (double longitude = Math.Ceiling(currentRegion.West / gridDelta) * gridDelta; longitude <= currentRegion.East; longitude += gridDelta)
                {
                    // Meridians extend 0.1 degree beyond the north and south edges of the view.
                    var gridLine = new LineData()
                    {
                        Point1 = new Location(currentRegion.North + 0.1, longitude),
                        Point2 = new Location(currentRegion.South - 0.1, longitude),

                        ShapeFill = new MapShapeFill() { Stroke = brush, StrokeThickness = 2 }
                    };
                    showItem.Add(gridLine);

                    // The hemisphere letter comes from the sign, with zero counted as E. The value
                    // and the F0 format are passed to DegrMinSecFromDouble.
                    var label = new TextBlock()
                    {
                        Text = ((longitude >= 0) ? "E" : "W") + GeoLocation.DegrMinSecFromDouble(longitude, "F0"),
                        FontSize = 10,
                        Foreground = brush
                    };
                    label.RenderTransform = plotTransformGroup;
                    // Places each longitude label 5% of the view height below the north edge; with
                    // North 50 and South 40 that is latitude 49.5.
                    label.SetValue(MapLayer.LocationProperty, new Location(currentRegion.North - (0.05 * (currentRegion.North - currentRegion.South)), longitude));

                    showItem.Add(label);
                }

                // Parallels use the same snapping as meridians, starting at the first multiple of
                // gridDelta at or north of South and running up to North.
                for (double latitude = Math.Ceiling(currentRegion.South / gridDelta) * gridDelta; latitude <= currentRegion.North; latitude += gridDelta)
                {
                    // Parallels extend 0.1 degree beyond the west and east edges of the view.
                    var gridLine = new LineData()
                    {
                        Point1 = new Location(latitude, currentRegion.West - 0.1),
                        Point2 = new Location(latitude, currentRegion.East + 0.1),

                        ShapeFill = new MapShapeFill() { Stroke = brush, StrokeThickness = 2 }
                    };
                    showItem.Add(gridLine);

                    // Latitude 0 is labelled "Equator" alone; every other parallel gets N or S by
                    // its sign, followed by the formatted degree value.
                    var label = new TextBlock()
                    {
                        Text = (latitude == 0) ? "Equator" : ((latitude > 0) ? "N" : "S") + GeoLocation.DegrMinSecFromDouble(latitude, "F0"),
                        FontSize = 10,
                        Foreground = brush
                    };
                    // Latitude labels are anchored by HotSpot X = 0, Y = 1 instead of being
                    // rotated, and every special line below reuses the same anchor.
                    HotSpot hotspot = new HotSpot
                    {
                        X = 0,
                        Y = 1,
                    };
                    label.SetValue(MapLayer.HotSpotProperty, hotspot);
                    // Places each latitude label 5% of the view width east of the west edge; West
                    // 0 and East 20 gives longitude 1.
                    label.SetValue(MapLayer.LocationProperty, new Location(latitude, currentRegion.West + (0.05 * (currentRegion.East - currentRegion.West))));

                    showItem.Add(label);
                }

                // The obliquity for the stored flight time sets four dashed lines: the tropics at
                // plus and minus the obliquity, and the polar circles at 90 minus it and at its
                // negative. If it returns 23.44, the lines fall at 66.56, 23.44, -23.44 and
                // -66.56.
                double obliquity = flightTime.MeanObliquity();
                // Each special line is drawn only when its latitude lies strictly inside the view,
                // so a view edge lying exactly on it leaves the line out.
                if (currentRegion.North > 90.0 - obliquity && currentRegion.South < 90.0 - obliquity)
                {
                    // Special lines span the view like parallels but use a dash array of 1, 1 to
                    // set them apart from the grid.
                    var gridLine = new LineData()
                    {
                        Point1 = new Location(90.0 - obliquity, currentRegion.West - 0.1),
                        Point2 = new Location(90.0 - obliquity, currentRegion.East + 0.1),

                        ShapeFill = new MapShapeFill()
                        { Stroke = brush, StrokeThickness = 2, StrokeDashArray = new DoubleCollection() { 1, 1 } }
                    };
                    showItem.Add(gridLine);

                    var label = new TextBlock()
                    {
                        Text = "Artic circle N" + GeoLocation.DegrMinSecFromDouble(90.0 - obliquity, "F0"),
                        FontSize = 10,
                        Foreground = brush
                    };
                    HotSpot hotspot = new HotSpot
                    {
                        X = 0,
                        Y = 1,
                    };
                    label.SetValue(MapLayer.HotSpotProperty, hotspot);
                    label.SetValue(MapLayer.LocationProperty, new Location(90.0 - obliquity, currentRegion.West + (0.05 * (currentRegion.East - currentRegion.West))));

                    showItem.Add(label);
                }
                if (currentRegion.North > obliquity && currentRegion.South < obliquity)
                {
                    var gridLine = new LineData()
                    {
                        Point1 = new Location(obliquity, currentRegion.West - 0.1),
                        Point2 = new Location(obliquity, currentRegion.East + 0.1),

                        ShapeFill = new MapShapeFill()
                        { Stroke = brush, StrokeThickness = 2, StrokeDashArray = new DoubleCollection() { 1, 1 } }
                    };
                    showItem.Add(gridLine);

                    var label = new TextBlock()
                    {
                        Text = "Tropic of Cancer N" + GeoLocation.DegrMinSecFromDouble(obliquity, "F0"),
                        FontSize = 10,
                        Foreground = brush
                    };
                    HotSpot hotspot = new HotSpot
                    {
                        X = 0,
                        Y = 1,
                    };
                    label.SetValue(MapLayer.HotSpotProperty, hotspot);
                    label.SetValue(MapLayer.LocationProperty, new Location(obliquity, currentRegion.West + (0.05 * (currentRegion.East - currentRegion.West))));

                    showItem.Add(label);
                }
                // The southern lines pass negative latitudes to DegrMinSecFromDouble and write S
                // in the label text.
                if (currentRegion.North > -obliquity && currentRegion.South < -obliquity)
                {
                    var gridLine = new LineData()
                    {
                        Point1 = new Location(-obliquity, currentRegion.West - 0.1),
                        Point2 = new Location(-obliquity, currentRegion.East + 0.1),

                        ShapeFill = new MapShapeFill()
                        { Stroke = brush, StrokeThickness = 2, StrokeDashArray = new DoubleCollection() { 1, 1 } }
                    };
                    showItem.Add(gridLine);

                    var label = new TextBlock()
                    {
                        Text = "Tropic of Capricorn S" + GeoLocation.DegrMinSecFromDouble(-obliquity, "F0"),
                        FontSize = 10,
                        Foreground = brush
                    };
                    HotSpot hotspot = new HotSpot
                    {
                        X = 0,
                        Y = 1,
                    };
                    label.SetValue(MapLayer.HotSpotProperty, hotspot);
                    label.SetValue(MapLayer.LocationProperty, new Location(-obliquity, currentRegion.West + (0.05 * (currentRegion.East - currentRegion.West))));

                    showItem.Add(label);
                }
                if (currentRegion.North > obliquity - 90.0 && currentRegion.South < obliquity - 90.0)
                {
                    var gridLine = new LineData()
                    {
                        Point1 = new Location(obliquity - 90.0, currentRegion.West - 0.1),
                        Point2 = new Location(obliquity - 90.0, currentRegion.East + 0.1),

                        ShapeFill = new MapShapeFill()
                        { Stroke = brush, StrokeThickness = 2, StrokeDashArray = new DoubleCollection() { 1, 1 } }
                    };
                    showItem.Add(gridLine);

                    var label = new TextBlock()
                    {
                        Text = "Antartic circle S" + GeoLocation.DegrMinSecFromDouble(obliquity - 90.0, "F0"),
                        FontSize = 10,
                        Foreground = brush
                    };
                    HotSpot hotspot = new HotSpot
                    {
                        X = 0,
                        Y = 1,
                    };
                    label.SetValue(MapLayer.HotSpotProperty, hotspot);
                    label.SetValue(MapLayer.LocationProperty, new Location(obliquity - 90.0, currentRegion.West + (0.05 * (currentRegion.East - currentRegion.West))));

                    showItem.Add(label);
                }

                // Completes the request once, after the whole list is filled; an area with no
                // lines completes with an empty list.
                eventArgs.CompleteItemsRequest(showItem);
            }, DispatcherPriority.Background));
        }
    }
}
