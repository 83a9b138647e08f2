/*
 * Carries the sender and one FpsViewModes value. The enum value is stored as passed, and nothing
 * here checks that it is a defined member of FpsViewModes.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

public class FpsViewModeMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FpsViewModeMessage(object source, FpsViewModes viewMode)
    {
        Source = source;
        ViewMode = viewMode;
    }

    public object Source { get; private set; }
    public FpsViewModes ViewMode { get; private set; }
}
