using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Center the map on the recorded FPS trail.
/// </summary>
public class MapCenterOnFpsTrailMessage : MessageBase
{
    /// <summary>
    /// Center the map on the recorded FPS trail.
    /// </summary>
    public MapCenterOnFpsTrailMessage(object source, ObservableCollection<MapLine> fpsTrail)
    {
        Source = source;
        FpsTrail = fpsTrail;
    }

    public object Source { get; private set; }
    public ObservableCollection<MapLine> FpsTrail { get; private set; }
}
