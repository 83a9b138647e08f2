/*
 * Builds the header of the MEF context-menu item for the map point under the mouse. The header is
 * a two-row grid showing the MEF value for that point's half-degree cell and the ground elevation
 * in feet, followed by a user-aircraft tooltip when one exists. If the range-ring layer is
 * collapsed, the rings are first re-centred on the same point and rebuilt.
 */
using Telerik.Windows.Controls;
using Location = Telerik.Windows.Controls.Map.Location;
using System.Windows.Controls;
using System.Windows.Media;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;

namespace DorneZa.SimLauncherX.Views
{
	public partial class MapView
	{
		private async Task FillMefMenuItemAsync(object sender, MouseButtonEventArgs e)
		{
			// Converts the mouse position relative to the map into geographic coordinates; every
			// value below comes from this one point.
			var position = (GeoLocation)Location.GetCoordinates(Map, Mouse.GetPosition(Map));
			// Rings are re-centred only while their layer is hidden, so visible rings keep their
			// current centre.
			if (RangeRingLayer.Visibility == Visibility.Collapsed)
			{
				RangeRingCenter = position;
				await BuildRangeRings();
			}

			var panel = new StackPanel();
			// The shared size scope lets any grid in the panel that uses the same SharedSizeGroup
			// names line up its columns with this one.
			Grid.SetIsSharedSizeScope(panel, true);
			var grid = new Grid();
			for (int i = 0; i < 2; i++)
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			// Column 0 sizes to the labels, and column 1 takes the remaining width for the
			// right-aligned values.
			for (int i = 0; i < 2; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, i == 0 ? GridUnitType.Auto : GridUnitType.Star), SharedSizeGroup = $"ToolTipColumn_{i.ToString()}" });

			var textBlock = new TextBlock { Text = "MEF:", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 10, 0) };
			grid.Children.Add(textBlock);
			textBlock = new TextBlock { Text = "Ground:", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 10, 0) };
			textBlock.SetValue(Grid.RowProperty, 1);
			grid.Children.Add(textBlock);

			// Snaps the point to the centre of its half-degree cell before the MEF lookup, e.g.
			// latitude 47.3 gives floor(94.6)*0.5+0.25 = 47.25, and -12.3 gives
			// floor(-24.6)*0.5+0.25 = -12.25.
			var mef = Dem.GetMef(Math.Floor(position.Latitude*2)*0.5 + 0.25, Math.Floor(position.Longitude*2)*0.5 + 0.25);
			textBlock = new TextBlock { Text = $"{mef:F0} ft", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Right};
			textBlock.SetValue(Grid.ColumnProperty, 1);
			grid.Children.Add(textBlock);
			// Multiplies by feet per metre so the elevation is shown in feet, like the MEF.
			var ground = Dem.GetElevation(position.Latitude, position.Longitude) * 3.2808399;
			textBlock = new TextBlock { Text = $"{ground:F0} ft", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Right };
			textBlock.SetValue(Grid.RowProperty, 1);
			textBlock.SetValue(Grid.ColumnProperty, 1);
			grid.Children.Add(textBlock);

			panel.Children.Add(grid);

			var userAircraftToolTip = position.GetUserAircraftToolTip();
			if (userAircraftToolTip != null)
				panel.Children.Add(userAircraftToolTip);

			xMefMenuItem.Header = panel;
			xMefMenuItem.HorizontalAlignment = HorizontalAlignment.Stretch;
			xMefMenuItem.Margin = new Thickness(0, 5, 0, 5);

		}
	}
}
