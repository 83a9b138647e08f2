/*
 * Attaches Telerik drag-and-drop handling to a FrameworkElement through an attached IsEnabled
 * property. Setting the property, either in code or from a binding through the change callback,
 * fetches or creates the one behavior instance kept for that element in a static dictionary. That
 * instance then subscribes or unsubscribes its drag handlers. When a drag starts, the Placemark
 * held in the element's Tag is wrapped in a payload together with a
 * DropIndicationDetailsViewModel, and that same view model is shown as the drag visual. Only drag
 * start and cursor feedback do any work here; the drop, drag-over, drag-leave and completion
 * handlers are empty virtual hooks.
 */
using System.Collections.Generic;
using System.Windows;
using DorneZa.SimLauncherX.Model.Common;
using Telerik.Windows.DragDrop.Behaviors;
using Telerik.Windows.DragDrop;
using System.Windows.Input;
using DorneZa.SimLauncherX.ViewModel;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class PlacemarkDragDropBehavior
    {
        /// <summary>
        /// The element whose drag events this instance handles; it is the same element this
        /// instance is stored under in the instances dictionary.
        /// </summary>
        private FrameworkElement associatedObject;
        /// <summary>
        /// Static map shared by all elements, holding one behavior per element; entries are created
        /// on first use by GetAttachedBehavior.
        /// </summary>
        private static Dictionary<FrameworkElement, PlacemarkDragDropBehavior> instances;

        static PlacemarkDragDropBehavior()
        {
            // The change callback routes values that come from bindings or styles into
            // SetIsEnabled, so those values subscribe and unsubscribe handlers just as a direct
            // call does.
            IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(PlacemarkDragDropBehavior), new PropertyMetadata(new PropertyChangedCallback(OnIsEnabledPropertyChanged)));
            instances = new Dictionary<FrameworkElement, PlacemarkDragDropBehavior>();
        }

        public static readonly DependencyProperty IsEnabledProperty;

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Sets the is enabled = true by invoking Initialize()
        /// sets it to false by invoking CleanUp
        /// </summary>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            // Looks up the element's single instance, or creates it, so that a later false removes
            // the same delegates that an earlier true added.
            var behaviourInstance = PlacemarkDragDropBehavior.GetAttachedBehavior(obj as FrameworkElement);
            behaviourInstance.AssociatedObject = obj as FrameworkElement;

            if (value)
            {
                behaviourInstance.Initialize();

            }
            else
            {
                behaviourInstance.CleanUp();
            }

            // Storing the value raises OnIsEnabledPropertyChanged, which calls back into this
            // method; on that pass the value is already stored, so WPF sees no change and the
            // round trip stops.
            obj.SetValue(PlacemarkDragDropBehavior.IsEnabledProperty, value);
        }

        /// <summary>
        /// Handles the PropertyChanged event for IsEnabled.
        /// </summary>
        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            PlacemarkDragDropBehavior.SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        public FrameworkElement AssociatedObject
        {
            get { return associatedObject; }
            set { associatedObject = value; }
        }

        private static PlacemarkDragDropBehavior GetAttachedBehavior(FrameworkElement control)
        {
            //we need singleton behaviour per object. otherwise the IsEnabled won't work when bound
            //to a viewmodel, since different viewmodels have different controls
            if (!instances.ContainsKey(control))
            {
                // The new instance is bound to its element straight away, so its handlers have a
                // target even before SetIsEnabled assigns it again.
                instances[control] = new PlacemarkDragDropBehavior();
                instances[control].AssociatedObject = control;
            }

            return instances[control];
        }

        protected virtual void Initialize()
        {
            // Removing before adding means repeated true values never stack duplicate handlers, so
            // each drag event reaches this instance once.
            this.UnsubscribeFromDragDropEvents();
            this.SubscribeToDragDropEvents();
        }

        protected virtual void CleanUp()
        {
            // Removing handlers that were never added does nothing, so a false value on a fresh
            // element is harmless.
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
            // Marking the event handled keeps the arrow cursor for the whole drag instead of the
            // default feedback cursor.
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        /// <summary>
        /// Empty hook for subclasses; the drop, drag-over and drag-leave hooks below are empty in
        /// the same way.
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
            FrameworkElement sourceElement = sender as FrameworkElement;
            DropIndicationDetailsViewModel dropDetailsViewModel = new DropIndicationDetailsViewModel();
            // The element's Tag must hold a Placemark or null, because any other type makes this
            // cast throw.
            Placemark placemark = (Placemark)sourceElement.Tag;
            dropDetailsViewModel.CurrentDraggedItem = placemark;    //Set to what was dragged, even before checking CanDrop by target.
            dropDetailsViewModel.CanDrop = false; //Important. There can never occur a drop on the tread
            // The payload is generated without a source object; the data it carries is added just
            // below.
            IDragPayload payload = DragDropPayloadManager.GeneratePayload(null);
            //link it with the viewModel object
            payload.SetData("DraggedData", placemark);
            // Drop targets read these two entries by key. DropDetails is the same object used as
            // the drag visual's content, so a target that changes its CanDrop changes what the
            // visual shows.
            payload.SetData("DropDetails", dropDetailsViewModel);

            e.Data = payload;
            e.DragVisual = new DragVisual
            {
                Content = dropDetailsViewModel,
                ContentTemplate = Application.Current.Resources["DraggedPlacemarkTemplate"] as DataTemplate
            };
            // Using the start point as the offset keeps the visual under the point where the user
            // grabbed the element.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.All;
        }
    }
}
