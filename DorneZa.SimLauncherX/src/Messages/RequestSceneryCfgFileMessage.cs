/*
 * Internal payload holding the sender and a callback that takes a SceneryCfgFile. A receiver can
 * invoke the callback to pass that object back to the requester without a direct reference.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;
using System;

namespace DorneZa.SimLauncherX.Messages;

internal class RequestSceneryCfgFileMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public RequestSceneryCfgFileMessage(object source, Action<SceneryCfgFile> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<SceneryCfgFile> Action { get; private set; }
}
