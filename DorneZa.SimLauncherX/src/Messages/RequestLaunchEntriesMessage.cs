using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using System;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Request the launch entries.
/// </summary>
public class RequestLaunchEntriesMessage : MessageBase
{
    /// <summary>
    /// Request the launch entries.
    /// </summary>
    public RequestLaunchEntriesMessage(object source, Action<LaunchEntries> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<LaunchEntries> Action { get; private set; }
}
