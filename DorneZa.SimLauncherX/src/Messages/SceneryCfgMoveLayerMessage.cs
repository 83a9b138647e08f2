/*
 * Names a SceneryLayer and the int priority it is to take, plus the sender. NewPriority is stored
 * as given, and nothing here checks its range or whether another layer already holds it.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages;

public class SceneryCfgMoveLayerMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public SceneryCfgMoveLayerMessage(object source, SceneryLayer layer, int newPriority)
    {
        Source = source;
        Layer = layer;
        NewPriority = newPriority;
    }

    public object Source { get; private set; }
    public SceneryLayer Layer { get; private set; }
    public int NewPriority { get; private set; }
}
