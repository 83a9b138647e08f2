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
		/// <summary>
		/// Fills the context menu header with the minimum safe altitude and ground height at the
		/// clicked point, plus the user aircraft line when there is one.
		/// </summary>
		private async Task tbMap_MouseRightButtonUpAsync(object sender, MouseButtonEventArgs e)
		{
			var xPosition = (GeoLocation)Location.GetCoordinates(Map, Mouse.GetPosition(Map));
			// Range rings follow the click only while the ring layer is hidden, so visible rings
			// keep their centre.
			if (RangeRingLayer.Visibility == Visibility.Collapsed)
			{
				RangeRingCenter = xPosition;
				await BuildRangeRings();
			}

			var xPanel = new StackPanel();
			// Shared size groups keep the label and value columns aligned with any other grids in
			// this panel.
			Grid.SetIsSharedSizeScope(xPanel, true);
			var xGrid = new Grid();
			for (int i = 0; i < 2; i++)
				xGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			for (int i = 0; i < 2; i++)
				xGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, i == 0 ? GridUnitType.Auto : GridUnitType.Star), SharedSizeGroup = $"ToolTipColumn_{i.ToString()}" });

			var xTextBlock = new TextBlock { Text = "MEF:", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 10, 0) };
			xGrid.Children.Add(xTextBlock);
			xTextBlock = new TextBlock { Text = "Ground:", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 10, 0) };
			xTextBlock.SetValue(Grid.RowProperty, 1);
			xGrid.Children.Add(xTextBlock);

			// The MEF lookup uses the centre of the half-degree cell holding the point, e.g.
			// latitude 47.3 floors to 47.0 and becomes 47.25.
			var xMef = Dem.GetMef(Math.Floor(xPosition.Latitude*2)*0.5 + 0.25, Math.Floor(xPosition.Longitude*2)*0.5 + 0.25);
			xTextBlock = new TextBlock { Text = $"{xMef:F0} ft", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Right};
			xTextBlock.SetValue(Grid.ColumnProperty, 1);
			xGrid.Children.Add(xTextBlock);
			// Elevation is converted from metres to feet, so 1000 m shows as 3281 ft.
			var xGround = Dem.GetElevation(xPosition.Latitude, xPosition.Longitude) * 3.2808399;
			xTextBlock = new TextBlock { Text = $"{xGround:F0} ft", FontWeight = FontWeights.Normal, HorizontalAlignment = HorizontalAlignment.Right };
			xTextBlock.SetValue(Grid.RowProperty, 1);
			xTextBlock.SetValue(Grid.ColumnProperty, 1);
			xGrid.Children.Add(xTextBlock);

			xPanel.Children.Add(xGrid);

			// Appended below the grid only when a non-null tooltip comes back.
			var xDelta = xPosition.GetUserAircraftToolTip();
			if (xDelta != null)
				xPanel.Children.Add(xDelta);

			xMefMenuItem.Header = xPanel;
			xMefMenuItem.HorizontalAlignment = HorizontalAlignment.Stretch;
			xMefMenuItem.Margin = new Thickness(0, 5, 0, 5);

		}
	}
}
