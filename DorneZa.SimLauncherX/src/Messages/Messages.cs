using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Messages
{
    /// <summary>
    /// Used when the FS Monitor has found no supported simulator
    /// </summary>
    public class NoSimulatorFoundMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoSimulatorFoundMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public NoSimulatorFoundMessage(object source)
        {
            // Source is kept apart from MessageBase.Sender. The base parameterless constructor
            // runs, so Sender stays null and receivers must read Source to learn who sent the
            // message.
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Used to show a notification with a header and a message
    /// </summary>
    public class NotifyMessage : MessageBase
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="header">The header.</param>
        /// <param name="message">The message.</param>
        /// <param name="showTime">The show time.</param>
        public NotifyMessage(object source, string header, string message, int showTime = 3)
        {
            // ShowTime defaults to 3 when the caller leaves it out. The value is stored as given,
            // so zero or negative values reach the receiver unchanged.
            ShowTime = showTime;
            Message = message;
            Header = header;
            // A null source is accepted; nothing in this type checks it.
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
        /// Gets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        public string Header { get; private set; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the show time.
        /// </summary>
        /// <value>
        /// The show time.
        /// </value>
        public int ShowTime { get; private set; }
    }

    /// <summary>
    /// Used when the list of available profiles has been changed
    /// </summary>
    public class ProfilesChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilesChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public ProfilesChangedMessage(object source)
        {
            // This message carries no list. Receivers have to reload the profiles themselves.
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Used to ask any subscribed view to begin the flight renaming process
    /// </summary>
    public class RenameFlightMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameFlightMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="flight">The flight.</param>
        public RenameFlightMessage(object source, Flight flight)
        {
            // The Flight reference is passed as is, so the receiver renames the caller's own
            // object, not a copy made here.
            Flight = flight;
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
        /// Gets the flight.
        /// </summary>
        /// <value>
        /// The flight.
        /// </value>
        public Flight Flight { get; private set; }
    }

    /// <summary>
    /// Used to ask any subscribed view to begin the profile renaming process
    /// </summary>
    public class RenameProfileMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameProfileMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="currentProfile">The current profile.</param>
        public RenameProfileMessage(object source, Profile currentProfile)
        {
            // CurrentProfile may be null, since nothing here checks it. Receivers must cope with a
            // null profile.
            CurrentProfile = currentProfile;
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
        /// Gets the current profile.
        /// </summary>
        /// <value>
        /// The current profile.
        /// </value>
        public Profile CurrentProfile { get; private set; }
    }

    /// <summary>
    /// Use to notify any subscribers that the FSX or P3D flight plan as requested in the options page has changed
    /// </summary>
    public class RequestedFlightPlanChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestedFlightPlanChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public RequestedFlightPlanChangedMessage(object source)
        {
            // This message carries no plan data. Subscribers re-read the requested plan from
            // wherever they keep it.
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Use to notify any subscribers that the overlays on the map should be shown or hidden
    /// </summary>
    public class ShowOverlaysMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowOverlaysMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public ShowOverlaysMessage(object source, bool show)
        {
            Source = source;
            // The single flag covers both showing and hiding, so one subscription handles either
            // case.
            Show = show;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [show].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show]; otherwise, <c>false</c>.
        /// </value>
        public bool Show { get; private set; }
    }

    /// <summary>
    /// Use to notify any subscribers with the new sim settings for FSX and P3D
    /// </summary>
    public class SimSettingsReadyMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimSettingsReadyMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="fsxSettings">The FSX settings.</param>
        /// <param name="p3dSettings">The P3D settings.</param>
        public SimSettingsReadyMessage(object source, SimSettings fsxSettings, SimSettings p3dSettings)
        {
            // Both settings objects are stored together. Either one may be null, because nothing
            // here requires both simulators to be present.
            P3DSettings = p3dSettings;
            FsxSettings = fsxSettings;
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
        /// Gets the FSX settings.
        /// </summary>
        /// <value>
        /// The FSX settings.
        /// </value>
        public SimSettings FsxSettings { get; private set; }

        /// <summary>
        /// Gets the P3Ds settings.
        /// </summary>
        /// <value>
        /// The P3Ds settings.
        /// </value>
        public SimSettings P3DSettings { get; private set; }
    }
}
