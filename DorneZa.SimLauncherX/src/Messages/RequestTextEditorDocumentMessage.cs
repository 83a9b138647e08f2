/*
 * Pairs the sender with a callback that takes a Telerik RadDocument. Whoever handles the message
 * can invoke it to hand a document back to the requester.
 */
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Documents.Model;
using System;

namespace DorneZa.SimLauncherX.Messages;

public class RequestTextEditorDocumentMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public RequestTextEditorDocumentMessage(object source, Action<RadDocument> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<RadDocument> Action { get; private set; }
}
