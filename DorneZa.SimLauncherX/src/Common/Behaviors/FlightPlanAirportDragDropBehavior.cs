/*
 * Turns an element into a drop target for dragged Airport objects. The attached IsEnabled property
 * wires Telerik DragDropManager handlers to the element, and a static dictionary keeps one
 * behavior per element. While an airport is dragged over, the shared
 * DropIndicationDetailsViewModel in the drag payload is filled from the element's Tag. A drop
 * sends a SetDepartureAirportMessage or a SetDestinationAirportMessage, depending on that same
 * Tag.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
	public class FlightPlanAirportDragDropBehavior
	{
		private FrameworkElement associatedObject;
		static FlightPlanAirportDragDropBehavior()
		{
			instances = new Dictionary<FrameworkElement, FlightPlanAirportDragDropBehavior>();
		}
		public FlightPlanAirportDragDropBehavior()
		{
		}

		public FrameworkElement AssociatedObject
		{
			get
			{
				return this.associatedObject;
			}
			set
			{
				this.associatedObject = value;
			}
		}

		#region Behavior hook

		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(FlightPlanAirportDragDropBehavior), new PropertyMetadata(OnIsEnabledPropertyChanged));
		/// <summary>
		/// Entries are added but not removed in this class, so each element reuses the same
		/// behavior across enable and disable toggles.
		/// </summary>
		private static Dictionary<FrameworkElement, FlightPlanAirportDragDropBehavior> instances;

		public static bool GetIsEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsEnabledProperty);
		}

		public static void SetIsEnabled(DependencyObject obj, bool value)
		{
			// obj must be a FrameworkElement, because a null key would make the dictionary lookup
			// throw.
			FlightPlanAirportDragDropBehavior behavior = FlightPlanAirportDragDropBehavior.GetAttachedBehavior(obj as FrameworkElement);
			behavior.AssociatedObject = obj as FrameworkElement;
			if (value)
			{
				behavior.Initialize();
			}
			else
			{
				behavior.CleanUp();
			}
			// Storing the value fires OnIsEnabledPropertyChanged only if the value differs, and
			// that calls back here; the re-entrant SetValue then stores the same value and the
			// chain stops. Running Initialize twice this way is harmless because it unsubscribes
			// first.
			obj.SetValue(IsEnabledProperty, value);
		}

		public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			SetIsEnabled(dependencyObject, (bool)e.NewValue);
		}
		private static FlightPlanAirportDragDropBehavior GetAttachedBehavior(FrameworkElement control)
		{
			if (!instances.ContainsKey(control))
			{
				instances[control] = new FlightPlanAirportDragDropBehavior();
				instances[control].AssociatedObject = control;
			}
			return instances[control];
		}
		#endregion 

		protected virtual void Initialize()
		{
			// Removing before adding keeps each handler registered once, however many times the
			// behavior is enabled.
			this.UnsubscribeFromDragDropEvents();
			this.SubscribeToDragDropEvents();
		}

		protected virtual void CleanUp()
		{
			this.UnsubscribeFromDragDropEvents();
		}

		private void SubscribeToDragDropEvents()
		{
			DragDropManager.AddDragInitializeHandler(this.AssociatedObject, this.OnDragInitialize);
			DragDropManager.AddGiveFeedbackHandler(this.AssociatedObject, this.OnGiveFeedback);
			DragDropManager.AddDropHandler(this.AssociatedObject, this.OnDrop);
			DragDropManager.AddDragDropCompletedHandler(this.AssociatedObject, this.OnDragDropCompleted);
			DragDropManager.AddDragOverHandler(this.AssociatedObject, this.OnDragOver);
			DragDropManager.AddDragLeaveHandler(this.AssociatedObject, this.OnDragLeave);
		}

		private void UnsubscribeFromDragDropEvents()
		{
			DragDropManager.RemoveDragInitializeHandler(this.AssociatedObject, this.OnDragInitialize);
			DragDropManager.RemoveGiveFeedbackHandler(this.AssociatedObject, this.OnGiveFeedback);
			DragDropManager.RemoveDropHandler(this.AssociatedObject, this.OnDrop);
			DragDropManager.RemoveDragDropCompletedHandler(this.AssociatedObject, this.OnDragDropCompleted);
			DragDropManager.RemoveDragOverHandler(this.AssociatedObject, this.OnDragOver);
			DragDropManager.RemoveDragLeaveHandler(this.AssociatedObject, this.OnDragLeave);
		}

		protected virtual void OnDragInitialize(object sender, DragInitializeEventArgs e)
		{
		}

		protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.SetCursor(Cursors.Arrow);
			// Marks the feedback handled so the arrow cursor set here is the one shown for the
			// whole drag over this element.
			e.Handled = true;
		}

		protected virtual void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
		{
		}

		protected void OnDrop(object sender, DragEventArgs e)
		{
			Airport draggedItem = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData") as Airport;
			// Both the dragged Airport and the drop-details payload must be present; otherwise the
			// event is left unhandled.
			if (!(DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") is DropIndicationDetailsViewModel) || draggedItem == null)
			{
				return;
			}

			if (e.Effects != DragDropEffects.None)
			{
				// Only a Tag equal to exactly this text selects departure. Any other Tag,
				// including none, sends the destination message.
				if ((string)associatedObject.Tag == "Set as departure airport")
				{
					Messenger.Default.Send(new SetDepartureAirportMessage(this, draggedItem));
				}
				else
				{
					Messenger.Default.Send(new SetDestinationAirportMessage(this, draggedItem));
				}

			}
			e.Handled = true;
		}

		protected void OnDragOver(object sender, DragEventArgs e)
		{
			Airport draggedItem = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData") as Airport;
			// Drags that carry no DropIndicationDetailsViewModel cannot be dropped here.
			DropIndicationDetailsViewModel dropDetails = DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") as DropIndicationDetailsViewModel;
			if (dropDetails == null)
			{
				e.Effects = DragDropEffects.None;
				return;
			}
			// These fields drive the drop indicator shown during the drag. DropText reuses the
			// Tag, so the label the user sees is also the text OnDrop compares.
			dropDetails.CurrentDraggedOverItem = this.AssociatedObject;
			dropDetails.CurrentDropPosition = DropPosition.Inside;
			if (draggedItem == null)
			{
				e.Effects = DragDropEffects.None;
				dropDetails.CanDrop = false;
				dropDetails.DropText = string.Empty;
			}
			else
			{
				dropDetails.CanDrop = true;
				dropDetails.DropText = (string)associatedObject.Tag;
			}
			e.Handled = true;
		}

		protected void OnDragLeave(object sender, DragEventArgs e)
		{
			Airport draggedItem = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData") as Airport;
			// A drag that does not carry an Airport gets no drop effect here either.
			if (!(draggedItem is Airport))
			{
				e.Effects = DragDropEffects.None;
			}
			DropIndicationDetailsViewModel dropDetails = DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") as DropIndicationDetailsViewModel;
			if (dropDetails == null)
			{
				return;
			}
			// Resetting the shared details clears the indicator that OnDragOver set, once the
			// pointer leaves this element.
			dropDetails.CurrentDraggedOverItem = null;
			dropDetails.CurrentDropPosition = DropPosition.Undefined;
			dropDetails.CanDrop = false;
			dropDetails.DropText = string.Empty;
			e.Handled = true;
		}
	}
}
