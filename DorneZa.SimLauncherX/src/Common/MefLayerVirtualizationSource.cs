/*
 * Builds a grid of text labels over the visible map area, each showing a value read from
 * Dem.GetMef at the centre of a grid cell. The handler returns at once: Task.Run queues work that
 * posts back to the UI dispatcher at Background priority, and the WPF elements are created and the
 * request is completed on that thread. Grid spacing comes from the request's minimum zoom. Labels
 * are produced only when DatabaseService.MefDatabaseAvailable is true, the spacing is at most 5
 * degrees and MapView.mapZooming is false; otherwise an empty list completes the request.
 */
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using NLog;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.Views;

namespace DorneZa.SimLauncherX.Common
{
    /* ------------------------------------- */
    /*     Class MefLayerVirtualizationSource   */
    /* ------------------------------------- */

    public class MefLayerVirtualizationSource : IMapItemsVirtualizationSource
    {

        /// <summary>
        /// Lock object around Dem.GetMef calls; it is per instance, so it only serialises calls
        /// made through this source.
        /// </summary>
        private object sync = new object();

        /* ************* */
        /*  Constructor  */
        /* ************* */

        public MefLayerVirtualizationSource()
        {
        }

        /* **********************************************************************************************/
        /*  MapItemsRequest                                                                             */
        /* **********************************************************************************************/

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // The visible bounds are captured from the request before the background work starts.
            var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

            // Run this on a background thread

            Task.Run(() =>
            {
                // Invoke async on UI thread

                DispatcherHelper.UIDispatcher.InvokeAsync(new Action(() =>
                {

                    // This list always goes to CompleteItemsRequest, and it stays empty when the
                    // label condition below is false.
                    var LayerItemList = new List<FrameworkElement>();

                    Brush brushGrey = Brushes.Gray;

                    // Freeze throws if the object cannot be frozen, so it is called only when
                    // CanFreeze allows it; one brush is shared by every label.
                    if (brushGrey.CanFreeze)
                    {
                        brushGrey.Freeze();
                    }

                    var gridDelta = 0.0;

                    // MinZoom is truncated to an int. The spacing in degrees halves per level from
                    // 9 upward, for example 9 gives 1, 10 gives 0.5 and 20 gives 0.00048828125.
                    // Levels with no case, such as 2, 5 or anything above 20, fall to the default
                    // of 1.
                    switch ((int)eventArgs.MinZoom)
                    {
                        case 1:
                            gridDelta = 80.0;
                            break;
                        case 3:
                            gridDelta = 40.0;
                            break;
                        case 4:
                            gridDelta = 20.0;
                            break;
                        case 6:
                            gridDelta = 10.0;
                            break;
                        case 7:
                            gridDelta = 5.0;
                            break;
                        case 8:
                            gridDelta = 2.0;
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

                    // Because of the 5-degree limit, levels 1, 3, 4 and 6 (80 to 10 degrees)
                    // produce no labels, while every other level, including the default spacing of
                    // 1, does.
                    if ((DatabaseService.MefDatabaseAvailable == true) && (gridDelta <= 5) & (MapView.mapZooming == false))
                    {
                        // Cells are capped at 0.5 degrees, so zoom 7, 8 and 9 (spacing 5, 2 and 1)
                        // all draw a label every 0.5 degrees; finer levels use their own spacing.
                        var miniGridDelta = (gridDelta > 0.5) ? 0.5 : gridDelta;

                        // The loop starts at the centre of the cell that contains West. With West
                        // 12.3 and spacing 0.5: floor(24.6) is 24, plus 0.5 gives 24.5, times 0.5
                        // gives 12.25. The half-cell allowance past East keeps the cell that
                        // covers the east edge.
                        for (var longitude = (Math.Floor(currentRegion.West / miniGridDelta) + 0.5) * miniGridDelta; longitude <= currentRegion.East + (miniGridDelta / 2); longitude += miniGridDelta)
                        {
                            // Latitudes step through cell centres from South to North in the same
                            // way.
                            for (var latitude = (Math.Floor(currentRegion.South / miniGridDelta) + 0.5) * miniGridDelta; latitude <= currentRegion.North + (miniGridDelta / 2); latitude += miniGridDelta)
                            {
                                double value;

                                lock (sync)
                                {
                                    // The value is read at the cell centre while holding the
                                    // instance lock.
                                    value = Dem.GetMef(latitude, longitude);
                                }

                                var p = new StackPanel() { Orientation = Orientation.Horizontal };

                                // Large digit for the thousands, for example 3456 gives
                                // floor(3.456), which is 3.
                                var tb = new TextBlock()
                                {
                                    Text = Math.Floor(value / 1000).ToString("F0"),
                                    FontSize = 24,
                                    Foreground = brushGrey,
                                    VerticalAlignment = VerticalAlignment.Top
                                };

                                p.Children.Add(tb);

                                // Smaller digit for the rounded hundreds: (3456 % 1000) / 100 is
                                // 4.56, and Math.Round gives 5. The 4-pixel top margin shifts it
                                // down beside the large digit.
                                tb = new TextBlock()
                                {
                                    Text = Math.Round((value % 1000) / 100).ToString("F0"),
                                    FontSize = 12,
                                    Margin = new Thickness(0,4,0,0),
                                    Foreground = brushGrey,
                                    VerticalAlignment = VerticalAlignment.Top
                                };

                                p.Children.Add(tb);

                                // Create hotspot

                                var hs = new HotSpot()
                                {
                                    X = 0.5,
                                    Y = 0.5
                                };

                                // A hotspot at (0.5, 0.5) centres the panel on its location
                                // instead of anchoring the panel's corner there.
                                p.SetValue(MapLayer.HotSpotProperty, hs);
                                // The panel is pinned to the cell centre computed by the loops.
                                p.SetValue(MapLayer.LocationProperty, new Telerik.Windows.Controls.Map.Location(latitude, longitude));

                                LayerItemList.Add(p);
                            }
                        }
                    }


                    // Runs on the UI thread after all elements are built, so the map receives the
                    // whole set in one call.
                    eventArgs.CompleteItemsRequest(LayerItemList);
                }
                ), System.Windows.Threading.DispatcherPriority.Background);
            });
        }
    }
}
