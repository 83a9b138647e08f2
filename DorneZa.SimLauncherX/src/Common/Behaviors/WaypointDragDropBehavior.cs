/*
 * Makes an element draggable as a Waypoint when the attached IsEnabled property is set to true.
 * Every change to the property passes through SetIsEnabled, which takes the element's single
 * behavior from a weak table and then adds or removes its DragDropManager handlers. At the start
 * of a drag, OnDragInitialize wraps the Waypoint from the element's Tag, together with a
 * DropIndicationDetailsViewModel, into a payload under fixed keys, and renders the view model with
 * the DraggedWaypointTemplate resource. The other drag handlers are empty so that subclasses can
 * override them.
 */
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.ViewModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class WaypointDragDropBehavior
    {
        private FrameworkElement associatedObject;
        public FrameworkElement AssociatedObject
        {
            get
            {
                return associatedObject;
            }
            set
            {
                associatedObject = value;
            }
        }

        /// <summary>
        /// Holds one behavior per element, so toggling IsEnabled always subscribes and unsubscribes
        /// the same handler delegates on that element. Elements are held weakly: an entry lives
        /// only as long as its element is otherwise reachable.
        /// </summary>
        private static ConditionalWeakTable<FrameworkElement, WaypointDragDropBehavior> instances;

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(WaypointDragDropBehavior),
                                                new PropertyMetadata(OnIsEnabledPropertyChanged));

        static WaypointDragDropBehavior()
        {
            instances = new ConditionalWeakTable<FrameworkElement, WaypointDragDropBehavior>();
        }

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(WaypointDragDropBehavior.IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            // Only a FrameworkElement works here: any other object becomes null, and a null key
            // makes ConditionalWeakTable.GetValue throw ArgumentNullException.
            WaypointDragDropBehavior attachedBehavior = GetAttachedBehavior(obj as FrameworkElement);
            attachedBehavior.AssociatedObject = obj as FrameworkElement;

            if (value)
                attachedBehavior.Initialize();
            else
                attachedBehavior.CleanUp();

            // Storing the value it already holds raises no new change callback, so the round trip
            // through OnIsEnabledPropertyChanged stops here.
            obj.SetValue(WaypointDragDropBehavior.IsEnabledProperty, value);
        }

        /// <summary>
        /// Values set from XAML or by a binding arrive through SetValue directly, so they reach
        /// Initialize or CleanUp only by way of this callback.
        /// </summary>
        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            WaypointDragDropBehavior.SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        private static WaypointDragDropBehavior GetAttachedBehavior(FrameworkElement control)
        {
            // A new behavior is created only when the element has no entry yet, and later lookups
            // return that same one.
            return instances.GetValue(control, c => new WaypointDragDropBehavior { AssociatedObject = c });
        }

        protected virtual void Initialize()
        {
            // Unsubscribing first keeps each handler attached exactly once when the element is
            // enabled more than once.
            UnsubscribeFromDragDropEvents();
            SubscribeToDragDropEvents();
        }

        protected virtual void CleanUp()
        {
            UnsubscribeFromDragDropEvents();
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
            // Keeps an arrow cursor during the whole drag, whatever the current drop effect is.
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        /// <summary>
        /// These handlers do nothing at this level, so nothing accepts a drop unless a subclass
        /// adds it.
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
            FrameworkElement source = sender as FrameworkElement;
            DropIndicationDetailsViewModel indicationViewModel = new DropIndicationDetailsViewModel();

            // Tag must hold a Waypoint, because anything else there makes this cast throw
            // InvalidCastException.
            Waypoint draggedWaypoint = (Waypoint)source.Tag;
            indicationViewModel.CurrentDraggedItem = draggedWaypoint;
            // The drag begins as not droppable, and because one view model instance is shared by
            // the payload and the drag visual, whatever changes it later shows in both.
            indicationViewModel.CanDrop = false;

            IDragPayload payload = DragDropPayloadManager.GeneratePayload(null);
            // Drop targets look these entries up by the keys "DraggedData" and "DropDetails", so
            // renaming a key here breaks the lookup on the receiving side.
            payload.SetData("DraggedData", draggedWaypoint);
            payload.SetData("DropDetails", indicationViewModel);

            e.Data = payload;
            // A missing DraggedWaypointTemplate resource yields null from the indexer and the as
            // cast, so the visual gets no template rather than an exception.
            e.DragVisual = new DragVisual
            {
                // Set the DataContext of DataTemplate
                Content = indicationViewModel,
                // Set the ContentTemplate for representation
                ContentTemplate = Application.Current.Resources["DraggedWaypointTemplate"] as DataTemplate
            };

            // Using the press point as the offset keeps the grabbed spot of the visual under the
            // pointer. For example, grabbing at 20,8 places the visual's corner 20 left of and 8
            // above the cursor.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.All;
        }
    }
}
