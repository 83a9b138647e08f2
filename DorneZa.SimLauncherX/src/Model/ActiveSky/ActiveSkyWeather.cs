using System;


namespace DorneZa.SimLauncherX.Model.ActiveSky
{
    /// <summary>
    /// The ActiveSky weather shown on the map for one time: its cloud, precipitation and cloud
    /// street layers.
    /// </summary>
    public class ActiveSkyWeather : MapHelper
    {
        #region CloudLayer

        public const String CloudLayerPropertyName = "CloudLayer";

        /// <summary>
        /// Each layer starts as an empty WeatherLayer, so bindings to its members find an object
        /// before any weather is assigned. A setter may still put null in its place.
        /// </summary>
        private WeatherLayer cloudLayer = new WeatherLayer();
        public WeatherLayer CloudLayer
        {
            get
            {
                return cloudLayer;
            }

            set
            {
                if (cloudLayer == value)
                {
                    return;
                }

                // Changing comes before the field is replaced and Changed after it, so listeners
                // can read both the old and the new layer.
                RaisePropertyChanging(CloudLayerPropertyName);
                cloudLayer = value;
                RaisePropertyChanged(CloudLayerPropertyName);
            }
        }

        #endregion

        #region PrecipitationLayer

        public const String PrecipitationLayerPropertyName = "PrecipitationLayer";

        /// <summary>
        /// Starts as an empty layer, like the cloud layer.
        /// </summary>
        private WeatherLayer precipitationLayer = new WeatherLayer();
        public WeatherLayer PrecipitationLayer
        {
            get
            {
                return precipitationLayer;
            }

            set
            {
                if (precipitationLayer == value)
                {
                    return;
                }

                RaisePropertyChanging(PrecipitationLayerPropertyName);
                precipitationLayer = value;
                RaisePropertyChanged(PrecipitationLayerPropertyName);
            }
        }

        #endregion

        #region CloudStreetLayer

        public const String CloudStreetLayerPropertyName = "CloudStreetLayer";

        /// <summary>
        /// Starts as an empty layer, like the cloud layer.
        /// </summary>
        private WeatherLayer cloudStreetLayer = new WeatherLayer();
        public WeatherLayer CloudStreetLayer
        {
            get
            {
                return cloudStreetLayer;
            }

            set
            {
                if (cloudStreetLayer == value)
                {
                    return;
                }

                RaisePropertyChanging(CloudStreetLayerPropertyName);
                cloudStreetLayer = value;
                RaisePropertyChanged(CloudStreetLayerPropertyName);
            }
        }

        #endregion
    }
}
