using GalaSoft.MvvmLight;


namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// An object the map's helper collection (MapViewModel.MapHelperClasses) holds; weather
    /// helpers such as ActiveSkyWeather derive from it.
    /// </summary>
    public abstract class MapHelper : ObservableObject
    {
    }
}
