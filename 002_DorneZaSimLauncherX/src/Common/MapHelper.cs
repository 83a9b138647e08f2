using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// A helper that puts information on the map besides the database layers (e.g. a weather
    /// source); MapViewModel.MapHelperClasses holds them, the weather helpers first.
    /// </summary>
    public abstract class MapHelper : ObservableObject
    {
    }
}
