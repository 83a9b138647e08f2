namespace DorneZa.SimLauncherX.Model.ActiveSky
{
    /// <summary>
    /// Where the map's weather comes from: the ActiveSky snapshot files, or no source the timer refreshes.
    /// </summary>
    public enum WeatherSources
    {
        None,
        ActiveSky
    }
}
