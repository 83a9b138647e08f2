/*
 * Attaches a five-item menu to a placemark element whose Tag holds the placemark. The items move
 * the flight there, move the aircraft there through the SimConnect service, add the placemark to
 * the flight plan as a user waypoint, edit it, or delete it. Each action either calls the service
 * or sends a message over the default messenger. SimConnect status, tracked from status messages,
 * gates only the aircraft move, and with no opening handler every item stays visible.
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
	public class PlacemarkContextMenuBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// Static, so each constructor replaces it and the most recently built menu is the one
		/// attached.
		/// </summary>
		private static RadContextMenu contextMenu;

		private RelayCommand moveFlightToHereCommand;
		private RelayCommand moveAircraftToHereCommand;
		private RelayCommand addToFlightPlanCommand;
		private RelayCommand editPlacemarkCommand;
		private RelayCommand deletePlacemarkCommand;

		/// <summary>
		/// Red until a status message says otherwise, so moving the aircraft is disabled at first.
		/// </summary>
		private SimConnectStatuses status = SimConnectStatuses.Red;

		public PlacemarkContextMenuBehavior()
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

			RadMenuItem addToFlightPlan = new RadMenuItem()
			{
				Header = "Add to flight plan",
				Command = AddToFlightPlanCommand
			};

			contextMenu.Items.Add(addToFlightPlan);

			RadMenuItem editPlacemark = new RadMenuItem()
			{
				Header = "Edit",
				Command = EditPlacemarkCommand
			};

			contextMenu.Items.Add(editPlacemark);

			RadMenuItem deletePlacemark = new RadMenuItem()
			{
				Header = "Delete",
				Command = DeletePlacemarkCommand
			};

			contextMenu.Items.Add(deletePlacemark);

			Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) =>
			{
				status = message.SimStatus;
			});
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
			// A hard cast: a Tag that is not a Placemark throws InvalidCastException, whereas Edit
			// and Delete use as and send null.
			Messenger.Default.Send(new MoveFlightToHereMessage(this, ((Placemark)AssociatedObject.Tag).Location));
		}));

		public RelayCommand MoveAircraftToHereCommand => moveAircraftToHereCommand ?? (moveAircraftToHereCommand = new RelayCommand(async () =>
		{
			await SimConnectService.simConnectService.SetPositionAsync((Placemark)AssociatedObject.Tag);
		}, () =>
		{
			return status == SimConnectStatuses.Green;
		}));

		public RelayCommand AddToFlightPlanCommand => addToFlightPlanCommand ?? (addToFlightPlanCommand = new RelayCommand(() =>
		{
			// Does nothing when the Tag is not a Placemark.
			Placemark placemark = AssociatedObject.Tag as Placemark;

			if (placemark != null)
			{
				// The placemark Id fills both IcaoId and Ident; magnetic variation and region come
				// from the nearest airport, looked up once for each field; the type is U and the
				// frequency zero.
				Waypoint waypoint = new Waypoint()
				{
					IcaoId = placemark.Id,
					Ident = placemark.Id,
					Location = placemark.Location,
					MagneticVariation = placemark.Location.ClosestAirport().MagneticVariation,
					Region = placemark.Location.ClosestAirport().Region,
					Type = WaypointTypes.U,
					Frequency = 0
				};

				// The flight plan side receives the finished waypoint; this behavior keeps no
				// reference to it.
				Messenger.Default.Send(new AddToFlightPlanMessage(this, waypoint));
			}
		}));

		public RelayCommand EditPlacemarkCommand => editPlacemarkCommand ?? (editPlacemarkCommand = new RelayCommand(() =>
		{
			Messenger.Default.Send(new EditPlacemarkMessage(this, AssociatedObject.Tag as Placemark));
		}));

		public RelayCommand DeletePlacemarkCommand => deletePlacemarkCommand ?? (deletePlacemarkCommand = new RelayCommand(() =>
		{
			Messenger.Default.Send(new DeletePlacemarkMessage(this, AssociatedObject.Tag as Placemark));
		}));
	}
}
