/*
 * Lets an element take a dragged Runway or Parking location and publish a
 * SetAsDepartureLocationMessage through the MVVM Light messenger. Setting the IsEnabled attached
 * property finds or creates the single behavior kept for that element in a static dictionary, then
 * attaches or detaches six Telerik DragDropManager handlers. While a drag passes over, OnDragOver
 * and OnDragLeave write to the DropIndicationDetailsViewModel carried in the payload under
 * "DropDetails" to show or clear the drop hint. OnDrop reads the dragged item from the payload
 * under "DraggedData" and sends the message. The drag-initialize and drop-completed hooks do
 * nothing here but are virtual for subclasses.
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
	/// <summary>
	/// Attached behavior that accepts a Runway or Parking location and sends a message to set it as
	/// the departure location.
	/// </summary>
	public class FlightPlanDepartureLocationTypeDragDropBehavior
	{
		private FrameworkElement associatedObject;
		static FlightPlanDepartureLocationTypeDragDropBehavior()
		{
			instances = new Dictionary<FrameworkElement, FlightPlanDepartureLocationTypeDragDropBehavior>();
		}
		public FlightPlanDepartureLocationTypeDragDropBehavior()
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

		/// <summary>
		/// Assigning the property from XAML or a style goes through the change callback, which
		/// forwards to SetIsEnabled, so both paths run the same attach or detach logic.
		/// </summary>
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(FlightPlanDepartureLocationTypeDragDropBehavior), new PropertyMetadata(OnIsEnabledPropertyChanged));
		/// <summary>
		/// One behavior per element; entries are never removed.
		/// </summary>
		private static Dictionary<FrameworkElement, FlightPlanDepartureLocationTypeDragDropBehavior> instances;

		public static bool GetIsEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsEnabledProperty);
		}

		/// <summary>
		/// Handlers change first and the property value is written last; writing the value it
		/// already holds raises no new change, so the callback does not recurse. obj must be a
		/// FrameworkElement, because a null key makes the dictionary lookup throw.
		/// </summary>
		public static void SetIsEnabled(DependencyObject obj, bool value)
		{
			FlightPlanDepartureLocationTypeDragDropBehavior behavior = FlightPlanDepartureLocationTypeDragDropBehavior.GetAttachedBehavior(obj as FrameworkElement);
			// Reassigns the element even for an existing behavior, so the handlers always target
			// the element passed in.
			behavior.AssociatedObject = obj as FrameworkElement;
			if (value)
			{
				behavior.Initialize();
			}
			else
			{
				behavior.CleanUp();
			}
			obj.SetValue(IsEnabledProperty, value);
		}

		public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			SetIsEnabled(dependencyObject, (bool)e.NewValue);
		}
		/// <summary>
		/// The first call for an element creates and stores its behavior; every later call returns
		/// that same instance, so enabling and disabling act on the same handlers.
		/// </summary>
		private static FlightPlanDepartureLocationTypeDragDropBehavior GetAttachedBehavior(FrameworkElement control)
		{
			if (!instances.ContainsKey(control))
			{
				instances[control] = new FlightPlanDepartureLocationTypeDragDropBehavior();
				instances[control].AssociatedObject = control;
			}
			return instances[control];
		}
		#endregion 

		protected virtual void Initialize()
		{
			// Unsubscribing first stops repeated enabling from adding handlers twice.
			this.UnsubscribeFromDragDropEvents();
			this.SubscribeToDragDropEvents();
		}

		/// <summary>
		/// Disabling only removes handlers; the dictionary entry stays, so enabling again reuses
		/// it.
		/// </summary>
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

		/// <summary>
		/// Shows the arrow cursor and marks the event handled, so the default drag cursor does not
		/// appear over this element.
		/// </summary>
		protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			e.SetCursor(Cursors.Arrow);
			e.Handled = true;
		}

		protected virtual void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
		{
		}

		protected void OnDrop(object sender, DragEventArgs e)
		{
			// A payload that is not an ILocation becomes null here and is refused by the check
			// below.
			ILocation draggedItem = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData") as ILocation;
			// Only Runway and Parking are accepted; other ILocation types are ignored, and the
			// event is left unhandled.
			if (!(DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") is DropIndicationDetailsViewModel) ||
				draggedItem == null || (!(draggedItem is Runway) && !(draggedItem is Parking)))
			{
				return;
			}

			// Effects set to None by OnDragOver blocks the message, but the drop still counts as
			// handled.
			if (e.Effects != DragDropEffects.None)
			{
				// The behavior itself is the message sender. For example, a Parking dropped with
				// Copy effects sends the message, while the same Parking with None effects sends
				// nothing.
				Messenger.Default.Send(new SetAsDepartureLocationMessage(this, draggedItem));
			}
			e.Handled = true;
		}

		protected void OnDragOver(object sender, DragEventArgs e)
		{
			ILocation draggedItem = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData") as ILocation;
			// Drags that carry no DropIndicationDetailsViewModel cannot be dropped here.
			DropIndicationDetailsViewModel dropDetails = DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") as DropIndicationDetailsViewModel;
			if (dropDetails == null)
			{
				e.Effects = DragDropEffects.None;
				return;
			}
			// Points the shared hint at this element before checking the item, so even a refused
			// item shows the hint over this element.
			dropDetails.CurrentDraggedOverItem = this.AssociatedObject;
			dropDetails.CurrentDropPosition = DropPosition.Inside;
			// Uses the same rule as OnDrop so the hint never offers a drop that would be refused.
			if (draggedItem == null || (!(draggedItem is Runway) && !(draggedItem is Parking)))
			{
				e.Effects = DragDropEffects.None;
				dropDetails.CanDrop = false;
				dropDetails.DropText = string.Empty;
			}
			else
			{
				dropDetails.CanDrop = true;
				dropDetails.DropText = "Set as departure location";
			}
			e.Handled = true;
		}

		protected void OnDragLeave(object sender, DragEventArgs e)
		{
			// A Runway payload passes this check and its effects stay as they were, while a
			// payload that is not an ILocation gets None.
			ILocation draggedItem = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData") as ILocation;
			// Only a non-ILocation payload is refused here; Runway and Parking are not checked.
			if (!(draggedItem is ILocation))
			{
				e.Effects = DragDropEffects.None;
			}
			DropIndicationDetailsViewModel dropDetails = DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") as DropIndicationDetailsViewModel;
			// Resets the hint so it does not stay on screen after the pointer leaves.
			if (dropDetails != null)
			{
				dropDetails.CurrentDraggedOverItem = null;
				dropDetails.CurrentDropPosition = DropPosition.Undefined;
				dropDetails.CanDrop = false;
				dropDetails.DropText = string.Empty;
			}
			// The event is marked handled even when there are no drop details to reset.
			e.Handled = true;
		}
	}
}
