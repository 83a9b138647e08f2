using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Entities;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Add an FPS record, which is visualized in the chart.
/// </summary>
public class FpsRecordMessage : MessageBase
{
    /// <summary>
    /// Add an FPS record, which is visualized in the chart.
    /// </summary>
    public FpsRecordMessage(object source, FpsRecord fpsRecord)
    {
        Source = source;
        FpsRecord = fpsRecord;
    }

    public object Source { get; private set; }
    public FpsRecord FpsRecord { get; private set; }
}
