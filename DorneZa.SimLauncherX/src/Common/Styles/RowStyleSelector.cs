/*
 * Chooses the style for each row of a Telerik grid. A row whose item is an active aircraft
 * variation gets a highlighted border, and every other row gets its details section collapsed.
 * Both styles are built anew on each call and inherit from the application-level GridViewRowStyle
 * resource.
 */
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Common.Styles
{
    public class RowStyleSelector : StyleSelector
    {
        private Flight selectedFlight;

        public RowStyleSelector() : base()
        {
        }

        private void SetSelectedFlight(FlightChangedMessage message)
        {
            this.selectedFlight = message.NewFlight;
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            AircraftVariation aircraftVariation = item as AircraftVariation;

            // A null item or an item of any other type fails the cast and takes the else branch,
            // so it is styled like an inactive variation.
            if (aircraftVariation != null && aircraftVariation.IsActiveVariation)
            {
                Style style = new Style(typeof(GridViewRow))
                {
                    BasedOn = (Style)Application.Current.Resources["GridViewRowStyle"]
                };
                Setter borderBrushSetter = new Setter(Control.BorderBrushProperty, new SolidColorBrush(Color.FromArgb(255, 192, 255, 192)));
                style.Setters.Add(borderBrushSetter);
                Setter borderThicknessSetter = new Setter(Control.BorderThicknessProperty, new Thickness(2));
                style.Setters.Add(borderThicknessSetter);
                return style;
            }
            else
            {
                Style style = new Style(typeof(GridViewRow))
                {
                    BasedOn = (Style)Application.Current.Resources["GridViewRowStyle"]
                };

                // Only rows that are not active have their details row collapsed. The active
                // branch leaves details visibility to the base style.
                Setter setter = new Setter(GridViewRow.DetailsVisibilityProperty, Visibility.Collapsed);
                style.Setters.Add(setter);

                return style;
            }
        }
    }
}
