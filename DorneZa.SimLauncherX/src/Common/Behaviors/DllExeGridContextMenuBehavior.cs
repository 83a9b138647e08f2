/*
 * Gives a grid of DLL/EXE entries a right-click menu with Delete and Open-folder commands. The
 * Opening handler records which entry the click landed on and which DllExeFile owns it, taken from
 * the grid's DllExeViewModel. Both commands act on those fields and stay disabled until both are
 * set.
 */
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.ViewModel;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
	public class DllExeGridContextMenuBehavior : Behavior<FrameworkElement>
	{
		/// <summary>
		/// Static: each new instance builds a fresh menu, wired to its own commands, into this
		/// field, and OnAttached attaches whatever menu the field holds at that moment.
		/// </summary>
		private static RadContextMenu contextMenu;
		private DllExeFile dllExeFile;
		private DllExeEntry dllExeEntry;
		private RelayCommand deleteCommand;
		private RelayCommand openInExplorerCommand;

		public DllExeGridContextMenuBehavior() : base()
		{
			contextMenu = new RadContextMenu();
			contextMenu.IconColumnWidth = 0;

			RadMenuItem deleteItem = new RadMenuItem();
			deleteItem.Header = "Delete";
			deleteItem.Command = this.DeleteCommand;
			contextMenu.Items.Add(deleteItem);

			RadMenuItem explorerItem = new RadMenuItem();
			explorerItem.Header = "Open folder in explorer";
			explorerItem.Command = this.OpenInExplorerCommand;
			contextMenu.Items.Add(explorerItem);

			contextMenu.Opening += this.RadContextMenu_Opening;

			contextMenu.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);
			contextMenu.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.Auto);
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			RadContextMenu.SetContextMenu(this.AssociatedObject, contextMenu);			
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();

			RadContextMenu.SetContextMenu(this.AssociatedObject, null);
		}

		private void RadContextMenu_Opening(object sender, RadRoutedEventArgs e)
		{
			RadContextMenu menu = (RadContextMenu) sender;
			var row = menu.GetClickedElement<GridViewRow>();
			if (row != null)
			{
				var grid = row.ParentOfType<RadGridView>();
				if (grid != null)
				{
					// The grid's DataContext is taken to be a DllExeViewModel. The clicked row is
					// also selected so the user sees which entry the commands target.
					dllExeFile = (grid.DataContext as DllExeViewModel).DllExeFile;
					dllExeEntry = row.Item as DllExeEntry;

					grid.SelectedItem = row.Item;

					var cell = menu.GetClickedElement<GridViewCell>();
					if (cell != null)
					{
						cell.IsCurrent = true;
					}
				}
			}
			else
			{
				// Clearing the entry makes both commands' can-execute checks false when the click
				// was not on a row.
				dllExeEntry = null;
			}

		}

		public RelayCommand DeleteCommand
		{
			get
			{
				return deleteCommand ?? (deleteCommand = new RelayCommand(() =>
				{
					dllExeFile.DeleteEntry(dllExeEntry);
				}
				, () =>
				{
					return dllExeFile != null && dllExeEntry != null;
				}));
			}
		}

		public RelayCommand OpenInExplorerCommand
		{
			get
			{
				return openInExplorerCommand ?? (openInExplorerCommand = new RelayCommand(() =>
				{
					string fullPath = dllExeEntry.Path;
					// A path with no drive colon is taken as relative to the profile's sim folder:
					// for example Modules\a.dll becomes SimPath\Modules\a.dll, and the folder
					// opened is SimPath\Modules.
					if (!fullPath.Contains(":"))
					{
						fullPath = Path.Combine(dllExeFile.Profile.SimPath, fullPath);
					}
					string dir = Path.GetDirectoryName(fullPath);
					if (!Directory.Exists(dir))
					{
						AlertDialog.Alert(string.Format("Cannot find folder {0}", dir));
						return;
					}
					// Starting a directory path hands it to the shell, which opens it in a file
					// browser window.
					Process.Start(dir);
				}
				, () =>
				{
					return dllExeFile != null && dllExeEntry != null;
				}));
			}
		}
	}
}
