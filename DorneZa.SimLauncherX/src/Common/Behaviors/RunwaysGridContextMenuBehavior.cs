/*
 * Wires a RadContextMenu onto a runway RadGridView through the attached ContextMenu property and
 * turns menu clicks on a runway row into messenger messages (departure location, ILS tuning or
 * course, EZdok camera). In its constructor, each behavior instance registers for messenger
 * messages and sends request messages. These track which aircraft's radios apply, the SimConnect
 * status and the current profile. SetRadioAvailability stores NAV-1/NAV-2 capability flags, which
 * Opened uses to enable or collapse menu items by position, while ItemClick dispatches by header
 * text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using System.Windows.Controls.Primitives;
using DorneZa.SimLauncherX.Model.Services;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class RunwaysGridContextMenuBehavior
    {
        private readonly RadGridView gridView;
        /// <summary>
        /// Registered under the name "ContextMenu". Every non-null value set on a RadGridView
        /// constructs a new behavior in the change callback.
        /// </summary>
        public static readonly DependencyProperty ContextmenuPropery =
          DependencyProperty.RegisterAttached("ContextMenu", typeof(FrameworkElement), typeof(RunwaysGridContextMenuBehavior),
              new PropertyMetadata(OnContextMenuPropertyChanged));
        public static void SetContextMenu(DependencyObject dependencyObject, FrameworkElement contextmenu)
        {
            dependencyObject.SetValue(ContextmenuPropery, contextmenu);
        }

        public static FrameworkElement GetContextMenu(DependencyObject dependencyObject)
        {
            return (FrameworkElement)dependencyObject.GetValue(ContextmenuPropery);
        }
        public static void OnContextMenuPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var grid = dependencyObject as RadGridView;
            var contextmenu = e.NewValue as FrameworkElement;
            if (grid != null && contextmenu != null)
            {
                // The instance is not stored anywhere; the context menu's event subscriptions made
                // in the constructor hold the reference to it. Setting another value on the same
                // grid creates a further instance next to the first.
                new RunwaysGridContextMenuBehavior(grid, contextmenu);
            }
        }

        /// <summary>
        /// Stays Red until a SimConnectStatusChangedMessage arrives; Opened enables the item at
        /// index 7 only while the status is Red.
        /// </summary>
        private SimConnectStatuses status = SimConnectStatuses.Red;


        /// <summary>
        /// contextMenu must be a RadContextMenu, because its events are attached through an
        /// as-cast.
        /// </summary>
        public RunwaysGridContextMenuBehavior(RadGridView grid, FrameworkElement contextMenu)
        {
            gridView = grid;
           

            (contextMenu as RadContextMenu).Opening += RadContextMenu_Opening;
            (contextMenu as RadContextMenu).Opened += RadContextMenu_Opened;
            (contextMenu as RadContextMenu).ItemClick += RadContextMenu_ItemClick;

            // When the setting changes to true, the flags come from FlightService.CurrentAircraft;
            // when it changes to false, they come from the variation that a handler of
            // RequestUserAircraftVariationMessage passes back to the callback.
            Messenger.Default.Register<RadioStackControlsFlightMessage>(this, (message) =>
            {
                radioStackControlsFlight = message.RadioStackControlsFlight;

                if (radioStackControlsFlight)
                {
                    if (FlightService.CurrentAircraft != null)
                    {
                        SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                    }
                }
                else
                {
                    Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) =>
                        SetRadioAvailability(variation)));
                }
            });

            // Asks for the current setting. The check below reads whatever
            // radioStackControlsFlight holds after Send returns, which is false unless the answer
            // arrived during the Send.
            Messenger.Default.Send(new RequestRadioStackControlsFlightMessage(this, (radioStackControlsFlight) =>
            {
                this.radioStackControlsFlight = radioStackControlsFlight;
            }));

            if (radioStackControlsFlight)
            {
                if (FlightService.CurrentAircraft != null)
                {
                    SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                }
            }
            else
            {
                Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) =>
                    SetRadioAvailability(variation)));
            }

            // The status is always stored, but the flags change only while
            // radioStackControlsFlight is false. A Red status requests the user aircraft variation
            // again, and any other status sets all four radio flags to false through
            // SetRadioAvailability(null).
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) =>
            {
                this.status = message.SimStatus;

                if (!radioStackControlsFlight)
                {
                    if (message.SimStatus == SimConnectStatuses.Red)
                    {
                        Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) =>
                            SetRadioAvailability(variation)));
                    }
                    else
                    {
                        SetRadioAvailability(null);
                    }
                }
            });

            // A flight change refreshes the flags only while radioStackControlsFlight is true; a
            // null CurrentAircraft leaves the previous flags in place.
            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
            {
                if (radioStackControlsFlight)
                {
                    if (FlightService.CurrentAircraft != null)
                    {
                        SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                    }
                }
            });

            // When the flag is true, only a non-sim variation change refreshes from the flight's
            // aircraft, and a null aircraft clears all four flags. When the flag is false, only a
            // sim aircraft change triggers a new user-variation request.
            Messenger.Default.Register<AircraftVariationChangedMessage>(this, (message) =>
            {
                if (radioStackControlsFlight)
                {
                    if (!message.IsSimAircraft)
                    {
                        SetRadioAvailability(FlightService.CurrentAircraft != null ? FlightService.CurrentAircraft.Variation : null);
                    }
                }
                else
                {
                    if (message.IsSimAircraft)
                    {
                        Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) =>
                            SetRadioAvailability(variation)));
                    }
                }
            });

            Messenger.Default.Register<ProfileChangedMessage>(this, (message) =>
            {
                this.profile = message.NewProfile;
            });

            // Fetches the profile once at creation; later changes arrive through the
            // ProfileChangedMessage registration above. Until either arrives, profile is null and
            // Opening leaves the EZdok item's visibility unchanged.
            Messenger.Default.Send(new RequestCurrentProfileMessage(this, (profile) =>
                {
                    this.profile = profile;
                }));
        }

        /// <summary>
        /// Every flag needs both a variation and its AircraftType. A null variation, or one whose
        /// AircraftType is null, sets all four flags to false, and Opened then disables every NAV
        /// item.
        /// </summary>
        private void SetRadioAvailability(AircraftVariation variation)
        {
            aircraftHasNav1 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1;
            aircraftHasNav1Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1Standby;
            aircraftHasNav2 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2;
            aircraftHasNav2Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2Standby;
        }

        private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
        {
            var contextMenu = (RadContextMenu)sender;

            RadMenuItem item = e.OriginalSource as RadMenuItem;
            // A click with no row under it, or on a row whose DataContext is not a Runway, sends
            // nothing.
            GridViewRow row = contextMenu.GetClickedElement<GridViewRow>();

            if (item != null && row != null)
            {
                var runway = row.DataContext as Runway;

                if (runway != null)
                {
                    // Matching is by exact header text, so renaming a menu item's header stops its
                    // message unless the case label changes too; a null header becomes an empty
                    // string and matches no case. The course items send IlsHeading on
                    // RadioType.Vor1/Vor2 rather than a frequency.
                    switch (Convert.ToString(item.Header))
                    {
                        case "Set as departure location":
                            Messenger.Default.Send(new SetAsDepartureLocationMessage(this, runway));
                            break;

                        case "Tune NAV-1 to ILS":
                            Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav1, runway.IlsFrequency));
                            break;

                        case "Tune NAV-1 standby to ILS":
                            Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav1Standby, runway.IlsFrequency));
                            break;

                        case "Tune NAV-2 to ILS":
                            Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav2, runway.IlsFrequency));
                            break;

                        case "Tune NAV-2 standby to ILS":
                            Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav2Standby, runway.IlsFrequency));
                            break;

                        case "Set ILS course on NAV-1":
                            Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Vor1, runway.IlsHeading));
                            break;

                        case "Set ILS course on NAV-2":
                            Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Vor2, runway.IlsHeading));
                            break;

                        case "Add EZdok world camera":
                            Messenger.Default.Send(new AddEzDokWorldCameraMessage(this, runway.Location));
                            break;
                    }
                }
            }
        }

        



        private void RadContextMenu_Opening(object sender, RadRoutedEventArgs e)
        {
            // Relies on the EZdok item sitting at index 7 of the menu's Items, so Items must hold
            // at least eight entries for GetItemAt to succeed.
            RadMenuItem ezDokMenuItem = ((RadContextMenu)sender).Items.GetItemAt(7) as RadMenuItem;
            if(ezDokMenuItem != null && profile != null)
            {
                ezDokMenuItem.Visibility = profile.EzDokInstalled ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            RadContextMenu contextmenu = (RadContextMenu)sender;

            // When no data row is under the click, the menu closes again at once, so it only ever
            // stays open over rows.
            GridViewRow row = contextmenu.GetClickedElement<GridViewRow>();
            if (row != null)
            {
                var runway = row.Item as Runway;

                RadMenuItem item;
                // Items are handled by position. Items 1-6 are collapsed when the runway has no
                // ILS; otherwise they are shown and enabled by the flag for their radio (1 and 5
                // NAV-1, 2 NAV-1 standby, 3 and 6 NAV-2, 4 NAV-2 standby). Item 7 keeps the
                // visibility that Opening set and is enabled only while the status is Red. Item 0
                // is never changed here.
                for (int i = 1; i < 8; i++)
                {
                    item = contextmenu.Items.GetItemAt(i) as RadMenuItem;
                    if (i < 7 && !runway.HasIls)
                    {
                        item.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        if (i < 7) item.Visibility = Visibility.Visible;
                        switch (i)
                        {
                            case 1:
                                item.IsEnabled = aircraftHasNav1;
                                break;

                            case 2:
                                item.IsEnabled = aircraftHasNav1Standby;
                                break;

                            case 3:
                                item.IsEnabled = aircraftHasNav2;
                                break;

                            case 4:
                                item.IsEnabled = aircraftHasNav2Standby;
                                break;

                            case 5:
                                item.IsEnabled = aircraftHasNav1;
                                break;

                            case 6:
                                item.IsEnabled = aircraftHasNav2;
                                break;

                            case 7:
                                item.IsEnabled = status == SimConnectStatuses.Red;
                                break;
                        }
                    }
                }

                //make right-clicked row 'selected'
                var gridView = row.ParentOfType<RadGridView>();
                gridView.SelectedItem = row.Item;

                var cell = contextmenu.GetClickedElement<GridViewCell>();
                if (cell != null)
                {
                    // The clicked cell also becomes the grid's current cell; a click on the row
                    // outside any cell leaves the current cell as it was.
                    cell.IsCurrent = true;
                }
            }

            //no row was right-clicked!
            else
            {
                contextmenu.IsOpen = false;
            }




        }
        /// <summary>
        /// These flags are static, so every instance of this behavior shares them and reads
        /// whatever the most recent SetRadioAvailability call on any instance stored.
        /// </summary>
        private static bool aircraftHasNav1 = false;
        private static bool aircraftHasNav1Standby = false;
        private static bool aircraftHasNav2 = false;
        private static bool aircraftHasNav2Standby = false;
        /// <summary>
        /// Per instance, this is false until the request callback or a
        /// RadioStackControlsFlightMessage sets it.
        /// </summary>
        private bool radioStackControlsFlight = false;


        private Profile profile = null;
    }

   
}
