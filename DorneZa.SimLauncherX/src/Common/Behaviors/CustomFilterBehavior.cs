/*
 * Filters a RadGridView from the text typed into a RadMaskedTextInput, and applies the text only
 * after one second without further edits. Attaching the TextBox property to a grid creates the
 * behavior, which installs one CustomFilterDescriptor on the grid's QueryableCollectionView items
 * source or, when there is none, on the grid itself. Each applied value is also broadcast as a
 * CustomFilterChangedMessage. An UpdateCustomFilterMessage for the same grid rebuilds the
 * descriptor and resets the filter to empty.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
	public class CustomFilterBehavior : ViewModelBase
	{
		private readonly RadGridView gridView;
		private readonly RadMaskedTextInput tb;
		/// <summary>
		/// Debounce timer: every edit restarts it, so only the value present one second after the
		/// last edit reaches the filter.
		/// </summary>
		private DispatcherTimer inputTimer = new DispatcherTimer
		{
			Interval = new TimeSpan(0, 0, 1)
		};

		private string newValue;

		public CustomFilterBehavior(RadGridView gridView, RadMaskedTextInput tb)
		{
			this.gridView = gridView;
			this.tb = tb;

			this.tb.ValueChanged -= this.FilterValue_ValueChanged;
			this.tb.ValueChanged += this.FilterValue_ValueChanged;

			inputTimer.Tick -= ChangeFilter;
			inputTimer.Tick += ChangeFilter;

			// Rebuilding puts the grid's current columns into a new descriptor, and the empty
			// value is then applied at once rather than after the timer.
			Messenger.Default.Register<UpdateCustomFilterMessage>(this, message =>
			{
				if (message.Grid == this.gridView)
				{
					SetCustomFilter();

					newValue = string.Empty;
					ChangeFilter(null,null);
				}
				
			});
		}

		private CustomFilterDescriptor _customFilterDescriptor;

		/// <summary>
		/// Created on first read, so a value applied before any rebuild still has a descriptor to
		/// write to.
		/// </summary>
		public CustomFilterDescriptor CustomFilterDescriptor
		{
			get
			{
				if (_customFilterDescriptor == null)
				{
					SetCustomFilter();
				}
				return _customFilterDescriptor;
			}
		}

		private void SetCustomFilter()
		{
			// A new descriptor is added on every call; any earlier descriptor is removed first.
			if (_customFilterDescriptor != null)
			{
				QueryableCollectionView oldView = gridView.ItemsSource as QueryableCollectionView;
				if (oldView != null)
				{
					oldView.FilterDescriptors.Remove(_customFilterDescriptor);
				}
				gridView.FilterDescriptors.Remove(_customFilterDescriptor);
			}
			_customFilterDescriptor = new CustomFilterDescriptor(this.gridView.Columns.OfType<GridViewColumn>());

			QueryableCollectionView collectionView = gridView.ItemsSource as QueryableCollectionView;
			if (collectionView != null)
			{
				collectionView.FilterDescriptors.Add(_customFilterDescriptor);
			}
			else
			{
				gridView.FilterDescriptors.Add(_customFilterDescriptor);
			}
			if (tb != null)
			{
				tb.Value = string.Empty;
			}
		}

		public static readonly DependencyProperty TextBoxProperty = DependencyProperty.RegisterAttached("TextBox", typeof(RadMaskedTextInput), typeof(CustomFilterBehavior), new PropertyMetadata(OnTextBoxPropertyChanged));

		public static void SetTextBox(DependencyObject dependencyObject, RadMaskedTextInput tb)
		{
			dependencyObject.SetValue(TextBoxProperty, tb);
		}

		public static RadMaskedTextInput GetTextBox(DependencyObject dependencyObject)
		{
			return (RadMaskedTextInput)dependencyObject.GetValue(TextBoxProperty);
		}

		public static void OnTextBoxPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			RadGridView grid = dependencyObject as RadGridView;
			RadMaskedTextInput tb = e.NewValue as RadMaskedTextInput;

			if (grid != null && tb != null)
			{
				// The instance is not stored; the handler its constructor adds to tb's
				// ValueChanged event keeps it reachable for as long as tb is.
				new CustomFilterBehavior(grid, tb);
			}
		}

		private void FilterValue_ValueChanged(object sender, RadRoutedEventArgs e)
		{
			Telerik.Windows.Controls.MaskedInput.RadMaskedInputValueChangingEventArgs args = e as Telerik.Windows.Controls.MaskedInput.RadMaskedInputValueChangingEventArgs;
			if (args != null)
			{
				newValue = args.NewValue == null ? string.Empty : args.NewValue.ToString();
				// Typing "a", "ab", "abc" within a second stops and restarts the timer each time,
				// so a single filter update with "abc" follows.
				inputTimer.Stop();
				inputTimer.Start();
			}
		}

		private void ChangeFilter(object sender, EventArgs e)
		{
			// Stopping here makes each pause apply only once. The parameters are unused, which is
			// why the message handler can call this with nulls.
			inputTimer.Stop();
			this.CustomFilterDescriptor.FilterValue = newValue;
			Messenger.Default.Send(new CustomFilterChangedMessage(this, gridView, newValue));
		}
	}
}
