/*
 * Picks SelectedContentTemplate for the aircraft variation whose title matches the current
 * flight's aircraft. It picks DefaultContentTemplate for every other item, or when no flight is
 * known.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common.UserControls;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using System.Windows;
using System.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Templates
{
    public class TileTemplateSelector : DataTemplateSelector
    {
        #region " Fields "

        private Flight selectedFlight;

        #endregion

        #region " Properties "

        public DataTemplate DefaultContentTemplate { get; set; }
        public DataTemplate SelectedContentTemplate { get; set; }

        #endregion

        #region " Public Methods "

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The flight comes back through a callback that stores it in the shared field. The
            // check below sees this call's flight only if a recipient runs the callback during
            // Send; otherwise it sees the flight kept from an earlier call, or null.
            Messenger.Default.Send<RequestCurrentFlightMessage>(new RequestCurrentFlightMessage(this, new System.Action<Flight>(flight =>
            {
                selectedFlight = flight;
            })));

            if(selectedFlight == null)
            {
                return DefaultContentTemplate;
            }

            // Any item that is not an AircraftVariation throws InvalidCastException here, while a
            // null item passes the cast and gets the default template.
            var aircraftVariation = (AircraftVariation)item;

            if (aircraftVariation != null && aircraftVariation.Title == selectedFlight.Aircraft.Variation.Title)
            {
                return this.SelectedContentTemplate;
            }

            return this.DefaultContentTemplate;
        }

        #endregion

        #region " Constructors "

        public TileTemplateSelector()
        {
        }
        #endregion
    }
}
