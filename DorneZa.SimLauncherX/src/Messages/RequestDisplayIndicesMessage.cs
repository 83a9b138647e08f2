using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using System;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Request the tab display indices.
/// </summary>
public class RequestDisplayIndicesMessage : MessageBase
{
    /// <summary>
    /// Request the tab display indices.
    /// </summary>
    public RequestDisplayIndicesMessage(object source, Action<IEnumerable<Tile>> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<IEnumerable<Tile>> Action { get; private set; }
}
