/*
 * Manages the ribbon's quick access toolbar and the pane-only presentation of the main window. The
 * toolbar command sets each quick-access button's visibility from the checked state of its
 * matching overflow menu item, and the toolbar's Loaded handler fills the overflow list with those
 * menu items. When one of mapOnly, instrumentsOnly, radioStackOnly or g1000Only is set, the ribbon
 * is shown and hidden by hovering: entering xShowRibbonGrid calls ShowRibbon, and leaving rvMain
 * calls HideRibbon. Both methods share rectGeometry, the clip on xPaneOnlyGrid. They animate it
 * once it is attached, and attach it directly the first time; the size handler keeps its rectangle
 * in step with the window.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;
using Application = System.Windows.Application;

namespace DorneZa.SimLauncherX
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView
    {
        /// <summary>
        /// The command is created on first access and cached in qatClickCommand, so every binding
        /// gets the same instance. The string parameter picks which quick-access button to update;
        /// a value that matches no case changes nothing.
        /// </summary>
        public RelayCommand<string> QatClickCommand
        {
            get
            {
                return qatClickCommand ?? (qatClickCommand = new RelayCommand<string>(p =>
                {
                    switch (p)
                    {
                        case "FlyNow":
                            // Each case copies the overflow menu item's checked state onto its
                            // button: checked gives Visible, unchecked gives Collapsed.
                            xQatFlyNow.Visibility = qatFlyNowMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "Save":
                            xQatSave.Visibility = qatSaveMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "Undo":
                            xQatUndo.Visibility = qatUndoMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "CenterOnFlight":
                            xQatCenterOnFlight.Visibility = qatCenterOnFlightMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "CenterOnUserAircraft":
                            xQatCenterOnUserAircraft.Visibility = qatCenterOnUserAircraftMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "MapOnly":
                            xQatMapOnly.Visibility = qatMapOnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "InstrumentsOnly":
                            xQatInstrumentsOnly.Visibility = qatInstrumentsOnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "RadioStackOnly":
                            xQatRadioStackOnly.Visibility = qatRadioStackOnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "G1000Only":
                            xQatG1000Only.Visibility = qatG1000OnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "AlwaysOnTop":
                            xQatAlwaysOnTop.Visibility = qatAlwaysOnTopMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "RestartSimConnect":
                            // The restart button also needs Vm.AutoConnect to be true, unless Vm
                            // is null, in which case only the checked state decides. For example,
                            // a Vm with AutoConnect false keeps the button collapsed even when its
                            // menu item is checked.
                            xQatRestartSimConnect.Visibility = (Vm == null || Vm.AutoConnect) && qatRestartSimConnectMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                        case "CheckForUpdate":
                            xQatCheckForUpdate.Visibility = qatCheckForUpdateMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                            break;
                    }
                }));
            }
        }

        private void QuickAccessToolBarLoaded(object sender, RoutedEventArgs e)
        {
            // The handler relies on sender being the QuickAccessToolBar it is attached to, because
            // the Add calls below go through this cast.
            var qatToolBar = sender as QuickAccessToolBar;

            // Each menu item gets OverflowMode.Always before it is added, which keeps it in the
            // overflow dropdown instead of on the toolbar itself.
            RadToolBar.SetOverflowMode(qatFlyNowMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatFlyNowMenuItem);

            RadToolBar.SetOverflowMode(qatSaveMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatSaveMenuItem);

            RadToolBar.SetOverflowMode(qatUndoMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatUndoMenuItem);

            RadToolBar.SetOverflowMode(qatCenterOnFlightMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatCenterOnFlightMenuItem);

            RadToolBar.SetOverflowMode(qatCenterOnUserAircraftMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatCenterOnUserAircraftMenuItem);

            RadToolBar.SetOverflowMode(qatMapOnlyMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatMapOnlyMenuItem);

            RadToolBar.SetOverflowMode(qatInstrumentsOnlyMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatInstrumentsOnlyMenuItem);

            RadToolBar.SetOverflowMode(qatRadioStackOnlyMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatRadioStackOnlyMenuItem);

            RadToolBar.SetOverflowMode(qatG1000OnlyMenuItem, OverflowMode.Always);
            // The G1000 item always gets its overflow mode, but it is added only when the
            // locator's G1000 view model reports ShowG1000. That check happens once, when the
            // toolbar loads.
            if ((Application.Current.Resources["Locator"] as ViewModelLocator).G1000.ShowG1000)
                qatToolBar.OverflowItems.Add(qatG1000OnlyMenuItem);

            RadToolBar.SetOverflowMode(qatAlwaysOnTopMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatAlwaysOnTopMenuItem);

            RadToolBar.SetOverflowMode(qatRestartSimConnectMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatRestartSimConnectMenuItem);

            RadToolBar.SetOverflowMode(qatCheckForUpdateMenuItem, OverflowMode.Always);
            qatToolBar.OverflowItems.Add(qatCheckForUpdateMenuItem);
        }

        /// <summary>
        /// Checks every checkable item in the airspaces menu except the one whose header text is
        /// "Center", which is left in its current state.
        /// </summary>
        private void xSelectAllAirspacesMenuItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            foreach (RadMenuItem item in xShowAirspacesMenu.Items)
                if (item.IsCheckable && item.Header.ToString() != "Center")
                    item.IsChecked = true;
        }

        /// <summary>
        /// Unlike select-all, this clears every checkable item, including "Center".
        /// </summary>
        private void xDeselectAllAirspacesMenuItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            foreach (RadMenuItem item in xShowAirspacesMenu.Items)
                if (item.IsCheckable)
                    item.IsChecked = false;
        }

        private void rvMainLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Fades the ribbon out over half a second while the pane clip widens to cover all of
        /// xPaneOnlyGrid, starting at its top edge.
        /// </summary>
        private void HideRibbon()
        {
            var ribbonFadeOutAnim = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                To = 0
            };
            // The animation is removed before Opacity is set to 0, because an active animation's
            // value takes precedence over a local value. The ribbon then becomes Hidden, and the
            // overlay moves up by 24 units only once the fade has finished.
            ribbonFadeOutAnim.Completed += (s, e) =>
              {
                  rvMain.BeginAnimation(OpacityProperty, null);
                  rvMain.Opacity = 0;
                  rvMain.Visibility = Visibility.Hidden;

                  xPaneOnlyOverlayGrid.Margin = new Thickness(0, -24, 0, 0);
              };
            var paneOnlyAnim = new RectAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                To = new Rect(0, 0, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight)
            };
            // A non-null Clip means the clip is already in place, so its rectangle is animated
            // through a storyboard that targets the element named xPaneOnlyClipGeometry. Otherwise
            // rectGeometry is sized and attached at once, with no animation.
            if(xPaneOnlyGrid.Clip!=null)
            {
                Storyboard.SetTargetName(paneOnlyAnim, "xPaneOnlyClipGeometry");
                Storyboard.SetTargetProperty(paneOnlyAnim, new PropertyPath(RectangleGeometry.RectProperty));
                var storyBoard = new Storyboard();
                storyBoard.Children.Add(paneOnlyAnim);
                storyBoard.Completed += (s, e) =>
                 {
                     // When the storyboard finishes, it is removed and any animation on
                     // rectGeometry's Rect is cleared. The final rectangle is then assigned as a
                     // local value, so later resizes can overwrite it.
                     storyBoard.Remove();
                     rectGeometry.BeginAnimation(RectangleGeometry.RectProperty, null);
                     rectGeometry.Rect = new Rect(0, 0, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight);
                 };
                // Passing this makes the storyboard resolve its target name within this view's
                // name scope.
                storyBoard.Begin(this);
            }
            else
            {
                //Avoids clipping when window is maximized/restored
                rectGeometry.Rect = new Rect(0, 0, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight);
                xPaneOnlyGrid.Clip = rectGeometry;
            }
            // The fade starts only after the clip has been handled.
            rvMain.BeginAnimation(OpacityProperty, ribbonFadeOutAnim);

            // The overlay takes hit tests as soon as hiding begins, not when the fade ends.
            xPaneOnlyOverlayGrid.IsHitTestVisible = true;
        }

        /// <summary>
        /// Mirrors HideRibbon, except that the ribbon is made Visible first so its fade-in can be
        /// seen. The clip shrinks to start 29 units down, leaving that strip for the ribbon. For
        /// example, a grid of 800 by 600 gives Rect(0, 29, 800, 571).
        /// </summary>
        private void ShowRibbon()
        {
            var ribbonFadeInAnim = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                To = 1
            };
            ribbonFadeInAnim.Completed += (s, e) =>
            {
                rvMain.BeginAnimation(OpacityProperty, null);
                rvMain.Opacity = 1;
            };
            rvMain.Visibility = Visibility.Visible;
            var paneOnlyAnim = new RectAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                To = new Rect(0, 29, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight - 29)
            };
            if (xPaneOnlyGrid.Clip != null)
            {
                Storyboard.SetTargetName(paneOnlyAnim, "xPaneOnlyClipGeometry");
                Storyboard.SetTargetProperty(paneOnlyAnim, new PropertyPath(RectangleGeometry.RectProperty));
                var storyBoard = new Storyboard();
                storyBoard.Children.Add(paneOnlyAnim);
                storyBoard.Completed += (s, e) =>
                {
                    storyBoard.Remove();
                    rectGeometry.BeginAnimation(RectangleGeometry.RectProperty, null);
                    rectGeometry.Rect = new Rect(0, 29, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight - 29);
                };
                storyBoard.Begin(this);
            }
            else
            {
                //Avoids clipping when window is maximized/restored
                rectGeometry.Rect = new Rect(0, 29, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight - 29);
                xPaneOnlyGrid.Clip = rectGeometry;
            }
            // The overlay margin changes to 4 at the start here, whereas HideRibbon applies its
            // -24 margin only after its fade completes.
            xPaneOnlyOverlayGrid.Margin = new Thickness(0, 4, 0, 0);
            rvMain.BeginAnimation(OpacityProperty, ribbonFadeInAnim);

            // Turning off hit testing right away lets mouse input pass through the overlay while
            // the ribbon is shown.
            xPaneOnlyOverlayGrid.IsHitTestVisible = false;
        }

        private void xShowRibbonGridMouseEnter(object sender, MouseEventArgs e)
        {
            // The ribbon is revealed only in a single-pane mode and only while it is Hidden.
            // Holding Control suppresses the reveal.
            if ((mapOnly || instrumentsOnly || radioStackOnly || g1000Only) && rvMain.Visibility == Visibility.Hidden)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                {
                    ShowRibbon();
                }
            }
        }

        private void rvMainMouseLeave(object sender, MouseEventArgs e)
        {
            if (mapOnly || instrumentsOnly || radioStackOnly || g1000Only)
            {
                // Hiding is skipped while the backstage is open or the pointer is over the reveal
                // strip.
                if (!rvMain.IsBackstageOpen && !xShowRibbonGrid.IsMouseOver)
                {
                    // The position is checked against rvMain's own bounds, and hiding happens only
                    // when the pointer lies outside them. Edges count as outside, except Y equal
                    // to ActualHeight: for example, (10, 0) hides because Y must be above 0, and X
                    // equal to ActualWidth also hides.
                    Point pos = Mouse.GetPosition(rvMain);
                    if (!(pos.Y > 0 && pos.Y <= rvMain.ActualHeight && pos.X > 0 && pos.X < rvMain.ActualWidth))
                    {
                        HideRibbon();
                    }
                }
            }
        }

        /// <summary>
        /// Cross-fades from the docking area to the pane overlay, with each fade taking half a
        /// second. The docking area is set Hidden only after its fade-out ends.
        /// </summary>
        private void ShowPaneOnly()
        {
            //Docking Out
            var ribbonFadeOutAnim = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                To = 0
            };
            ribbonFadeOutAnim.Completed += (s, e) =>
            {
                xRadDocking.BeginAnimation(OpacityProperty, null);
                xRadDocking.Opacity = 0;
                xRadDocking.Visibility = Visibility.Hidden;
            };
            xRadDocking.BeginAnimation(OpacityProperty, ribbonFadeOutAnim);

            //PaneOnly In
            var paneOnlyFadeInAnim = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                To = 1
            };
            paneOnlyFadeInAnim.Completed += (s, e) =>
            {
                xPaneOnlyOverlayGrid.BeginAnimation(OpacityProperty, null);
                xPaneOnlyOverlayGrid.Opacity = 1;
            };
            xPaneOnlyOverlayGrid.BeginAnimation(OpacityProperty, paneOnlyFadeInAnim);
        }

        /// <summary>
        /// Reverses ShowPaneOnly: the overlay fades out over half a second, while the docking area
        /// is made Visible at once and fades in over two seconds.
        /// </summary>
        private void HidePaneOnly()
        {
            //PaneOnly Out
            var paneOnlyFadeOutAnim = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.5),
                To = 0
            };
            paneOnlyFadeOutAnim.Completed += (s, e) =>
            {
                xPaneOnlyOverlayGrid.BeginAnimation(OpacityProperty, null);
                xPaneOnlyOverlayGrid.Opacity = 0;
            };
            xPaneOnlyOverlayGrid.BeginAnimation(OpacityProperty, paneOnlyFadeOutAnim);

            //Docking In
            xRadDocking.Visibility = Visibility.Visible;
            var ribbonFadeInAnim = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(2),
                To = 1
            };
            ribbonFadeInAnim.Completed += (s, e) =>
            {
                xRadDocking.BeginAnimation(OpacityProperty, null);
                xRadDocking.Opacity = 1;
            };
            xRadDocking.BeginAnimation(OpacityProperty, ribbonFadeInAnim);
        }

        /// <summary>
        /// While pane-only is visible, the clip is refitted to the resized grid. It uses the
        /// 29-unit offset when the ribbon is Visible and the full area otherwise. Nothing happens
        /// when Vm or rectGeometry is null.
        /// </summary>
        private void xMainViewSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (Vm != null && Vm.PaneOnlyVisible && rectGeometry != null)
            {
                if (rvMain.Visibility == Visibility.Visible) rectGeometry.Rect = new Rect(0, 29, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight - 29);
                else rectGeometry.Rect = new Rect(0, 0, xPaneOnlyGrid.ActualWidth, xPaneOnlyGrid.ActualHeight);
            }
        }
    }
}
