using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;
using System;
using System.Collections.ObjectModel;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Request the AI aircraft collection.
/// </summary>
public class RequestAiAircraftCollectionMessage : MessageBase
{
    /// <summary>
    /// Request the AI aircraft collection.
    /// </summary>
    public RequestAiAircraftCollectionMessage(object source, Action<ObservableCollection<Aircraft>> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<ObservableCollection<Aircraft>> Action { get; private set; }
}
