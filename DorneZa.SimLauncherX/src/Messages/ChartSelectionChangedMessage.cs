using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The selection in the chart has changed
/// </summary>
public class ChartSelectionChangedMessage : MessageBase
{
    /// <summary>
    /// The selection in the chart has changed
    /// </summary>
    public ChartSelectionChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
