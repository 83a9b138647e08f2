/*
 * Turns any RadContextMenu set through the ContextMenu attached property into a helipad-grid menu.
 * The right-clicked row becomes the grid's selection and its cell becomes current, and opening
 * outside a row closes the menu. Choosing the EZdok camera item sends the row's helipad location
 * over the messenger. The static part handles the attached property, and each new non-null value
 * creates an instance that hooks the menu's events and tracks the current profile, which decides
 * whether the second item is shown.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
	public class HelipadsGridContextMenuBehavior
	{
		public static readonly DependencyProperty ContextmenuPropery =
			DependencyProperty.RegisterAttached("ContextMenu", typeof(FrameworkElement), typeof(HelipadsGridContextMenuBehavior), new PropertyMetadata(OnContextMenuPropertyChanged));

		public static void SetContextMenu(DependencyObject dependencyObject, FrameworkElement contextmenu)
		{
			dependencyObject.SetValue(ContextmenuPropery, contextmenu);
		}

		public static FrameworkElement GetContextMenu(DependencyObject dependencyObject)
		{
			return (FrameworkElement)dependencyObject.GetValue(ContextmenuPropery);
		}

		/// <summary>
		/// A new handler instance is made for each non-null value and is not stored; the delegates
		/// it adds to the menu keep it reachable. Setting null creates nothing and leaves earlier
		/// subscriptions in place.
		/// </summary>
		public static void OnContextMenuPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement contextMenu = e.NewValue as FrameworkElement;

			if (contextMenu != null)
			{
				new DorneZa.SimLauncherX.Common.Behaviors.HelipadsGridContextMenuBehavior(contextMenu);
			}
		}

		#region Non-statics

		private Profile profile;

		/// <summary>
		/// The menu must be a RadContextMenu; any other element makes the first cast null and the
		/// subscription throw NullReferenceException.
		/// </summary>
		public HelipadsGridContextMenuBehavior(FrameworkElement contextMenu)
		{
			(contextMenu as RadContextMenu).Opened += RadContextMenu_Opened;
			(contextMenu as RadContextMenu).Opening += RadContextMenu_Opening;
			(contextMenu as RadContextMenu).ItemClick += RadContextMenu_ItemClick;

			Messenger.Default.Register<ProfileChangedMessage>(this, (message) =>
			{
				this.profile = message.NewProfile;
			});

			Messenger.Default.Send(new RequestCurrentProfileMessage(this, (profile) =>
			{
				this.profile = profile;
			}));
		}

		private void RadContextMenu_Opening(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			RadContextMenu contextMenu = (RadContextMenu)sender;

			// Assumes the item to toggle sits at index 1 of the menu supplied through the attached
			// property.
			RadMenuItem item = contextMenu.Items.GetItemAt(1) as RadMenuItem;

			if ((item != null) && (profile != null))
			{
				item.Visibility = (profile.EzDokInstalled) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		private void RadContextMenu_ItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			RadContextMenu contextMenu = (RadContextMenu)sender;
			RadMenuItem item = e.OriginalSource as RadMenuItem;
			GridViewRow row = contextMenu.GetClickedElement<GridViewRow>();

			if ((item != null) && (row != null))
			{
				Helipad helipad = row.DataContext as Helipad;

				if (helipad != null)
				{
					// Items are told apart by header text, so the case label must match the header
					// exactly; a null header becomes an empty string and matches nothing.
					string clickedItem = Convert.ToString(item.Header);

					// Only the camera item is handled here; clicks on other items do nothing in
					// this handler.
					switch (clickedItem)
					{
						case "Add EZdok world camera":
							Messenger.Default.Send(new AddEzDokWorldCameraMessage(this, helipad.Location));
							break;
					}
				}
			}
		}

		private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			RadContextMenu contextMenu = (RadContextMenu)sender;
			GridViewRow row = contextMenu.GetClickedElement<GridViewRow>();

			if (row != null)
			{
				// Selects the clicked row's item so the grid's selection matches the row the menu
				// acts on.
				row.ParentOfType<RadGridView>().SelectedItem = row.Item;
				GridViewCell cell = contextMenu.GetClickedElement<GridViewCell>();

				if (cell != null)
				{
					cell.IsCurrent = true;
				}
			}
			else
			{
				// The menu was opened outside any row, such as on a header or empty space, so it
				// closes at once.
				contextMenu.IsOpen = false;
			}
		}

		#endregion Non-statics
	}
}
