using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
  /// <summary>
  /// Shared right-click menu for VOR map elements: add the station to the flight plan or tune
  /// either NAV radio, active or standby.
  /// </summary>
  public class VorRadioContextMenuBehavior : Behavior<FrameworkElement>
  {
    /// <summary>
    /// Rebuilt by every constructor, so its items run the commands of the most recently created
    /// instance.
    /// </summary>
    private static RadContextMenu contextMenu;
    /// <summary>
    /// Static, so every instance's menu items follow the last availability update.
    /// </summary>
    private static bool aircraftHasNav1;
    private static bool aircraftHasNav1Standby;
    private static bool aircraftHasNav2;
    private static bool aircraftHasNav2Standby;
    private bool radioStackControlsFlight;
    private Vor vor;
    private RelayCommand tuneNav1Command;
    private RelayCommand tuneNav1StandbyCommand;
    private RelayCommand tuneNav2Command;
    private RelayCommand tuneNav2StandbyCommand;
    private RelayCommand addToFlightPlanCommand;

    /// <summary>
    /// The first menu item is always enabled, while the tune items follow radio availability.
    /// </summary>
    public VorRadioContextMenuBehavior()
    {
      VorRadioContextMenuBehavior.contextMenu = new RadContextMenu();
      VorRadioContextMenuBehavior.contextMenu.IconColumnWidth = 0.0;
      int index1 = VorRadioContextMenuBehavior.contextMenu.Items.Add((object) new RadMenuItem()
      {
        Header = (object) "Add to flight plan",
        Command = (ICommand) this.AddToFlightPlanCommand
      });
      int index2 = VorRadioContextMenuBehavior.contextMenu.Items.Add((object) new RadMenuItem()
      {
        Header = (object) "Tune NAV-1",
        Command = (ICommand) this.TuneNav1Command
      });
      int index3 = VorRadioContextMenuBehavior.contextMenu.Items.Add((object) new RadMenuItem()
      {
        Header = (object) "Tune NAV-1 standby",
        Command = (ICommand) this.TuneNav1StandbyCommand
      });
      int index4 = VorRadioContextMenuBehavior.contextMenu.Items.Add((object) new RadMenuItem()
      {
        Header = (object) "Tune NAV-2",
        Command = (ICommand) this.TuneNav2Command
      });
      int index5 = VorRadioContextMenuBehavior.contextMenu.Items.Add((object) new RadMenuItem()
      {
        Header = (object) "Tune NAV-2 standby",
        Command = (ICommand) this.TuneNav2StandbyCommand
      });
      ((IMessenger) Messenger.Default).Register<RadioStackControlsFlightMessage>((object) this, (Action<RadioStackControlsFlightMessage>) (message =>
      {
        this.radioStackControlsFlight = message.RadioStackControlsFlight;
        if (this.radioStackControlsFlight)
        {
          if (FlightService.CurrentAircraft == null)
            return;
          this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
        }
        else
          ((IMessenger) Messenger.Default).Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage((object) this, new Action<AircraftVariation>(this.SetRadioAvailability)));
      }));
      ((IMessenger) Messenger.Default).Send<RequestRadioStackControlsFlightMessage>(new RequestRadioStackControlsFlightMessage((object) this, (Action<bool>) (b => this.radioStackControlsFlight = b)));
      if (this.radioStackControlsFlight)
      {
        if (FlightService.CurrentAircraft != null)
          this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
      }
      else
        ((IMessenger) Messenger.Default).Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage((object) this, new Action<AircraftVariation>(this.SetRadioAvailability)));
      ((IMessenger) Messenger.Default).Register<SimConnectStatusChangedMessage>((object) this, (Action<SimConnectStatusChangedMessage>) (message =>
      {
        // Ignored while availability follows the flight's aircraft.
        if (this.radioStackControlsFlight)
          return;
        if (message.SimStatus == SimConnectStatuses.Green)
          ((IMessenger) Messenger.Default).Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage((object) this, new Action<AircraftVariation>(this.SetRadioAvailability)));
        else
          this.SetRadioAvailability((AircraftVariation) null);
      }));
      ((IMessenger) Messenger.Default).Register<FlightChangedMessage>((object) this, (Action<FlightChangedMessage>) (message =>
      {
        if (!this.radioStackControlsFlight || FlightService.CurrentAircraft == null)
          return;
        this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
      }));
      ((IMessenger) Messenger.Default).Register<AircraftVariationChangedMessage>((object) this, (Action<AircraftVariationChangedMessage>) (message =>
      {
        // Each branch reacts only to the aircraft source the current mode uses.
        if (this.radioStackControlsFlight && !message.IsSimAircraft)
          this.SetRadioAvailability(FlightService.CurrentAircraft != null ? FlightService.CurrentAircraft.Variation : (AircraftVariation) null);
        if (this.radioStackControlsFlight || !message.IsSimAircraft)
          return;
        ((IMessenger) Messenger.Default).Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage((object) this, new Action<AircraftVariation>(this.SetRadioAvailability)));
      }));
    }

    /// <summary>
    /// Any null along the chain clears all four flags.
    /// </summary>
    private void SetRadioAvailability(AircraftVariation variation)
    {
      VorRadioContextMenuBehavior.aircraftHasNav1 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1;
      VorRadioContextMenuBehavior.aircraftHasNav1Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1Standby;
      VorRadioContextMenuBehavior.aircraftHasNav2 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2;
      VorRadioContextMenuBehavior.aircraftHasNav2Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2Standby;
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      RadContextMenu.SetContextMenu((DependencyObject) this.AssociatedObject, VorRadioContextMenuBehavior.contextMenu);
      // Captured once on attach; a Tag that is not a Vor leaves this null, and later commands then
      // fail on its members.
      this.vor = this.AssociatedObject.Tag as Vor;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      RadContextMenu.SetContextMenu((DependencyObject) this.AssociatedObject, (RadContextMenu) null);
    }

    public RelayCommand TuneNav1Command
    {
      get
      {
        // Uses the Vor captured at attach time, not the Tag's current value.
        return this.tuneNav1Command ?? (this.tuneNav1Command = new RelayCommand((Action) (() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage((object) this, RadioType.Nav1, this.vor.Frequency))), (Func<bool>) (() => VorRadioContextMenuBehavior.aircraftHasNav1)));
      }
    }

    public RelayCommand TuneNav1StandbyCommand
    {
      get
      {
        return this.tuneNav1StandbyCommand ?? (this.tuneNav1StandbyCommand = new RelayCommand((Action) (() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage((object) this, RadioType.Nav1Standby, this.vor.Frequency))), (Func<bool>) (() => VorRadioContextMenuBehavior.aircraftHasNav1Standby)));
      }
    }

    public RelayCommand TuneNav2Command
    {
      get
      {
        return this.tuneNav2Command ?? (this.tuneNav2Command = new RelayCommand((Action) (() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage((object) this, RadioType.Nav2, this.vor.Frequency))), (Func<bool>) (() => VorRadioContextMenuBehavior.aircraftHasNav2)));
      }
    }

    public RelayCommand TuneNav2StandbyCommand
    {
      get
      {
        return this.tuneNav2StandbyCommand ?? (this.tuneNav2StandbyCommand = new RelayCommand((Action) (() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage((object) this, RadioType.Nav2Standby, this.vor.Frequency))), (Func<bool>) (() => VorRadioContextMenuBehavior.aircraftHasNav2Standby)));
      }
    }

    public RelayCommand AddToFlightPlanCommand
    {
      get
      {
        // Has no CanExecute, so the item stays enabled even with no radios.
        return this.addToFlightPlanCommand ?? (this.addToFlightPlanCommand = new RelayCommand((Action) (() => Messenger.Default.Send<AddToFlightPlanMessage>(new AddToFlightPlanMessage((object) this, this.vor)))));
      }
    }
  }
}
