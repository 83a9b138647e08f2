/*
 * Shows the profiles in a grid with a custom keyboard command provider, focuses the grid when the
 * profiles pane is activated, and starts editing on a rename message. Name edits are validated,
 * and the profiles are saved when an edit passes. Selection changes and target updates scroll the
 * selected profile into view.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
	public partial class ProfilesView
	{
		public ProfilesViewModel Vm => (ProfilesViewModel)DataContext;

		public ProfilesView()
		{
			InitializeComponent();
			xRadGridViewProfiles.KeyboardCommandProvider = new GridCustomKeyboardCommandProvider(xRadGridViewProfiles);
			Messenger.Default.Register<RenameProfileMessage>(this, RenameProfile);
			Messenger.Default.Register<PaneActivatedMessage>(this, message =>
			{
				if (message.NewPane == PaneTypes.Profiles)
					xRadGridViewProfiles.Focus();
			});
		}

		private void RenameProfile(RenameProfileMessage message)
		{
			// Begins editing on the grid's current cell; the validation below checks the result.
			xRadGridViewProfiles.BeginEdit();
		}

		private void xRadGridViewProfilesCellValidating(object sender, GridViewCellValidatingEventArgs e)
		{
			if (e.Cell.Column.UniqueName == "Name")
			{
				// Returns early, without checking or saving, when the new and old values are the
				// same object.
				if (e.NewValue == e.OldValue)
					return;
				if (string.IsNullOrWhiteSpace(e.NewValue as string))
				{
					e.IsValid = false;
					e.ErrorMessage = "The name of the profile cannot be empty";
					return;
				}
				var xSelectedProfile = xRadGridViewProfiles.SelectedItem as Profile;
				// Names must be unique only within the same Sim and are compared case-sensitively,
				// so two profiles with the same name on different Sims are accepted.
				var xExistingProfile = xRadGridViewProfiles.Items.Cast<Profile>().FirstOrDefault(x => x != xSelectedProfile && x.Sim == xSelectedProfile.Sim && string.Equals(x.Name, e.NewValue as string));
				if (xExistingProfile != null)
				{
					e.IsValid = false;
					e.ErrorMessage = $"Another {xSelectedProfile.Sim.ToString()} profile exists with name: {e.NewValue.ToString()}";
					return;
				}
				// Reached only when the name is non-blank and unique for its Sim.
				if (Vm != null)
					Vm.SaveProfiles();
			}
		}

		private void xRadGridViewProfilesSelectionChanged(object sender, SelectionChangeEventArgs e)
		{
			if (xRadGridViewProfiles.SelectedItem != null)
				xRadGridViewProfiles.ScrollIntoView(xRadGridViewProfiles.SelectedItem);
		}

		private void xRadGridViewProfilesTargetUpdated(object sender, DataTransferEventArgs e)
		{
			// Also scrolls after a binding target update, so the selection stays visible when the
			// data behind the grid changes.
			if (xRadGridViewProfiles.SelectedItem != null)
				xRadGridViewProfiles.ScrollIntoView(xRadGridViewProfiles.SelectedItem);
		}
	}
}
