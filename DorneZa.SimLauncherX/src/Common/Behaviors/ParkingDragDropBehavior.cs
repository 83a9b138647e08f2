/*
 * Turns an element that sets the attached IsEnabled property into a Telerik drag source for the
 * Parking in its Tag. Every IsEnabled change looks up or creates the element's one behavior
 * instance in a weak table and then adds or removes its DragDropManager handlers. At drag start,
 * the payload holds the parking under "DraggedData" and a DropIndicationDetailsViewModel under
 * "DropDetails", shown through the "DraggedParkingTemplate" resource. Cursor feedback forces an
 * arrow, and the remaining handlers are empty virtual hooks.
 */
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.ViewModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.DragDrop;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class ParkingDragDropBehavior
    {
        /// <summary>
        /// SetIsEnabled, called from the change callback, stores the same value again; since WPF
        /// raises no change for an equal value, there is no recursion.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(ParkingDragDropBehavior),
            new PropertyMetadata(OnIsEnabledPropertyChanged));

        /// <summary>
        /// The element this instance's handlers are attached to; each SetIsEnabled call assigns it
        /// again.
        /// </summary>
        private FrameworkElement associatedObject;

        public FrameworkElement AssociatedObject
        {
            get { return this.associatedObject; }
            set { associatedObject = value; }
        }

        /// <summary>
        /// Static, with elements held weakly: an entry lives only as long as its element is
        /// otherwise reachable.
        /// </summary>
        private static ConditionalWeakTable<FrameworkElement, ParkingDragDropBehavior> instances = new ConditionalWeakTable<FrameworkElement, ParkingDragDropBehavior>();

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            // A value of obj that is not a FrameworkElement becomes a null key, which
            // ConditionalWeakTable refuses with ArgumentNullException.
            var behavior = GetAttachedBehavior(obj as FrameworkElement);
            behavior.AssociatedObject = obj as FrameworkElement;

            // Enabling subscribes the handlers and disabling removes them.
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

        private static ParkingDragDropBehavior GetAttachedBehavior(FrameworkElement control)
        {
            // The factory runs only when the element has no entry yet; later calls get the same
            // instance back, keeping the delegates identical for removal.
            return instances.GetValue(control, c => new ParkingDragDropBehavior { AssociatedObject = c });
        }

        protected virtual void Initialize()
        {
            // Unsubscribing before subscribing keeps repeated enabling from stacking duplicate
            // handlers.
            this.UnsubscribeFromDragDropEvents();
            this.SubscribeToDragDropEvents();
        }

        protected virtual void CleanUp()
        {
            // Removes exactly the delegates this instance added.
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

        protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // The arrow cursor is shown regardless of the current drag effect.
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        /// <summary>
        /// Empty virtual hooks; none of them acts on a drag.
        /// </summary>
        protected virtual void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
        {
        }
        protected virtual void OnDrop(object sender, DragEventArgs e)
        {
        }
        protected virtual void OnDragOver(object sender, DragEventArgs e)
        {
        }
        protected virtual void OnDragLeave(object sender, DragEventArgs e)
        {
        }
        protected void OnDragInitialize(object sender, DragInitializeEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            var detailsModel = new DropIndicationDetailsViewModel();
            // Tag must hold a Model.Parking, or the cast throws InvalidCastException.
            var parking = (Model.Parking)element.Tag;
            detailsModel.CurrentDraggedItem = parking;
            // Dropping starts out disallowed; the model is also placed in the payload under
            // "DropDetails" for drop targets to read.
            detailsModel.CanDrop = false;
            var payload = DragDropPayloadManager.GeneratePayload(null);
            payload.SetData("DraggedData", parking);
            payload.SetData("DropDetails", detailsModel);
            e.Data = payload;
            e.DragVisual = new DragVisual
            {
                Content = detailsModel,
                ContentTemplate = Application.Current.Resources["DraggedParkingTemplate"] as DataTemplate,
            };
            // Offsetting by the start point keeps the grabbed spot of the visual under the cursor.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.All;
        }
    }
}
