using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Export the airports to Excel.
/// </summary>
public class ExportAirportsToExcelMessage : MessageBase
{
    /// <summary>
    /// Export the airports to Excel.
    /// </summary>
    public ExportAirportsToExcelMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
