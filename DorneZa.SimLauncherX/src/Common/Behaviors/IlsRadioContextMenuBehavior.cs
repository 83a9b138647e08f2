/*
 * Attaches a shared right-click menu to an element whose Tag holds an Ils. The menu offers to tune
 * NAV-1 or NAV-2 to the Ils frequency, or to send its localizer heading as a NAV-1 or NAV-2
 * course. Each command sends a TuneRadioMessage and is enabled only while the matching static
 * radio flag is set. The flags come from the flight's current aircraft when the radio stack
 * controls the flight; otherwise they come from the simulator's user aircraft, which a request
 * message returns through a callback. The constructor subscribes to mode, connection, flight and
 * aircraft changes so the flags follow whichever source is active.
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
  public class IlsRadioContextMenuBehavior : Behavior<FrameworkElement>
  {
    /// <summary>
    /// One menu shared by all instances. Each constructor replaces it, and an element gets
    /// whichever menu exists when OnAttached runs.
    /// </summary>
    private static RadContextMenu contextMenu;
    /// <summary>
    /// The radio flags are static, so an update from any instance changes CanExecute for every
    /// instance. They stay false until the first SetRadioAvailability call.
    /// </summary>
    private static bool aircraftHasNav1;
    private static bool aircraftHasNav1Standby;
    private static bool aircraftHasNav2;
    private static bool aircraftHasNav2Standby;
    /// <summary>
    /// When true, radio availability comes from FlightService.CurrentAircraft. When false, it comes
    /// from the simulator's user aircraft via RequestUserAircraftVariationMessage.
    /// </summary>
    private bool radioStackControlsFlight;
    private RelayCommand tuneNav1Command;
    private RelayCommand tuneNav1StandbyCommand;
    private RelayCommand tuneNav2Command;
    private RelayCommand tuneNav2StandbyCommand;
    private RelayCommand tuneVor1Command;
    private RelayCommand tuneVor2Command;

    public IlsRadioContextMenuBehavior()
    {
      // Reading the command properties in the item initializers below creates each RelayCommand
      // before a menu item holds it.
      IlsRadioContextMenuBehavior.contextMenu = new RadContextMenu();
      IlsRadioContextMenuBehavior.contextMenu.IconColumnWidth = 0.0;
      IlsRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Tune NAV-1",
        Command = this.TuneNav1Command
      });
      IlsRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Tune NAV-2",
        Command = this.TuneNav2Command
      });
      IlsRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Set course on NAV-1",
        Command = this.TuneVor1Command
      });
      IlsRadioContextMenuBehavior.contextMenu.Items.Add(new RadMenuItem()
      {
        Header = "Set course on NAV-2",
        Command = this.TuneVor2Command
      });
      IlsRadioContextMenuBehavior.contextMenu.Placement = PlacementMode.MousePoint;
      // This is registered before the request below so that mode changes are tracked from the
      // start. A mode switch recomputes the flags from the new source at once. In flight mode with
      // no current aircraft, the old flags are kept.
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
      // Asks for the current mode. If a recipient calls back during Send, the field is set before
      // the check below; otherwise it stays false and the simulator aircraft is requested.
      Messenger.Default.Send<RequestRadioStackControlsFlightMessage>(new RequestRadioStackControlsFlightMessage(this, b => this.radioStackControlsFlight = b));
      if (this.radioStackControlsFlight)
      {
        if (FlightService.CurrentAircraft != null)
          this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
      }
      else
        Messenger.Default.Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
      // In simulator mode, a Green status triggers a fresh aircraft request. Any other status
      // passes a null variation, which clears all flags and disables every tune item.
      Messenger.Default.Register<SimConnectStatusChangedMessage>(this, message =>
      {
        if (this.radioStackControlsFlight)
          return;
        if (message.SimStatus == SimConnectStatuses.Green)
          Messenger.Default.Send<RequestUserAircraftVariationMessage>(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
        else
          this.SetRadioAvailability(null);
      });
      // Only flight mode reacts to a changed flight. A null current aircraft leaves the flags as
      // they were.
      Messenger.Default.Register<FlightChangedMessage>(this, message =>
      {
        if (!this.radioStackControlsFlight || FlightService.CurrentAircraft == null)
          return;
        this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
      });
      // Flight mode reacts to non-simulator aircraft changes, and simulator mode reacts to
      // simulator ones. A simulator aircraft change in flight mode matches neither branch and is
      // ignored.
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
      IlsRadioContextMenuBehavior.aircraftHasNav1 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1;
      IlsRadioContextMenuBehavior.aircraftHasNav1Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1Standby;
      IlsRadioContextMenuBehavior.aircraftHasNav2 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2;
      IlsRadioContextMenuBehavior.aircraftHasNav2Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2Standby;
    }

    /// <summary>
    /// Binds the shared static menu to the element; OnDetaching removes it by setting null.
    /// </summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      RadContextMenu.SetContextMenu(this.AssociatedObject, IlsRadioContextMenuBehavior.contextMenu);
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
        // Created once, on first read. Tag is cast to Ils when the command runs, not at attach
        // time, so Tag must hold an Ils by then or the cast throws.
        return this.tuneNav1Command ?? (this.tuneNav1Command = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav1, ((Ils) this.AssociatedObject.Tag).Frequency)), () => IlsRadioContextMenuBehavior.aircraftHasNav1));
      }
    }

    public RelayCommand TuneNav1StandbyCommand
    {
      get
      {
        return this.tuneNav1StandbyCommand ?? (this.tuneNav1StandbyCommand = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav1Standby, ((Ils) this.AssociatedObject.Tag).Frequency)), () => IlsRadioContextMenuBehavior.aircraftHasNav1Standby));
      }
    }

    public RelayCommand TuneNav2Command
    {
      get
      {
        return this.tuneNav2Command ?? (this.tuneNav2Command = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav2, ((Ils) this.AssociatedObject.Tag).Frequency)), () => IlsRadioContextMenuBehavior.aircraftHasNav2));
      }
    }

    public RelayCommand TuneNav2StandbyCommand
    {
      get
      {
        return this.tuneNav2StandbyCommand ?? (this.tuneNav2StandbyCommand = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Nav2Standby, ((Ils) this.AssociatedObject.Tag).Frequency)), () => IlsRadioContextMenuBehavior.aircraftHasNav2Standby));
      }
    }

    public RelayCommand TuneVor1Command
    {
      get
      {
        // Sends the localizer heading rather than a frequency, under RadioType.Vor1, gated by the
        // NAV-1 flag. TuneVor2Command does the same for NAV-2.
        return this.tuneVor1Command ?? (this.tuneVor1Command = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Vor1, ((Ils) this.AssociatedObject.Tag).LocalizerHeading)), () => IlsRadioContextMenuBehavior.aircraftHasNav1));
      }
    }

    public RelayCommand TuneVor2Command
    {
      get
      {
        return this.tuneVor2Command ?? (this.tuneVor2Command = new RelayCommand(() => Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Vor2, ((Ils) this.AssociatedObject.Tag).LocalizerHeading)), () => IlsRadioContextMenuBehavior.aircraftHasNav2));
      }
    }
  }
}
