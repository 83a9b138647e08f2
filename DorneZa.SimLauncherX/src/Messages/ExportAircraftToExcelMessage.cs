using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Export the aircraft to Excel.
/// </summary>
public class ExportAircraftToExcelMessage : MessageBase
{
    /// <summary>
    /// Export the aircraft to Excel.
    /// </summary>
    public ExportAircraftToExcelMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
