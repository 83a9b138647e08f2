/*
 * Extends the airport model with add-on classification, publisher assignment and weather text. The
 * add-on flags and the guide and control-panel paths are all read from a single profile that every
 * Airport instance shares, fetched once through the messenger. Each value is computed on first
 * read and then cached, so later reads never touch the profile or the disk again. The publisher
 * getter re-resolves the publisher and refreshes the display name, edit flag and icon colour. The
 * weather methods throttle their web requests, store the text in change-notifying properties and
 * broadcast each result on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using NLog;

namespace DorneZa.SimLauncherX.Model
{
  /// <summary>
  /// Airport model
  /// </summary>
  public partial class Airport : ObservableObject, ILocation
  {
    /// <summary>
    /// Static, so one logger and one cached profile are shared by every Airport instance.
    /// </summary>
    private static Logger logger = LogManager.GetCurrentClassLogger();
    private static Profile currentProfile = null;
    private List<StartPoint> startPoints;

    private DeleteAirport deleteAirportRecord;

    /// <summary>
    /// Gets current profile
    /// </summary>
    private static Profile CurrentProfile
    {
      get
      {
        // The profile is requested through the messenger, and the reply callback fills the shared
        // field. If a recipient invokes the callback during Send, the value is returned on the
        // next line. Otherwise null is returned and the next access sends the request again.
        if (currentProfile == null) Messenger.Default.Send(new RequestCurrentProfileMessage(null, profile => { currentProfile = profile; }));
        return currentProfile;
      }
    }

    /// <summary>
    /// Browsable(false) hides these members from property-grid style editors.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public List<StartPoint> StartPoints { get => startPoints; set => startPoints = value; }

    [System.ComponentModel.Browsable(false)]
    public bool HasDeleteAirportRecord { get; set; } = false;

    [System.ComponentModel.Browsable(false)]
    public DeleteAirport DeleteAirportRecord { get => deleteAirportRecord; set => deleteAirportRecord = value; }

    /// <summary>
    /// Gets BGL filename containing this Airport instance
    /// </summary>
    private string fileName;
    [System.ComponentModel.Browsable(false)]
    public string FileName
    {
      get { return fileName; }
      set { fileName = value; }
    }

    /// <summary>
    /// The <see cref="IsFtxAirport" /> property's name.
    /// </summary>
    public const string IsFtxAirportPropertyName = "IsFtxAirport";

    private bool isFtxAirport = false;
    private bool isFtxAirportValueSet = false;
    public bool IsFtxAirport
    {
      get
      {
        // Computed only once per instance; later changes to the profile's list are not picked up.
        // Without a profile the result is false, and it stays false even if a profile appears
        // later.
        if (!isFtxAirportValueSet)
        {
          // Matches when any entry's value contains the lower-cased id, e.g. IcaoId "YSSY" is
          // looked up as "yssy".
          isFtxAirport = CurrentProfile != null ? CurrentProfile.SimSettings.FtxAirports.Any(x => x.Value.Contains(IcaoId.ToLower())) : false;
          isFtxAirportValueSet = true;
        }
        return isFtxAirport;
      }
    }

    /// <summary>
    /// The <see cref="FtxRegion" /> property's name.
    /// </summary>
    public const string FtxRegionPropertyName = "FtxRegion";

    private string ftxRegion = null;
    public string FtxRegion
    {
      get
      {
        // Takes the key of the first matching entry and turns it into display text with
        // ToDescription. Non-members, or airports read without a profile, get an empty string,
        // which is cached like any other result.
        if (ftxRegion == null) ftxRegion = IsFtxAirport ? CurrentProfile != null ? CurrentProfile.SimSettings.FtxAirports.Where(x => x.Value.Contains(IcaoId.ToLower())).First().Key.ToDescription() : string.Empty : string.Empty;
        return ftxRegion;
      }
    }

    /// <summary>
    /// The <see cref="FtxUserGuide" /> property's name.
    /// </summary>
    public const string FtxUserGuidePropertyName = "FtxUserGuide";

    private string ftxUserGuide = null;
    public string FtxUserGuide
    {
      get
      {
        // Null means not looked up yet, and an empty string means looked up with nothing found, so
        // the disk is searched at most once per instance.
        if (ftxUserGuide == null)
        {
          if (IsFtxAirport)
          {
            try
            {
              // Searches only the top level of a fixed documents folder under the sim path for
              // user-guide PDFs. It keeps the first one whose lower-cased full path contains the
              // lower-cased id. A missing folder or any other IO error falls through to the catch
              // and gives an empty result.
              ftxUserGuide = Directory.GetFiles(Path.Combine(currentProfile.SimSettings.SimPath, @"ORBX\User Documents"), "*User Guide.pdf", SearchOption.TopDirectoryOnly).Where(x => x.ToLower().Contains(IcaoId.ToLower())).FirstOrDefault();
              if (ftxUserGuide == null) ftxUserGuide = string.Empty;
            }
            catch
            {
              ftxUserGuide = string.Empty;
            }
          }
          else
          {
            ftxUserGuide = string.Empty;
          }
        }
        return ftxUserGuide;
      }
    }
    /// <summary>
    /// Reads through the getter only while the cache is still null, so asking this flag also
    /// triggers the lookup. A non-blank path means a guide exists.
    /// </summary>
    public bool HasFtxUserGuide => ftxUserGuide == null ? !string.IsNullOrWhiteSpace(FtxUserGuide) : !string.IsNullOrWhiteSpace(ftxUserGuide);

    /// <summary>
    /// The <see cref="FtxControlPanel" /> property's name.
    /// </summary>
    public const string FtxControlPanelPropertyName = "FtxControlPanel";

    private string ftxControlPanel = null;
    public string FtxControlPanel
    {
      get
      {
        if (ftxControlPanel == null)
        {
          if (IsFtxAirport)
          {
            try
            {
              // Same search pattern as the user guide, but over the scripts folder with the
              // control-panel XML name pattern; the first file whose path contains the id wins.
              ftxControlPanel = Directory.GetFiles(Path.Combine(currentProfile.SimSettings.SimPath, @"ORBX\Scripts"), "orbx_cpl_*.xml", SearchOption.TopDirectoryOnly).Where(x => x.ToLower().Contains(IcaoId.ToLower())).FirstOrDefault();
              if (ftxControlPanel == null) ftxControlPanel = string.Empty;
            }
            catch
            {
              ftxControlPanel = string.Empty;
            }
          }
          else
          {
            ftxControlPanel = string.Empty;
          }
        }
        return ftxControlPanel;
      }
    }

    /// <summary>
    /// Reading this flag fills ftxControlPanel, which OpenControlPanel needs for its config
    /// argument.
    /// </summary>
    public bool HasFtxControlPanel => ftxControlPanel == null ? !string.IsNullOrWhiteSpace(FtxControlPanel) : !string.IsNullOrWhiteSpace(ftxControlPanel);

    /// <summary>
    /// Open ORBX Control Panel
    /// </summary>
    public void OpenControlPanel()
    {
      // The executable path is always built from the sim path, whatever the airport is.
      string fileName = Path.Combine(CurrentProfile.SimPath, "ORBX\\Scripts\\OrbxControlPanel.exe");
      // Uses the cached field directly, so FtxControlPanel or HasFtxControlPanel must have been
      // read first. If the field is still null, Path.GetFileName returns null and the argument
      // becomes just "/config=".
      string options = $"/config={Path.GetFileName(ftxControlPanel)}";

      // For a remote profile nothing runs locally. A "run," command carrying the UNC form of the
      // path and its options is sent to the server, and the method returns.
      if (currentProfile.IsRemote)
      {
        // options always holds at least the "/config=" prefix, so in practice the space and
        // options are always appended.
        string command = $"{fileName.ToUnc()}{(string.IsNullOrWhiteSpace(options) ? string.Empty : $" {options}")}";
        Messenger.Default.Send(new SendStringToServerMessage(this, $"run,{command}"));
        return;
      }

      ProcessStartInfo startInfo = new ProcessStartInfo(fileName, options);
      // The process starts in the executable's own folder, so relative paths it uses resolve
      // there. UseShellExecute is false, so the exe is launched directly rather than through the
      // shell.
      startInfo.WorkingDirectory = Path.GetDirectoryName(fileName);
      startInfo.UseShellExecute = false;
      Process.Start(startInfo);
    }

    /// <summary>
    /// The <see cref="IsFsdtAirport" /> property's name.
    /// </summary>
    public const string IsFsdtAirportPropertyName = "IsFsdtAirport";

    private bool isFsdtAirport = false;
    private bool isFsdtAirportValueSet = false;
    public bool IsFsdtAirport
    {
      get
      {
        if (!isFsdtAirportValueSet)
        {
          // The setting is a comma-separated string compared token by token, exactly as written.
          // With "kjfk,kord" the id "KORD" matches, but a token stored as " kord" with a space
          // would not.
          isFsdtAirport = CurrentProfile != null ? currentProfile.SimSettings.FsdtAirports.Split(',').Contains(IcaoId.ToLower()) : false;
          isFsdtAirportValueSet = true;
        }
        return isFsdtAirport;
      }
    }

    /// <summary>
    /// The <see cref="FsdtUserGuide" /> property's name.
    /// </summary>
    public const string FsdtUserGuidePropertyName = "FsdtUserGuide";

    private string fsdtUserGuide = null;
    public string FsdtUserGuide
    {
      get
      {
        // Uses the same null/empty caching scheme as the other guide paths.
        if (fsdtUserGuide == null)
        {
          if (IsFsdtAirport)
          {
            try
            {
              // Picks the first subfolder of the add-on folder whose lower-cased name starts with
              // the id, e.g. "kjfk" matches a folder named "KJFK_Terminal". The PDF is then the
              // first one found in that folder's top level.
              string path = Directory.GetDirectories(Path.Combine(currentProfile.SimPath, "fsdreamteam")).Where(x => Path.GetFileName(x).ToLower().StartsWith(IcaoId.ToLower())).FirstOrDefault();
              if (!string.IsNullOrWhiteSpace(path)) fsdtUserGuide = Directory.GetFiles(path, "*.pdf", SearchOption.TopDirectoryOnly).FirstOrDefault();
              if (fsdtUserGuide == null) fsdtUserGuide = string.Empty;
            }
            catch
            {
              fsdtUserGuide = string.Empty;
            }
          }
          else
          {
            fsdtUserGuide = string.Empty;
          }
        }
        return fsdtUserGuide;
      }
    }
    public bool HasFsdtUserGuide => fsdtUserGuide == null ? !string.IsNullOrWhiteSpace(FsdtUserGuide) : !string.IsNullOrWhiteSpace(fsdtUserGuide);

    /// <summary>
    /// The <see cref="IsAerosoftAirport" /> property's name.
    /// </summary>
    public const string IsAerosoftAirportPropertyName = "IsAerosoftAirport";

    private bool isAerosoftAirport = false;
    private bool isAerosoftAirportValueSet = false;
    public bool IsAerosoftAirport
    {
      get
      {
        if (!isAerosoftAirportValueSet)
        {
          // Membership here is a dictionary key test on the lower-cased id rather than a split
          // list.
          isAerosoftAirport = CurrentProfile != null ? currentProfile.SimSettings.AerosoftAirports.ContainsKey(IcaoId.ToLower()) : false;
          isAerosoftAirportValueSet = true;
        }
        return isAerosoftAirport;
      }
    }

    /// <summary>
    /// The <see cref="AerosoftUserGuide" /> property's name.
    /// </summary>
    public const string AerosoftUserGuidePropertyName = "AerosoftUserGuide";

    private string aerosoftUserGuide = null;
    public string AerosoftUserGuide
    {
      get
      {
        if (aerosoftUserGuide == null)
        {
          if (IsAerosoftAirport)
          {
            try
            {
              // The dictionary value for the id is used directly as the guide path. Any failure
              // while reading it yields an empty string.
              aerosoftUserGuide = currentProfile.SimSettings.AerosoftAirports[IcaoId.ToLower()];
            }
            catch
            {
              aerosoftUserGuide = string.Empty;
            }
          }
          else
          {
            aerosoftUserGuide = string.Empty;
          }
        }
        return aerosoftUserGuide;
      }
    }
    public bool HasAerosoftUserGuide => aerosoftUserGuide == null ? !string.IsNullOrWhiteSpace(AerosoftUserGuide) : !string.IsNullOrWhiteSpace(aerosoftUserGuide);

    /// <summary>
    /// The <see cref="IsOZxAirport" /> property's name.
    /// </summary>
    public const string IsOZxAirportPropertyName = "IsOZxAirport";

    private bool isOZxAirport = false;
    private bool isOZxAirportValueSet = false;
    public bool IsOZxAirport
    {
      get
      {
        if (!isOZxAirportValueSet)
        {
          // Same exact-token comma-list test as IsFsdtAirport, against a different setting.
          isOZxAirport = CurrentProfile != null ? currentProfile.SimSettings.OZxAirports.Split(',').Contains(IcaoId.ToLower()) : false;
          isOZxAirportValueSet = true;
        }
        return isOZxAirport;
      }
    }

    /// <summary>
    /// The <see cref="IsFSAddonAirport" /> property's name.
    /// </summary>
    public const string IsFSAddonAirportPropertyName = "IsFSAddonAirport";

    private bool isFSAddonAirport = false;
    private bool isFSAddonAirportValueSet = false;
    public bool IsFSAddonAirport
    {
      get
      {
        if (!isFSAddonAirportValueSet)
        {
          // Same exact-token comma-list test, against the setting for this flag.
          isFSAddonAirport = CurrentProfile != null ? currentProfile.SimSettings.FSAddonAirports.Split(',').Contains(IcaoId.ToLower()) : false;
          isFSAddonAirportValueSet = true;
        }
        return isFSAddonAirport;
      }
    }

    /// <summary>
    /// The <see cref="IsNL2000Airport" /> property's name.
    /// </summary>
    public const string IsNL2000AirportPropertyName = "IsNL2000Airport";

    private bool isNL2000Airport = false;
    private bool isNL2000AirportValueSet = false;
    public bool IsNL2000Airport
    {
      get
      {
        if (!isNL2000AirportValueSet)
        {
          // Same exact-token comma-list test, against the setting for this flag.
          isNL2000Airport = CurrentProfile != null ? currentProfile.SimSettings.NL2000Airports.Split(',').Contains(IcaoId.ToLower()) : false;
          isNL2000AirportValueSet = true;
        }
        return isNL2000Airport;
      }
    }

    /// <summary>
    /// The <see cref="Publisher" /> property's name.
    /// </summary>
    public const string PublisherPropertyName = "Publisher";
    private AirportPublisher publisher = null;
    /// <summary>
    /// Sets the <see cref="Publisher"/> property.
    /// This is the publisher of the file that defines this airport
    /// </summary>
    public AirportPublisher Publisher
    {
      // Every read re-resolves the publisher and then pushes PublisherDisplayName,
      // CanEditPublisher and IconColor through their setters, so reading can raise change events.
      // Editing is allowed only when a profile exists, the profile has custom publishers, and this
      // airport either has no publisher or a custom one. A null publisher gets the fixed default
      // colour.
      get { FindPublisher(); PublisherDisplayName = publisher != null ? publisher.DisplayName : string.Empty; CanEditPublisher = CurrentProfile != null && CurrentProfile.SimSettings.AirportPublishers.HasCustomPublishers && (publisher == null || publisher.IsCustomPublisher); IconColor = publisher == null ? Color.FromRgb(6, 57, 242) : publisher.IconColor; return publisher; }
      set
      {
        // Assigning the same instance returns early, with no events and no message.
        if (publisher == value) return;

        OnPropertyChanging(PublisherPropertyName);

        // Remove this airport from the old publisher
        if (publisher != null)
        {
          // The "None" publisher never keeps airport ids in its list, so it is skipped on both
          // removal and addition.
          if (publisher.Name != "None") publisher.Airports.Remove(IcaoId.ToLower());
          publisher = value;
          // Add this airport to the new publisher
          if (publisher != null && publisher.Name != "None")
          {
            publisher.Airports.Add(IcaoId.ToLower());
            // The collection object is replaced with a de-duplicated, sorted copy. For example,
            // ["lfpg","egll"] plus "eddf" becomes ["eddf","egll","lfpg"], and adding an id that is
            // already present leaves one copy.
            publisher.Airports = new ObservableCollection<string>(publisher.Airports.Distinct().OrderBy(x => x));
          }
        }
        else
        {
          // When no publisher was held, the new value is stored without touching its airport list.
          publisher = value;
        }

        // Update IconColor
        IconColor = publisher == null ? Color.FromRgb(6, 57, 242) : publisher.IconColor;
        PublisherDisplayName = publisher != null ? publisher.DisplayName : string.Empty;

        // Send message indicating publisher was changed
        Messenger.Default.Send(new PublisherChangedMessage(this));

        // Listeners get the PublisherChangedMessage before this property-changed notification.
        OnPropertyChanged(PublisherPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="CanEditPublisher" /> property's name.
    /// </summary>
    public const string CanEditPublisherPropertyName = "CanEditPublisher";
    private bool canEditPublisher = false;

    /// <summary>
    /// Sets and gets the CanEditPublisher property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool CanEditPublisher
    {
      get => canEditPublisher;
      set
      {
        if (canEditPublisher == value) return;

        OnPropertyChanging(CanEditPublisherPropertyName);
        canEditPublisher = value;
        OnPropertyChanged(CanEditPublisherPropertyName);
      }
    }

    /// <summary>
    /// Assigns the backing field directly, so it raises no events of its own. The Publisher getter
    /// raises them through the properties it sets afterwards.
    /// </summary>
    private void FindPublisher()
    {
      if (CurrentProfile != null)
      {
        // The first publisher whose list contains the lower-cased id wins. Otherwise the profile's
        // "None" publisher is used, or null if the profile has none.
        publisher = currentProfile.SimSettings.AirportPublishers.Publishers.FirstOrDefault(x => x.Airports.Contains(IcaoId.ToLower()));
        if (publisher == null) publisher = currentProfile.SimSettings.AirportPublishers.Publishers.FirstOrDefault(x => x.Name == "None");
      }
      else
      {
        // Without a profile a fresh "None" publisher is built on every call.
        publisher = new AirportPublisher() { Name = "None", IconColor = Color.FromRgb(6, 57, 242) };
      }
    }

    /// <summary>
    /// The <see cref="PublisherDisplayName" /> property's name.
    /// </summary>
    public const string PublisherDisplayNamePropertyName = "PublisherDisplayName";
    private string publisherDisplayName = null;

    /// <summary>
    /// Sets and gets the PublisherDisplayName property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public string PublisherDisplayName
    {
      get
      {
        // Reading Publisher here already sets this property through its setter as a side effect,
        // and the value is then assigned again from the returned publisher.
        if (publisherDisplayName == null) publisherDisplayName = Publisher.DisplayName;
        return publisherDisplayName;
      }
      set
      {
        if (publisherDisplayName == value) return;

        OnPropertyChanging(PublisherDisplayNamePropertyName);
        publisherDisplayName = value;
        OnPropertyChanged(PublisherDisplayNamePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="IconColor" /> property's name.
    /// </summary>
    public const string IconColorPropertyName = "IconColor";
    private Color iconColor = Color.FromRgb(6, 57, 242);

    /// <summary>
    /// Sets and gets the IconColor property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public Color IconColor
    {
      get => iconColor;
      set
      {
        if (iconColor == value) return;

        OnPropertyChanging(IconColorPropertyName);
        iconColor = value;
        OnPropertyChanged(IconColorPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="IsFiltered" /> property's name.
    /// </summary>
    public const string IsFilteredPropertyName = "IsFiltered";
    /// <summary>
    /// Starts true, so every airport passes the filter until the flag is cleared.
    /// </summary>
    private bool isFiltered = true;

    /// <summary>
    /// Sets and gets the IsFiltered property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool IsFiltered
    {
      get => isFiltered;
      set
      {
        if (isFiltered == value) return;

        OnPropertyChanging(IsFilteredPropertyName);
        isFiltered = value;
        OnPropertyChanged(IsFilteredPropertyName);
      }
    }

    /// <summary>
    /// Indicator for running metar request tasks
    /// </summary>
    private bool metarRequestsRunning = false;

    /// <summary>
    /// Indicator for running metarDecoded request tasks
    /// </summary>
    private bool metarDecodedRequestsRunning = false;

    /// <summary>
    /// Indicator for running taf request tasks
    /// </summary>
    private bool tafRequestsRunning = false;

    /// <summary>
    /// Time metar was obtained
    /// </summary>
    private DateTime metarTime = DateTime.Now.AddHours(-1);

    /// <summary>
    /// Time metarDecoded was obtained
    /// </summary>
    private DateTime metarDecodedTime = DateTime.Now.AddHours(-1);

    /// <summary>
    /// Time taf was obtained
    /// </summary>
    private DateTime tafTime = DateTime.Now.AddHours(-1);

    /// <summary>
    /// The <see cref="Metar" /> property's name.
    /// </summary>
    public const string MetarPropertyName = "Metar";
    /// <summary>
    /// Metar, MetarDecoded and Taf start empty. The fetchers treat empty text as nothing cached, so
    /// it never satisfies the 15-minute reuse test.
    /// </summary>
    private string metar = string.Empty;

    /// <summary>
    /// Sets the <see cref="Metar"/> property.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public string Metar
    {
      get
      {
        return metar;
      }
      // Unlike the other two weather properties this setter has no equality check, so every
      // assignment raises change events and sends a message.
      set
      {
        OnPropertyChanging(MetarPropertyName);
        metar = value;
        // The message is sent on the UI thread, immediately if already there, otherwise queued.
        // The lambda reads the field when it runs, so a queued send carries whatever value the
        // field holds by then.
        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new MetarChangedMessage(this, metar)));
        OnPropertyChanged(MetarPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="MetarDecoded" /> property's name.
    /// </summary>
    public const string MetarDecodedPropertyName = "MetarDecoded";
    private string metarDecoded = string.Empty;

    /// <summary>
    /// Sets the <see cref="MetarDecoded"/> property.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public string MetarDecoded
    {
      get
      {
        return metarDecoded;
      }
      set
      {
        // string.Compare returns 0 for equal text, and also when both values are null.
        if (string.Compare(metarDecoded, value) == 0) return;

        OnPropertyChanging(MetarDecodedPropertyName);
        metarDecoded = value;
        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new MetarDecodedChangedMessage(this, metarDecoded)));
        OnPropertyChanged(MetarDecodedPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Taf" /> property's name.
    /// </summary>
    public const string TafPropertyName = "Taf";
    private string taf = string.Empty;

    /// <summary>
    /// Sets the <see cref="Taf"/> property.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public string Taf
    {
      get
      {
        return taf;
      }
      set
      {
        if (string.Compare(taf, value) == 0) return;

        OnPropertyChanging(TafPropertyName);
        taf = value;
        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new TafChangedMessage(this, taf)));
        OnPropertyChanged(TafPropertyName);
      }
    }

    /// <summary>
    /// Set metar, metarDecoded and taf
    /// </summary>
    /// <returns></returns>
    public async Task SetMetarTaf(bool forceRefresh = false)
    {
      // The three fetches run one after another, and each applies its own throttle. A fresh METAR
      // therefore does not force fresh decoded text or TAF unless forceRefresh is set.
      await GetMetarAsync(forceRefresh);
      await GetMetarDecodedAsync(forceRefresh);
      await GetTafAsync(forceRefresh);
    }

    /// <summary>
    /// Gets metar from the internet
    /// </summary>
    /// <returns></returns>
    public async Task GetMetarAsync(bool forceRefresh = false)
    {
      // The cache is reused while a request is running, or when the call is not forced and the
      // last fetch was under 15 minutes ago with a real, non-blank result. E.g. a fetch at 10:00
      // is reused at 10:10 and replaced at 10:16. The times start one hour back, so the first call
      // always fetches.
      if (metarRequestsRunning || (!forceRefresh && DateTime.Now.Subtract(metarTime).TotalMinutes < 15 && !string.Equals(metar, "No response from http://weather.noaa.gov/") && !string.IsNullOrWhiteSpace(metar)))
      {
        // Even when nothing is fetched, the cached value is re-broadcast so a newly listening view
        // still gets it.
        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new MetarChangedMessage(this, metar)));
        return;
      }
      metarRequestsRunning = true;
      string uri = string.Empty;
      string result = string.Empty;
      try
      {
        // The configured address is a format string; the upper-cased id fills its {0} placeholder.
        uri = string.Format(Properties.Settings.Default.WeatherMetarAddress, IcaoId.ToUpper());
        // A 15-second timeout makes a slow server fail through the catch below instead of hanging.
        System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient { Timeout = new TimeSpan(0, 0, 15) };
        result = await httpClient.GetStringAsync(new Uri(uri));
        // A blank body or a 404 page title counts as no data, so the metar of the nearest known
        // weather station, by distance to this airport's location field, is used instead.
        if (string.IsNullOrWhiteSpace(result) || Regex.IsMatch(result, "<title>404 Not Found</title>", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture))
        {
          if (MapViewModel.WeatherStations.Any())
          {
            // Gets the closest weather station that gave an answer, tries it's metar and then quites
            result = MapViewModel.WeatherStations.OrderBy(x => x.Location.GetDistanceTo(location)).FirstOrDefault().Metar;
          }
          else
          {
            result = "No data available";
          }
        }
        Metar = result;
      }
      catch (Exception)
      {
        // Any failure, including the timeout, also falls back to the nearest station. With no
        // stations it falls back to the no-response text, which the cache test excludes, so the
        // next call retries right away.
        if (MapViewModel.WeatherStations.Any())
        {
          // Gets the closest weather station that gave an answer, tries it's metar and then quites
          result = MapViewModel.WeatherStations.OrderBy(x => x.Location.GetDistanceTo(location)).FirstOrDefault().Metar;
        }
        else
        {
          result = "No response from http://weather.noaa.gov/";
        }
      }
      finally
      {
        // The finally block publishes result on every path and stamps the time. Because "No data
        // available" is cached like real text, it is kept for the 15-minute window.
        Metar = result;
        metarRequestsRunning = false;
        metarTime = DateTime.Now;
      }
    }

    /// <summary>
    /// Gets decoded metar from the internet
    /// </summary>
    /// <returns></returns>
    public async Task GetMetarDecodedAsync(bool forceRefresh = false)
    {
      // Same throttle rule as GetMetarAsync, applied to the decoded text and its own timestamp.
      if (metarDecodedRequestsRunning || (!forceRefresh && DateTime.Now.Subtract(metarDecodedTime).TotalMinutes < 15 && !string.Equals(metarDecoded, "No response from http://weather.noaa.gov/") && !string.IsNullOrWhiteSpace(metarDecoded)))
      {
        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new MetarDecodedChangedMessage(this, metarDecoded)));
        return;
      }
      metarDecodedRequestsRunning = true;
      string uri = string.Empty;
      try
      {
        uri = string.Format(Properties.Settings.Default.WeatherMetarDecodedAddress, IcaoId.ToUpper());
        System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient { Timeout = new TimeSpan(0, 0, 15) };
        string result = await httpClient.GetStringAsync(new Uri(uri));
        // Trailing newlines are stripped, e.g. "text\n\n" becomes "text". There is no station
        // fallback here: blank gives "No data available" and any failure gives the no-response
        // text.
        MetarDecoded = string.IsNullOrWhiteSpace(result) ? "No data available" : result.TrimEnd('\n');
      }
      catch (Exception)
      {
        MetarDecoded = "No response from http://weather.noaa.gov/";
      }
      finally
      {
        metarDecodedRequestsRunning = false;
        metarDecodedTime = DateTime.Now;
      }
    }

    /// <summary>
    /// Gets taf from the internet
    /// </summary>
    /// <returns></returns>
    public async Task GetTafAsync(bool forceRefresh = false)
    {
      // Same throttle rule again, applied to the TAF text and its own timestamp.
      if (tafRequestsRunning || (!forceRefresh && DateTime.Now.Subtract(tafTime).TotalMinutes < 15 && !string.Equals(taf, "No response from http://weather.noaa.gov/") && !string.IsNullOrWhiteSpace(taf)))
      {
        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new TafChangedMessage(this, taf)));
        return;
      }
      tafRequestsRunning = true;
      string uri = string.Empty;
      try
      {
        uri = string.Format(Properties.Settings.Default.WeatherTafAddress, IcaoId.ToUpper());
        System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient { Timeout = new TimeSpan(0, 0, 15) };
        string result = await httpClient.GetStringAsync(new Uri(uri));
        // A blank body or any "Sorry" in it becomes "No data available". The extraction below
        // finds no match in that text, so the final check turns it back into "No data available".
        if (string.IsNullOrWhiteSpace(result) || Regex.IsMatch(result, "Sorry", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture)) result = "No data available";
        // Lazily takes everything from a '>' followed by one of the two tokens up to the next '<',
        // newlines included, then trims the brackets. For example, "<pre>TAF ABCD ...</pre>"
        // yields "TAF ABCD ...". No match gives an empty string.
        result = Regex.Match(result, ">(TAF|KDEN)(.|\n)*?<", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture).Value.TrimStart('>').TrimEnd('<');
        Taf = string.IsNullOrWhiteSpace(result) ? "No data available" : result;
      }
      catch (Exception)
      {
        Taf = "No response from http://aviationweather.gov/";
      }
      finally
      {
        // The flag is cleared and the time stamped in finally, so a failed request cannot leave
        // the running flag stuck.
        tafRequestsRunning = false;
        tafTime = DateTime.Now;
      }
    }
  }
}
