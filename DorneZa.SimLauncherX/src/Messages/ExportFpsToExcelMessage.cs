/*
 * Carries only the sending object, so receivers can tell who raised it but get no further data.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class ExportFpsToExcelMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ExportFpsToExcelMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
