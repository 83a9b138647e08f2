using System;


namespace DorneZa.SimLauncherX.Model.ActiveSky
{
    /// <summary>
    /// A weather layer checked along a flight: the flight's data and the aircraft variation it
    /// belongs to.
    /// </summary>
    public class ActiveSkyFlightCheckLayer : WeatherLayer
    {
        #region VariationIndex

        public const String VariationIndexPropertyName = "VariationIndex";

        private int variationIndex;
        public int VariationIndex
        {
            get
            {
                return variationIndex;
            }

            set
            {
                // Setting an equal value raises no events.
                if (variationIndex == value)
                {
                    return;
                }

                // Changing is raised while the old value is still in place; Changed is raised
                // after the new one is stored.
                RaisePropertyChanging(VariationIndexPropertyName);
                variationIndex = value;
                RaisePropertyChanged(VariationIndexPropertyName);
            }
        }

        #endregion

        #region FlightData

        public const String FlightDataPropertyName = "FlightData";

        private FlightData flightData;
        public FlightData FlightData
        {
            get
            {
                return flightData;
            }

            set
            {
                // An equal flight raises no events.
                if (flightData == value)
                {
                    return;
                }

                RaisePropertyChanging(FlightDataPropertyName);
                flightData = value;
                RaisePropertyChanged(FlightDataPropertyName);
            }
        }

        #endregion
    }
}
