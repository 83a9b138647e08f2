using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Swap the layers with priority 1 and 2 in the scenery.cfg file.
/// </summary>
public class SceneryCfgSwapLayersMessage : MessageBase
{
    /// <summary>
    /// Swap the layers with priority 1 and 2 in the scenery.cfg file.
    /// </summary>
    public SceneryCfgSwapLayersMessage(object source, int priority1, int priority2)
    {
        Source = source;
        Priority1 = priority1;
        Priority2 = priority2;
    }

    public object Source { get; private set; }
    public int Priority1 { get; private set; }
    public int Priority2 { get; private set; }
}
