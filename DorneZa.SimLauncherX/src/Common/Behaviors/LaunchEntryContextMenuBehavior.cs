/*
 * Attaches an Edit/Delete menu to a launch entry element whose Tag holds the entry. Opening the
 * menu sends a selection message for that entry, and each item sends an edit or delete message
 * carrying it over the default messenger.
 */
using System.Windows;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
	public class LaunchEntryContextMenuBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// Static, so each constructor replaces it and OnAttached uses the menu of the latest
		/// instance.
		/// </summary>
		private static RadContextMenu contextMenu;

		private RelayCommand editLaunchEntryCommand;
		private RelayCommand deleteLaunchEntryCommand;

		public LaunchEntryContextMenuBehavior()
		{
			contextMenu = new RadContextMenu();
			contextMenu.IconColumnWidth = 0;

			RadMenuItem itemEdit = new RadMenuItem()
			{
				Header = "Edit",
				Command = EditLaunchEntryCommand
			};

			contextMenu.Items.Add(itemEdit);

			RadMenuItem itemDelete = new RadMenuItem()
			{
				Header = "Delete",
				Command = DeleteLaunchEntryCommand
			};

			contextMenu.Items.Add(itemDelete);

			contextMenu.Opening += ContextMenuOpening;
		}

		private void ContextMenuOpening(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			// Selects the entry under the cursor before either command runs; a Tag that is not a
			// LaunchEntry sends null.
			Messenger.Default.Send(new SelectLaunchEntryMessage(this, AssociatedObject.Tag as LaunchEntry));
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			RadContextMenu.SetContextMenu(AssociatedObject, contextMenu);
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			// Removes the menu so the detached element no longer opens it.
			RadContextMenu.SetContextMenu(AssociatedObject, null);
		}

		public RelayCommand EditLaunchEntryCommand => editLaunchEntryCommand ?? (editLaunchEntryCommand = new RelayCommand(() =>
		{
			Messenger.Default.Send(new EditLaunchEntryMessage(this, AssociatedObject.Tag as LaunchEntry));
		}));

		public RelayCommand DeleteLaunchEntryCommand => deleteLaunchEntryCommand ?? (deleteLaunchEntryCommand = new RelayCommand(() =>
		{
			Messenger.Default.Send(new DeleteLaunchEntryMessage(this, AssociatedObject.Tag as LaunchEntry));
		}));
	}
}
