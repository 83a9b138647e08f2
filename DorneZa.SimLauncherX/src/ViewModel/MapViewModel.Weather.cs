namespace DorneZa.SimLauncherX.ViewModel
{
   using System;
   using System.Collections.ObjectModel;
   using System.Threading.Tasks;
   using System.Windows;
   using GalaSoft.MvvmLight;
   using Model;
   using Model.ActiveSky;

   /// <summary>
   /// The members the ActiveSky timer of the map reads: the weather source, the map's visibility,
   /// the helper and ActiveSky layer collections, and the snapshot reload.
   /// </summary>
   public partial class MapViewModel : ViewModelBase
   {
      ObservableCollection<MapHelper> mapHelperClasses = new ObservableCollection<MapHelper>();
      ObservableCollection<ActiveSkyWeather> activeSkyCloudLayers = new ObservableCollection<ActiveSkyWeather>();
      ObservableCollection<ActiveSkyWeather> activeSkyPrecipitationLayers = new ObservableCollection<ActiveSkyWeather>();
      ObservableCollection<ActiveSkyWeather> activeSkyCloudStreetLayers = new ObservableCollection<ActiveSkyWeather>();
      ObservableCollection<ActiveSkyFlightCheckLayer> activeSkyFlightCheckLayers = new ObservableCollection<ActiveSkyFlightCheckLayer>();
      DateTime activeSkyTime;
      DateTime lastHelperUpdate;
      Visibility visibility = Visibility.Visible;

      public const string MapHelperClassesPropertyName = "MapHelperClasses";
      public const string VisibilityPropertyName = "Visibility";

      /// <summary>
      /// The ActiveSky files are the source while both of them exist; otherwise the timer has none.
      /// </summary>
      public WeatherSources WeatherSource
      {
         get
         {
            return activeSkyDataAvailable ? WeatherSources.ActiveSky : WeatherSources.None;
         }
      }

      public Visibility Visibility
      {
         get
         {
            return visibility;
         }

         set
         {
            if (visibility == value)
               return;

            RaisePropertyChanging(VisibilityPropertyName);
            visibility = value;
            RaisePropertyChanged(VisibilityPropertyName);
         }
      }

      public ObservableCollection<MapHelper> MapHelperClasses
      {
         get
         {
            return mapHelperClasses;
         }

         set
         {
            if (mapHelperClasses == value)
               return;

            RaisePropertyChanging(MapHelperClassesPropertyName);
            mapHelperClasses = value;
            RaisePropertyChanged(MapHelperClassesPropertyName);
         }
      }

      public ObservableCollection<ActiveSkyWeather> ActiveSkyCloudLayers
      {
         get
         {
            return activeSkyCloudLayers;
         }
      }

      public ObservableCollection<ActiveSkyWeather> ActiveSkyCloudStreetLayers
      {
         get
         {
            return activeSkyCloudStreetLayers;
         }
      }

      /// <summary>
      /// Reads the ActiveSky snapshot again; true when a newer snapshot file was read.
      /// </summary>
      private async Task<bool> LoadActiveSkyWeather()
      {
         DateTime snapshotTime = lastUpdateTime;
         await UpdateActiveSkyWeather();
         lastHelperUpdate = DateTime.UtcNow;
         return lastUpdateTime != snapshotTime;
      }
   }
}
