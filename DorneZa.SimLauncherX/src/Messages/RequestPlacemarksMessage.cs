/*
 * Supports a request-and-reply exchange over the messenger. The sender passes a callback taking an
 * ObservableCollection of Placemark, which a receiver can invoke to return its collection. The
 * callback is stored without a null check.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Common;
using System;
using System.Collections.ObjectModel;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Request the Placemarks.
/// </summary>
public class RequestPlacemarksMessage : MessageBase
{
    /// <summary>
    /// Request the Placemarks.
    /// </summary>
    public RequestPlacemarksMessage(object source, Action<ObservableCollection<Placemark>> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<ObservableCollection<Placemark>> Action { get; private set; }
}
