using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace DorneZa.SimLauncherX.ViewModel
{
  /// <summary>
  /// Screen model for the weather tab. Writes weather choices into the selected flight's Weather
  /// object and shows the METAR and TAF of the airport closest to either the selected flight or the
  /// user aircraft, depending on WeatherControlsFlight.
  /// </summary>
  public class WeatherViewModel : ViewModelBase
  {
    #region Fields
    /// <summary>
    /// Used with SelectedFlight. Support the change of the selected weather theme if the flight changed.
    /// </summary>
    private bool flightChanged;

    /// <summary>
    /// Service where we can use to retrieve the flights.
    /// </summary>
    private IFlightService flightService;

    /// <summary>
    /// Service where we can use to retrieve the profile information.
    /// </summary>
    private IProfileService profileService;

    /// <summary>
    /// The metar timer used to receive the latest metar and taf periodically.
    /// </summary>
    private Timer metarTimer = new Timer { Interval = 5 * 1000 /*5 second*/ };

    /// <summary>
    /// Service where we can use to change weather in the simulator.
    /// </summary>
    private ISimConnectService simConnectService;

    /// <summary>
    /// If the simulator for the selected profile is Prepar3D.
    /// </summary>
    private bool isPrepar3dMode;

    /// <summary>
    /// The user aircraft.
    /// </summary>
    private Aircraft userAircraft;

    /// <summary>
    /// The selected flight.
    /// </summary>
    private Flight selectedFlight;

    /// <summary>
    /// The selected weather theme.
    /// </summary>
    private WeatherTheme selectedWeatherTheme;

    /// <summary>
    /// The selected weather type.
    /// </summary>
    private WeatherTypes selectedWeatherType = WeatherTypes.UserDefined;

    /// <summary>
    /// The weather themes available to be chosen from.
    /// </summary>
    private ObservableCollection<WeatherTheme> weatherThemes;

    /// <summary>
    /// The closest airport to the selected flight or user aircraft.
    /// </summary>
    private Airport closestAirport;

    /// <summary>
    /// Store the Metar string.
    /// </summary>
    private string metar = string.Empty;

    /// <summary>
    /// Contains the Metar decoded information.
    /// </summary>
    private string metarDecoded = string.Empty;

    /// <summary>
    /// Store the TAF string.
    /// </summary>
    private string taf = string.Empty;

    /// <summary>
    /// Determines if the weather settings stored in the selected flight are changed, or the
    /// weather settings of the user aircraft.
    /// </summary>
    private bool weatherControlsFlight = true;

    /// <summary>
    /// Contains the SendWeatherCommand.
    /// </summary>
    private RelayCommand sendWeatherCommand;

    /// <summary>
    /// Contains the UpdateWeatherCommand.
    /// </summary>
    private RelayCommand updateWeatherCommand;

    /// <summary>
    /// The logger.
    /// </summary>
    private static Logger logger = LogManager.GetCurrentClassLogger();
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets a value indicating whether the simulator for the Current Profile is Prepar3D.
    /// </summary>
    public bool IsPrepar3dMode
    {
      get
      {
        return isPrepar3dMode;
      }

      set
      {
        if (isPrepar3dMode == value)
        {
          return;
        }

        RaisePropertyChanging(IsPrepar3dModePropertyName);
        isPrepar3dMode = value;
        RaisePropertyChanged(IsPrepar3dModePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="IsPrepar3dMode" /> property's name.
    /// </summary>
    public const string IsPrepar3dModePropertyName = "IsPrepar3dMode";

    /// <summary>
    /// Gets or sets the selected flight.
    /// </summary>
    public Flight SelectedFlight
    {
      get
      {
        return selectedFlight;
      }

      set
      {
        RaisePropertyChanging(SelectedFlightPropertyName);
        selectedFlight = value;
        // flightChanged stays true while the flight is being loaded, so the SelectedWeatherType
        // and SelectedWeatherTheme setters below only update the view and do not write back into
        // the new flight's Weather. It must be set before those calls and cleared after them.
        flightChanged = true;

        if (selectedFlight != null &&
            selectedFlight.Weather != null)
        {
          // Check if we are in Prepar3D Real Weather modes. If so, we need to use User Defined on flight change.
          if (isPrepar3dMode &&
              (selectedFlight.Weather.WeatherType == WeatherTypes.RealWorldStatic ||
               selectedFlight.Weather.WeatherType == WeatherTypes.RealWorldDynamic))
          {
            // The view shows User Defined when a Prepar3D profile is active and the flight holds a
            // real world type. The stored type in the flight is not changed here because
            // flightChanged is true.
            SelectedWeatherType = WeatherTypes.UserDefined;
          }
          else
          {
            SelectedWeatherType = selectedFlight.Weather.WeatherType;
          }
        }

        if (selectedFlight != null &&
            selectedFlight.Weather != null &&
            selectedFlight.Weather.WeatherType == WeatherTypes.Theme &&
            weatherThemes != null)
        {
          // Themes are matched by Title because the flight holds its own WeatherTheme instance.
          // If weatherThemes is null, for example after RecreatingDatabaseMessage and before the
          // themes are loaded again, the selection is cleared. It gives null when no theme has that title.
          SelectedWeatherTheme = weatherThemes.FirstOrDefault(x => x.Title == selectedFlight.Weather.WeatherTheme.Title);
        }
        else
        {
          SelectedWeatherTheme = null;
        }

        flightChanged = false;
        RaisePropertyChanged(SelectedFlightPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="SelectedFlight" /> property's name.
    /// </summary>
    public const string SelectedFlightPropertyName = "SelectedFlight";

    /// <summary>
    /// Gets or sets the selected user weather type.
    /// </summary>
    public WeatherTypes SelectedWeatherType
    {
      get
      {
        return selectedWeatherType;
      }

      set
      {
        if (selectedWeatherType == value)
        {
          return;
        }

        RaisePropertyChanging(SelectedWeatherTypePropertyName);
        selectedWeatherType = value;

        // The flight is only written to when the user changes the type, never during a flight
        // change.
        if (selectedFlight != null &&
            !flightChanged &&
            selectedFlight.Weather != null)
        {
          switch (selectedWeatherType)
          {
            case WeatherTypes.Theme:
              selectedFlight.Weather.WeatherType = WeatherTypes.Theme;
              // Switching to Theme always selects the first theme, which is the first by title
              // because of the ordering in SetupWeatherThemes. First() throws if the list is
              // empty.
              SelectedWeatherTheme = WeatherThemes.First();
              break;

            case WeatherTypes.RealWorldStatic:
              // In Prepar3D mode the flight stores User Defined, while the view keeps showing the
              // real world type the user chose.
              selectedFlight.Weather.WeatherType = isPrepar3dMode ? WeatherTypes.UserDefined : WeatherTypes.RealWorldStatic;
              SelectedWeatherTheme = null;
              break;

            case WeatherTypes.RealWorldDynamic:
              selectedFlight.Weather.WeatherType = isPrepar3dMode ? WeatherTypes.UserDefined : WeatherTypes.RealWorldDynamic;
              SelectedWeatherTheme = null;
              break;

            case WeatherTypes.UserDefined:
              selectedFlight.Weather.WeatherType = WeatherTypes.UserDefined;
              SelectedWeatherTheme = null;
              break;
          }
        }

        RaisePropertyChanged(SelectedWeatherTypePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="SelectedWeatherType" /> property's name.
    /// </summary>
    public const string SelectedWeatherTypePropertyName = "SelectedWeatherType";

    /// <summary>
    /// Gets or sets the weather theme.
    /// </summary>
    public WeatherTheme SelectedWeatherTheme
    {
      get
      {
        return selectedWeatherTheme;
      }

      set
      {
        // Two themes with the same Id count as the same theme. This stops a copy loaded with the
        // flight from replacing the selection and raising change events.
        if (selectedWeatherTheme == value ||
            (selectedWeatherTheme != null && value != null && selectedWeatherTheme.Id == value.Id))
        {
          return;
        }

        RaisePropertyChanging(SelectedWeatherThemePropertyName);
        selectedWeatherTheme = value;

        // Clearing the theme (null) leaves the flight's stored theme as it was. The stored theme
        // is only replaced with a non-null one.
        if (selectedWeatherTheme != null &&
            selectedFlight != null &&
            !flightChanged &&
            selectedFlight.Weather != null)
        {
          selectedFlight.Weather.WeatherTheme = selectedWeatherTheme;
        }

        RaisePropertyChanged(SelectedWeatherThemePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="SelectedWeatherTheme" /> property's name.
    /// </summary>
    public const string SelectedWeatherThemePropertyName = "SelectedWeatherTheme";

    /// <summary>
    /// Gets or sets the weather themes to be chosen from.
    /// </summary>
    public ObservableCollection<WeatherTheme> WeatherThemes
    {
      get
      {
        return weatherThemes;
      }

      set
      {
        if (weatherThemes == value)
        {
          return;
        }

        RaisePropertyChanging(WeatherThemesPropertyName);
        weatherThemes = value;
        RaisePropertyChanged(WeatherThemesPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="WeatherThemes" /> property's name.
    /// </summary>
    public const string WeatherThemesPropertyName = "WeatherThemes";

    /// <summary>
    /// Gets or sets the last updated Metar.
    /// </summary>
    public string Metar
    {
      get
      {
        return metar;
      }

      set
      {
        if (metar == value)
        {
          return;
        }

        RaisePropertyChanging(MetarPropertyName);
        metar = value;
        RaisePropertyChanged(MetarPropertyName);
      }
    }


    /// <summary>
    /// The <see cref="Metar"/> property's name.
    /// </summary>
    public const string MetarPropertyName = "Metar";

    /// <summary>
    /// Gets or sets the last updated Metar Decoded.
    /// </summary>
    public string MetarDecoded
    {
      get
      {
        return metarDecoded;
      }

      set
      {
        if (metarDecoded == value)
        {
          return;
        }

        RaisePropertyChanging(MetarDecodedPropertyName);
        metarDecoded = value;
        RaisePropertyChanged(MetarDecodedPropertyName);
      }
    }


    /// <summary>
    /// The <see cref="MetarDecoded"/> property's name.
    /// </summary>
    public const string MetarDecodedPropertyName = "MetarDecoded";

    /// <summary>
    /// Gets or sets the last updated Taf.
    /// </summary>
    public string Taf
    {
      get
      {
        return taf;
      }

      set
      {
        if (taf == value)
        {
          return;
        }

        RaisePropertyChanging(TafPropertyName);
        taf = value;
        RaisePropertyChanged(TafPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Taf"/> property's name.
    /// </summary>
    public const string TafPropertyName = "Taf";

    /// <summary>
    /// Gets or sets the closest airport to the selected flight or user aircraft.
    /// </summary>
    public Airport ClosestAirport
    {
      get
      {
        return closestAirport;
      }

      set
      {
        if (closestAirport == value)
        {
          return;
        }

        RaisePropertyChanging(ClosestAirportPropertyName);
        closestAirport = value;
        RaisePropertyChanged(ClosestAirportPropertyName);
      }
    }


    /// <summary>
    /// The <see cref="ClosestAirport" /> property's name.
    /// </summary>
    public const string ClosestAirportPropertyName = "ClosestAirport";

    /// <summary>
    /// Determines if the weather settings stored in the selected flight are changed, or the
    /// weather settings of the user aircraft.
    /// </summary>
    public bool WeatherControlsFlight
    {
      get
      {
        return weatherControlsFlight;
      }

      set
      {
        if (weatherControlsFlight == value)
        {
          return;
        }

        RaisePropertyChanging(WeatherControlsFlightPropertyName);
        weatherControlsFlight = value;
        // The choice is saved to the user settings at once, so it is kept for the next start.
        Properties.Settings.Default.WeatherControlsFlight = weatherControlsFlight;
        Properties.Settings.Default.Save();

        // The returned task is not awaited. The refresh runs in the background and its errors are
        // swallowed inside UpdateWeather.
        UpdateWeather(true);
        RaisePropertyChanged(WeatherControlsFlightPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="WeatherControlsFlight" /> property's name.
    /// </summary>
    public const string WeatherControlsFlightPropertyName = "WeatherControlsFlight";

    /// <summary>
    /// Gets the SendWeatherCommand which applies the current selected weather to the simulator.
    /// </summary>
    public RelayCommand SendWeatherCommand
    {
      get
      {
        return sendWeatherCommand ?? (sendWeatherCommand = new RelayCommand(
                   async () =>
                    {
                      // Sends the flight's stored Weather object, not the type shown in the view.
                      // In Prepar3D mode these can differ.
                      await simConnectService.WeatherLoadAsync(selectedFlight.Weather);
                    },
                   () =>
                   {
                     // Sending is only allowed for Theme and User Defined. Real world types are
                     // left for the simulator to handle. RelayCommand does not re-check this
                     // condition when SimConnect status changes on its own.
                     return simConnectService.Status == Common.SimConnectStatuses.Green &&
                            selectedFlight != null &&
                            selectedFlight.Weather != null &&
                            (selectedFlight.Weather.WeatherType == WeatherTypes.Theme ||
                            selectedFlight.Weather.WeatherType == WeatherTypes.UserDefined);
                   }));
      }
    }

    /// <summary>
    /// Gets the UpdateWeatherCommand which updates the metar and taf.
    /// </summary>
    public RelayCommand UpdateWeatherCommand
    {
      get
      {
        return updateWeatherCommand ?? (updateWeatherCommand = new RelayCommand(
                 async () =>
                 {
                   // Calls the timer overload and gets no forceRefresh. Unlike a toggle of
                   // WeatherControlsFlight, the manual update uses the default of false.
                   await UpdateWeather(null, null);
                 },
                 () =>
                 {
                   return weatherControlsFlight ? selectedFlight != null : simConnectService.Status != Common.SimConnectStatuses.Red && userAircraft != null;
                 }));
      }
    }
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="WeatherViewModel"/> class.
    /// </summary>
    public WeatherViewModel(IFlightService flightService, IProfileService profileService, ISimConnectService simConnectService)
    {
      this.flightService = flightService;
      this.profileService = profileService;
      this.simConnectService = simConnectService;

      // Setting this in the constructor goes through the setter. That saves the settings again and
      // starts a first weather update before the services and message handlers are ready. The
      // update has no effect while selectedFlight and userAircraft are still null.
      WeatherControlsFlight = Properties.Settings.Default.WeatherControlsFlight;

      Messenger.Default.Register<FlightChangedMessage>(
                  this,
                   (message) =>
                   {
                     SelectedFlight = message.NewFlight;
                     // The flight is set before IsPrepar3dMode is refreshed, so the Prepar3D
                     // mapping in SelectedFlight uses the previous profile's mode.
                     IsPrepar3dMode = this.profileService.CurrentProfile.IsPrepar3dProfile;
                   });

      Messenger.Default.Register<ProfileChangedMessage>(
        this,
        (message) =>
        {
          IsPrepar3dMode = message.NewProfile.IsPrepar3dProfile;
        });

      Messenger.Default.Register<RecreatingDatabaseMessage>(
        this,
        (message) =>
        {
          SelectedFlight = null;
          // Both are cleared while the database is rebuilt. The timer keeps running, but
          // UpdateWeather has no flight to work with once SelectedFlight is null.
          WeatherThemes = null;
        });

      Messenger.Default.Register<DatabaseInitialisedMessage>(
        this,
        async (message) =>
        {
          await SetupWeatherThemes();
          // The timer starts only once the themes are loaded. Each DatabaseInitialisedMessage
          // reloads the themes, and Start on a timer that is already running has no further
          // effect.
          metarTimer.Start();
        });

      // Called when the selected flight's weather theme changes, e.g. to the first theme of a newly
      // chosen weather type: the selection follows it, matched by Title like on a flight change.
      Messenger.Default.Register<WeatherThemeChangedMessage>(
        this,
        (message) =>
        {
          if (selectedFlight != null && message.Source == selectedFlight.Weather && weatherThemes != null && message.NewWeatherTheme != null)
          {
            SelectedWeatherTheme = weatherThemes.FirstOrDefault(x => x.Title == message.NewWeatherTheme.Title);
          }
        });

      Messenger.Default.Register<MetarChangedMessage>(
        this,
        (message) =>
        {
          Metar = message.Metar;
        });

      Messenger.Default.Register<MetarDecodedChangedMessage>(
        this,
        (message) =>
        {
          MetarDecoded = message.MetarDecoded;
        });

      Messenger.Default.Register<TafChangedMessage>(
        this,
        (message) =>
        {
          Taf = message.Taf;
        });

      Messenger.Default.Register<UserAircraftChangedMessage>(
        this,
        (message) =>
        {
          userAircraft = message.Aircraft;
        });

      // Register to the Request Exit Message so we can stop the metar timer if running.
      Messenger.Default.Register<RequestExitMessage>(this, (_) =>
      {
        // The timer is only stopped and disposed while it is still enabled. Cleanup checks the
        // same condition, so a timer that has already been stopped is not disposed twice.
        if (metarTimer != null && metarTimer.Enabled)
        {
          metarTimer.Stop();
          metarTimer.Dispose();
        }
      });

      // Each tick calls UpdateWeather(false) and does not wait for it. A slow refresh can overlap
      // with the next one, which starts 5 seconds later. The tick runs on a thread-pool thread, so
      // the property change events it raises also come from that thread.
      metarTimer.Elapsed += (s, e) => UpdateWeather(false);
    }

    /// <summary>
    /// Sets up the weather themes.
    /// </summary>
    private Task SetupWeatherThemes()
    {
      return Task.Run(() =>
      {
        // Only rows whose Type is Theme are loaded, sorted by Title. This runs on a thread-pool
        // thread, and WeatherThemes is assigned from that thread.
        var query = from wt in DatabaseService.GetContext().WeatherThemes
                    where wt.Type == (int)WeatherTypes.Theme
                    orderby wt.Title
                    select wt;
        WeatherThemes = new ObservableCollection<WeatherTheme>(query);
      });
    }

    /// <summary>
    /// Updates the weather for the selected flight or user aircraft.
    /// </summary>
    /// <param name="sender">The sender of this event.</param>
    /// <param name="e">The event arguments.</param>
    private async Task UpdateWeather(object sender, ElapsedEventArgs e)
    {
      await UpdateWeather();
    }

    /// <summary>
    /// Updates the weather for the selected flight or user aircraft.
    /// </summary>
    /// <param name="forceRefresh">If set to true, forces an update on the metar.</param>
    private async Task UpdateWeather(bool forceRefresh = false)
    {
      // Find out the weather type. if we have Selected Flight when the preference is set to Weather tab
      // affects selected flight, use the Selected Flight for the weather. Otherwise Use the current aircraft.
      if (weatherControlsFlight)
      {
        try
        {
          if (selectedFlight != null)
          {
            // Assumes the flight's Aircraft, FlightData, DateTimeLocation and Location are all
            // present. If any of them is null, the empty catch swallows the NullReferenceException
            // and Metar and Taf keep their last values.
            ClosestAirport = selectedFlight.Aircraft.FlightData.DateTimeLocation.Location.ClosestAirport();

            if (closestAirport != null)
            {
              // SetMetarTaf is awaited inside the try block, so its exceptions are swallowed as
              // well. forceRefresh is true only when WeatherControlsFlight is toggled.
              await closestAirport.SetMetarTaf(forceRefresh);
            }
          }
        }
        catch { }
      }
      else
      {
        try
        {
          if (simConnectService.Status != Common.SimConnectStatuses.Red && userAircraft != null)
          {
            ClosestAirport = userAircraft.FlightData.DateTimeLocation.Location.ClosestAirport();

            if (closestAirport != null)
            {
              await closestAirport.SetMetarTaf(forceRefresh);
            }
          }
          else
          {
            // When SimConnect is Red or there is no user aircraft, these placeholder texts are
            // shown. The values are sent as messages, so the handlers registered in the
            // constructor pick them up like any other report.
            Messenger.Default.Send(new MetarChangedMessage(this, "Simulator Metar not available"));
            Messenger.Default.Send(new MetarDecodedChangedMessage(this, "Simulator decoded Metar not available"));
            Messenger.Default.Send(new TafChangedMessage(this, "Simulator Taf not available"));
          }
        }
        catch { }
      }
    }

    public override void Cleanup()
    {
      if (metarTimer != null && metarTimer.Enabled)
      {
        metarTimer.Stop();
        metarTimer.Dispose();
      }

      base.Cleanup();
    }
  }
}
