/*
 * Focuses the latitude input when the position pane is activated. Whenever a bound input updates
 * its source, the view model's data is sent to the simulator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using NLog;

namespace DorneZa.SimLauncherX.Views
{
	/// <summary>
	/// Interaction logic for PositionView.xaml
	/// </summary>
	public partial class PositionView
	{
		public PositionView()
		{
			InitializeComponent();
			Messenger.Default.Register<PaneActivatedMessage>(this, message =>
			{
				if (message.NewPane == PaneTypes.Position)
					xLatitudeInput.Focus();
			});
		}

		/// <summary>
		/// Unlike xSourceUpdated, this handler clears the selected aircraft's SimOnGround flag
		/// before sending.
		/// </summary>
		private async void RadMaskedNumericInputSourceUpdated(object sender, DataTransferEventArgs e)
		{
			((PositionViewModel) DataContext).SelectedAircraft.FlightData.SimOnGround = false;
			await ((PositionViewModel)DataContext).SendSimulatorData();
		}

		private async void xSourceUpdated(object sender, DataTransferEventArgs e)
		{
			await ((PositionViewModel)DataContext).SendSimulatorData();
		}
	}
}
