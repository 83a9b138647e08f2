/*
 * Attaches a shared right-click menu to an element whose Tag holds a Vor. The menu offers to add
 * the Vor to the flight plan, or to tune NAV-1, NAV-2 or either standby radio to its frequency.
 * Tune commands send a TuneRadioMessage and are enabled only while the matching static radio flag
 * is set; the flight-plan command sends an AddToFlightPlanMessage. The flags come from the
 * flight's current aircraft when the radio stack controls the flight, and otherwise from the
 * simulator's user aircraft requested by message. Constructor subscriptions keep the flags in step
 * with mode, connection, flight and aircraft changes.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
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
  public class VorRadioContextMenuBehavior : Behavior<FrameworkElement>
  {
    /// <summary>
    /// One menu shared by all instances. Each constructor replaces it, and an element gets
    /// whichever menu exists when OnAttached runs.
    /// </summary>
    private static RadContextMenu contextMenu;
    /// <summary>
    /// Static, so an update from any instance changes CanExecute for every instance. All four flags
    /// stay false until the first SetRadioAvailability call.
    /// </summary>
    private static bool aircraftHasNav1;
    private static bool aircraftHasNav1Standby;
    private static bool aircraftHasNav2;
    private static bool aircraftHasNav2Standby;
    /// <summary>
    /// True means availability follows FlightService.CurrentAircraft; false means it follows the
    /// simulator user aircraft.
    /// </summary>
    private bool radioStackControlsFlight;
    /// <summary>
    /// Captured from Tag once in OnAttached, so the commands do not see later Tag changes.
    /// </summary>
    private Vor vor;
    private RelayCommand tuneNav1Command;
    private RelayCommand tuneNav1StandbyCommand;
    private RelayCommand tuneNav2Command;
    private RelayCommand tuneNav2StandbyCommand;
    private RelayCommand addToFlightPlanCommand;

    public VorRadioContextMenuBehavior()
    {
      VorRadioContextMenuBehavior.contextMenu = new RadContextMenu();
      VorRadioContextMenuBehavior.contextMenu.IconColumnWidth = 0.0;
      VorRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Add to flight plan",
        Command = this.AddToFlightPlanCommand
      });
      VorRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Tune NAV-1",
        Command = this.TuneNav1Command
      });
      VorRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Tune NAV-1 standby",
        Command = this.TuneNav1StandbyCommand
      });
      VorRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Tune NAV-2",
        Command = this.TuneNav2Command
      });
      VorRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Tune NAV-2 standby",
        Command = this.TuneNav2StandbyCommand
      });
      // Registered before the request below so that mode changes are tracked from the start. A
      // mode switch recomputes the flags from the new source; in flight mode with no current
      // aircraft, the old flags are kept.
      Messenger.Default.Register<RadioStackControlsFlightMessage>(this, message =>
      {
        this.radioStackControlsFlight = message.RadioStackControlsFlight;
        if (this.radioStackControlsFlight)
        {
          if (FlightService.CurrentAircraft == null)
            return;
          this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
        }
        else
          Messenger.Default.Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
      });
      // If a recipient calls back during Send, the mode is known before the check below. Otherwise
      // the field stays false and the simulator aircraft is requested.
      Messenger.Default.Send<RequestRadioStackControlsFlightMessage>(new RequestRadioStackControlsFlightMessage(this, b => this.radioStackControlsFlight = b));
      if (this.radioStackControlsFlight)
      {
        if (FlightService.CurrentAircraft != null)
          this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
      }
      else
        Messenger.Default.Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
      // In simulator mode, Green requests the aircraft again. Any other status clears every flag
      // through a null variation.
      Messenger.Default.Register<SimConnectStatusChangedMessage>(this, message =>
      {
        if (this.radioStackControlsFlight)
          return;
        if (message.SimStatus == SimConnectStatuses.Green)
          Messenger.Default.Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
        else
          this.SetRadioAvailability(null);
      });
      // Only flight mode reacts to a changed flight, and a null current aircraft leaves the flags
      // as they were.
      Messenger.Default.Register<FlightChangedMessage>(this, message =>
      {
        if (!this.radioStackControlsFlight || FlightService.CurrentAircraft == null)
          return;
        this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
      });
      // Flight mode reacts to non-simulator aircraft changes, and simulator mode reacts to
      // simulator ones; the other combinations are ignored.
      Messenger.Default.Register<AircraftVariationChangedMessage>(this, message =>
      {
        if (this.radioStackControlsFlight && !message.IsSimAircraft)
          this.SetRadioAvailability(FlightService.CurrentAircraft != null ? FlightService.CurrentAircraft.Variation : null);
        if (this.radioStackControlsFlight || !message.IsSimAircraft)
          return;
        Messenger.Default.Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
      });
    }

    /// <summary>
    /// A null variation or a null AircraftType sets all four flags to false.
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
      RadContextMenu.SetContextMenu(this.AssociatedObject, VorRadioContextMenuBehavior.contextMenu);
      // The "as" cast yields null when Tag is not a Vor, and the commands then dereference that
      // null when they run.
      this.vor = this.AssociatedObject.Tag as Vor;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      RadContextMenu.SetContextMenu(this.AssociatedObject, null);
    }

    public RelayCommand TuneNav1Command
    {
      get
      {
        // Created once, on first read. Uses the Vor captured at attach time.
        return this.tuneNav1Command ?? (this.tuneNav1Command = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav1, this.vor.Frequency)), () => VorRadioContextMenuBehavior.aircraftHasNav1));
      }
    }

    public RelayCommand TuneNav1StandbyCommand
    {
      get
      {
        return this.tuneNav1StandbyCommand ?? (this.tuneNav1StandbyCommand = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav1Standby, this.vor.Frequency)), () => VorRadioContextMenuBehavior.aircraftHasNav1Standby));
      }
    }

    public RelayCommand TuneNav2Command
    {
      get
      {
        return this.tuneNav2Command ?? (this.tuneNav2Command = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav2, this.vor.Frequency)), () => VorRadioContextMenuBehavior.aircraftHasNav2));
      }
    }

    public RelayCommand TuneNav2StandbyCommand
    {
      get
      {
        return this.tuneNav2StandbyCommand ?? (this.tuneNav2StandbyCommand = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav2Standby, this.vor.Frequency)), () => VorRadioContextMenuBehavior.aircraftHasNav2Standby));
      }
    }

    public RelayCommand AddToFlightPlanCommand
    {
      get
      {
        // No CanExecute is given, so this item stays enabled whatever the radio flags are.
        return this.addToFlightPlanCommand ?? (this.addToFlightPlanCommand = new RelayCommand(() => Messenger.Default.Send<AddToFlightPlanMessage>(new AddToFlightPlanMessage(this, this.vor))));
      }
    }
  }
}
