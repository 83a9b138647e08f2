/*
 * Pairs the sender with a single bool flag. Because IsRunning carries either value, one message
 * type reports both the true and the false state.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class FpsMeasurementRunningMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FpsMeasurementRunningMessage(object source, bool isRunning)
    {
        Source = source;
        IsRunning = isRunning;
    }

    public object Source { get; private set; }
    public bool IsRunning { get; private set; }
}
