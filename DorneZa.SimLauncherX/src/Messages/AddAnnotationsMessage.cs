/*
 * Pairs the sending object with a sequence of FpsRecord values for the MVVM Light messenger. Both
 * references are stored as passed, without null checks, and neither can be reassigned after
 * construction.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Entities;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Messages;

public class AddAnnotationsMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public AddAnnotationsMessage(object source, IEnumerable<FpsRecord> fpsRecords)
    {
        Source = source;
        FpsRecords = fpsRecords;
    }

    public object Source { get; private set; }

    public IEnumerable<FpsRecord> FpsRecords { get; private set; }
}
