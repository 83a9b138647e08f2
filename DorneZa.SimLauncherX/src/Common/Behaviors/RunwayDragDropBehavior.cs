/*
 * Makes a runway element draggable through an attached IsEnabled property rather than a Behavior.
 * Setting the property looks up or creates one instance per element in a weak table, then
 * subscribes or unsubscribes that instance's Telerik DragDropManager handlers. Once subscribed,
 * starting a drag packs the element's Runway and a drop-details view model into a payload and
 * shows them through an application-level template. The other handlers only fix the cursor or do
 * nothing.
 */
#region Using statements

using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.SimLauncherX.Model;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;

#endregion

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class RunwayDragDropBehavior
    {
        private FrameworkElement associatedObject;

        public FrameworkElement AssociatedObject
        {
            set { this.associatedObject = value; }
            get { return this.associatedObject; }
        }

        /// <summary>
        /// One behaviour per element. Reusing it lets unsubscribing remove exactly the handlers
        /// that were added. Elements are held weakly: an entry lives only as long as its element
        /// is otherwise reachable.
        /// </summary>
        private static ConditionalWeakTable<FrameworkElement, RunwayDragDropBehavior> instances;

        #region Dependency properties

        /// <summary>
        /// Changing the value from XAML or code runs OnIsEnabledPropertyChanged, which goes through
        /// SetIsEnabled.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(RunwayDragDropBehavior), new PropertyMetadata(OnIsEnabledPropertyChanged));

        static RunwayDragDropBehavior()
        {
            instances = new ConditionalWeakTable<FrameworkElement, RunwayDragDropBehavior>();
        }

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// The handlers are wired before the value is stored. The element must be a
        /// FrameworkElement, or the cast yields null.
        /// </summary>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            RunwayDragDropBehavior behavior = GetAttachedBehavior(obj as FrameworkElement);
            behavior.AssociatedObject = obj as FrameworkElement;
            if (value)
            {
                behavior.Initialize();
            }
            else
            {
                behavior.CleanUp();
            }

            // When called from the change callback, this stores the value the property already
            // holds. That raises no further change, so the round trip does not loop.
            obj.SetValue(IsEnabledProperty, value);
        }

        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            RunwayDragDropBehavior.SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        private static RunwayDragDropBehavior GetAttachedBehavior(FrameworkElement control)
        {
            // GetValue runs the factory only when the element has no entry yet, so repeated calls
            // for one element return the same instance.
            return instances.GetValue(control, c => new RunwayDragDropBehavior { AssociatedObject = c });
        }

        #endregion

        protected virtual void Initialize()
        {
            // Removing first keeps a second enable from adding each handler twice.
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

        protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Forces the arrow cursor for every drag effect and marks the event handled, so the
            // default feedback cursor is not applied.
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }        

        protected virtual void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Empty here; it is virtual so a derived class can handle drops on the runway element.
        /// </summary>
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

            FrameworkElement dragElement = sender as FrameworkElement;
            DropIndicationDetailsViewModel dropDetails = new DropIndicationDetailsViewModel();
            // The sender's Tag must be a Runway; any other type throws InvalidCastException here.
            Runway item = (Runway)dragElement.Tag;
            dropDetails.CurrentDraggedItem = item;
            // CanDrop starts false until something else sets it.
            dropDetails.CanDrop = false;

            IDragPayload dragPayload = DragDropPayloadManager.GeneratePayload(null);
            // Both entries are stored by name, so a drop target must read them back with the keys
            // "DraggedData" and "DropDetails".
            dragPayload.SetData("DraggedData", item);
            dragPayload.SetData("DropDetails", dropDetails);

            e.Data = dragPayload;
            // The visual shows the drop details through the DraggedRunwayTemplate resource. If
            // that resource is missing or is not a DataTemplate, the as-cast leaves no template.
            e.DragVisual = new DragVisual { Content = dropDetails, ContentTemplate = Application.Current.Resources["DraggedRunwayTemplate"] as DataTemplate };
            // Using the start point as the offset keeps the visual where the element was relative
            // to the pointer. For example, grabbing 10 px from the left edge keeps the pointer 10
            // px inside the visual.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.All;
        }


    }


}
