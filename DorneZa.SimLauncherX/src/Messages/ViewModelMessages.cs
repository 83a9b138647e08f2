using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Messages
{
    /// <summary>
    /// Message to indicate that the used fuel units have been changed
    /// </summary>
    public class FuelUnitChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FuelUnitChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newVolumeUnit">The new volume unit.</param>
        public FuelUnitChangedMessage(object source, FuelUnits newVolumeUnit)
        {
            // Only the new unit is passed. Receivers convert their stored values themselves.
            NewVolumeUnit = newVolumeUnit;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the new volume unit.
        /// </summary>
        /// <value>
        /// The new volume unit.
        /// </value>
        public FuelUnits NewVolumeUnit { get; private set; }
    }

    /// <summary>
    /// Message to indicate that the thema of the map has been changed
    /// </summary>
    public class WeatherThemeChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeatherThemeChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newWeatherTheme">The new weather theme.</param>
        public WeatherThemeChangedMessage(object source, WeatherTheme newWeatherTheme)
        {
            // The theme object is passed as is.
            Source = source;
            NewWeatherTheme = newWeatherTheme;
        }

        /// <summary>
        /// Gets the new weather theme.
        /// </summary>
        /// <value>
        /// The new weather theme.
        /// </value>
        public WeatherTheme NewWeatherTheme { get; private set; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to indicate that the used weight units have been changed
    /// </summary>
    public class WeightUnitChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeightUnitChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newWeightUnit">The new weight unit.</param>
        public WeightUnitChangedMessage(object source, WeightUnits newWeightUnit)
        {
            // Only the new unit is passed. Receivers convert their stored values themselves.
            NewWeightUnit = newWeightUnit;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the new weight unit.
        /// </summary>
        /// <value>
        /// The new weight unit.
        /// </value>
        public WeightUnits NewWeightUnit { get; private set; }
    }

    /// <summary>
    /// Message to zoom the map in or out
    /// </summary>
    public class ZoomMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="inOrOut">The in or out direction.</param>
        public ZoomMessage(object source, string inOrOut)
        {
            // The direction is a free string. Sender and receiver must agree on its exact values,
            // because nothing here checks it.
            InOrOut = inOrOut;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the in or out.
        /// </summary>
        /// <value>
        /// The in or out.
        /// </value>
        public string InOrOut { get; private set; }
    }

    /// <summary>
    /// Message to indicate that the busy state of a ViewModel should changed
    /// </summary>
    public class BusyChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusyChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="isBusy">if set to <c>true</c> [is busy].</param>
        /// <param name="busyContent">Content of the busy.</param>
        /// <param name="isIndeterminate">if set to <c>true</c> [is indeterminate].</param>
        /// <param name="progress">The progress.</param>
        public BusyChangedMessage(object source, bool isBusy, string busyContent = "", bool isIndeterminate = true, int progress = 0)
        {
            // With isBusy false the other values mostly do not matter. busyContent defaults to an
            // empty string, not null.
            Source = source;
            IsBusy = isBusy;
            BusyContent = busyContent;
            IsIndeterminate = isIndeterminate;
            Progress = progress;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BusyChangedMessage" /> is busy.
        /// </summary>
        /// <value>
        ///   <c>true</c> if busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Gets the content of the busy.
        /// </summary>
        /// <value>
        /// The content of the busy.
        /// </value>
        public string BusyContent { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BusyChangedMessage" /> is indeterminate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if indeterminate; otherwise, <c>false</c>.
        /// </value>
        public bool IsIndeterminate { get; private set; }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <value>
        /// The progress.
        /// </value>
        public int Progress { get; private set; }
    }

    /// <summary>
    /// Message to send when a new profile has been selected by the used
    /// </summary>
    public class ProfileChangedMessage : MessageBase
    {
        /// <summary>
        /// Gets or sets the old profile.
        /// </summary>
        /// <value>
        /// The old profile.
        /// </value>
        public Profile OldProfile { get; set; }

        /// <summary>
        /// Gets or sets the new profile.
        /// </summary>
        /// <value>
        /// The new profile.
        /// </value>
        public Profile NewProfile { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileChangedMessage" /> class.
        /// </summary>
        /// <param name="oldProfile">The old profile.</param>
        /// <param name="newProfile">The new profile.</param>
        public ProfileChangedMessage(Profile oldProfile, Profile newProfile)
        {
            // Both properties are publicly settable, so receivers can change the shared instance.
            // Either profile may be null, for example at start-up.
            OldProfile = oldProfile;
            NewProfile = newProfile;
        }
    }
}
