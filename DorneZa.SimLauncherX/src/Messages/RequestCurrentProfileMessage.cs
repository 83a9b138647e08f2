using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Common;
using System;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Request the current profile.
/// </summary>
public class RequestCurrentProfileMessage : MessageBase
{
    /// <summary>
    /// Request the current profile.
    /// </summary>
    public RequestCurrentProfileMessage(object source, Action<Profile> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<Profile> Action { get; private set; }
}
