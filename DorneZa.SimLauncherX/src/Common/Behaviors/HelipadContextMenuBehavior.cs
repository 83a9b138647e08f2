/*
 * Attaches a right-click menu to a helipad element whose Tag holds the helipad. The menu has three
 * items: move the flight there, move the aircraft there through the SimConnect service, and add an
 * EZdok world camera at the helipad's location. Each instance tracks SimConnect status and the
 * current profile through the default messenger. The status decides which commands can run, and
 * the profile decides on each opening whether the camera item is shown.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
	public class HelipadContextMenuBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// Static, so each constructor replaces it, and OnAttached attaches whichever menu was
		/// built most recently.
		/// </summary>
		private static RadContextMenu contextMenu;

		private Profile currentProfile;

		private RelayCommand moveFlightToHereCommand;
		private RelayCommand moveAircraftToHereCommand;
		private RelayCommand addEzDokWorldCameraCommand;

		/// <summary>
		/// Starts as Red until a status message arrives, so at first the camera command can execute
		/// and moving the aircraft cannot.
		/// </summary>
		private SimConnectStatuses status = SimConnectStatuses.Red;

		public HelipadContextMenuBehavior()
		{
			contextMenu = new RadContextMenu();
			contextMenu.IconColumnWidth = 0;

			RadMenuItem itemMoveFlight = new RadMenuItem()
			{
				Header = "Move flight to here",
				Command = MoveFlightToHereCommand
			};
			contextMenu.Items.Add(itemMoveFlight);

			RadMenuItem itemMoveAircraft = new RadMenuItem()
			{
				Header = "Move aircraft to here",
				Command = MoveAircraftToHereCommand
			};
			contextMenu.Items.Add(itemMoveAircraft);

			RadMenuItem addEzdokWorldCamera = new RadMenuItem
			{
				Header = "Add EZdok world camera",
				Command = AddEzDokWorldCameraCommand
			};
			contextMenu.Items.Add(addEzdokWorldCamera);

			contextMenu.Opening += ContextMenuOpening;

			Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) =>
			{
				status = message.SimStatus;
			});

			Messenger.Default.Register<ProfileChangedMessage>(this, (message) =>
			{
				currentProfile = message.NewProfile;
			});

			// Asks for the profile already in use; the change registration above keeps it current
			// afterwards.
			Messenger.Default.Send(new RequestCurrentProfileMessage(this, (profile) =>
			{
				currentProfile = profile;
			}));
		}

		private void ContextMenuOpening(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			RadContextMenu contextMenu = (RadContextMenu)sender;

			// Index 2 is the camera item because it was added third in the constructor; reordering
			// the Add calls would hide or show the wrong item.
			RadMenuItem item = contextMenu.Items.GetItemAt(2) as RadMenuItem;

			// With no profile yet, the item's visibility is left as it was.
			if ((item != null) && (currentProfile != null))
			{
				item.Visibility = (currentProfile.EzDokInstalled) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			RadContextMenu.SetContextMenu(AssociatedObject, contextMenu);
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			RadContextMenu.SetContextMenu(AssociatedObject, null);
		}

		public RelayCommand MoveFlightToHereCommand => moveFlightToHereCommand ?? (moveFlightToHereCommand = new RelayCommand(() =>
		{
			// Sends the Tag itself, not its Location, unlike the camera command.
			Messenger.Default.Send(new SelectedLocationChangedMessage(this, AssociatedObject.Tag));
		}));

		public RelayCommand MoveAircraftToHereCommand => moveAircraftToHereCommand ?? (moveAircraftToHereCommand = new RelayCommand(async () =>
		{
			await SimConnectService.simConnectService.SetPositionAsync((Helipad)AssociatedObject.Tag);
		}, () =>
		{
			return status == SimConnectStatuses.Green;
		}));

		public RelayCommand AddEzDokWorldCameraCommand => addEzDokWorldCameraCommand ?? (addEzDokWorldCameraCommand = new RelayCommand(() =>
		{
			Messenger.Default.Send(new AddEzDokWorldCameraMessage(this, ((Helipad)AssociatedObject.Tag).Location));
		}, () =>
		{
			// Allowed only while status is Red, the opposite of moving the aircraft.
			return status == SimConnectStatuses.Red;
		}));
	}
}
