/*
 * Lets an element be dragged as an airport in Telerik drag-and-drop through an attached IsEnabled
 * property. Setting the property looks up or creates one behavior instance for the element. That
 * instance then adds or removes its DragDropManager handlers on the element. When a drag starts,
 * the element's Tag is read as an Airport and put into a payload together with a drop-indication
 * view model, and the same view model is the content of the drag visual. The feedback handler
 * fixes the cursor to an arrow, and the other drag handlers are empty virtual hooks.
 */
namespace DorneZa.SimLauncherX.Common.Behaviors
{
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;

    using DorneZa.SimLauncherX.Model;
    using DorneZa.SimLauncherX.ViewModel;
    using Telerik.Windows;
    using Telerik.Windows.DragDrop;
    using Telerik.Windows.DragDrop.Behaviors;

    using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
    using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

    /// <summary>
    /// Not a Behavior&lt;T&gt;: instances are created only by GetAttachedBehavior, each tied to one
    /// element, and they hold no state apart from that element.
    /// </summary>
    public class AirportDragDropBehavior
    {
        /// <summary>
        /// Backing dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(AirportDragDropBehavior), new PropertyMetadata(OnIsEnabledPropertyChanged));

        private FrameworkElement associatedObject;

        /// <summary>
        /// Gets the associated object.
        /// </summary>
        /// <value>The associated object.</value>
        public FrameworkElement AssociatedObject
        {
            get
            {
                return this.associatedObject;
            }

            set
            {
                associatedObject = value;
            }
        }

        /// <summary>
        /// Static, with elements held weakly: an entry lives only as long as its element is
        /// otherwise reachable.
        /// </summary>
        private static ConditionalWeakTable<FrameworkElement, AirportDragDropBehavior> instances =
            new ConditionalWeakTable<FrameworkElement, AirportDragDropBehavior>();

        /// <summary>
        /// Gets the is enabled.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>Returns a System.Boolean determining whether the passed object has attached the drag-drop behavior.</returns>
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Sets the is enabled.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="value">If set to <c>true</c> the passed control will become draggable and droppable.</param>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            // obj must be a FrameworkElement, because otherwise the key passed to the weak table
            // is null and the lookup throws.
            AirportDragDropBehavior behavior = GetAttachedBehavior(obj as FrameworkElement);
            behavior.AssociatedObject = obj as FrameworkElement;
            if (value)
            {
                behavior.Initialize();
            }
            else
            {
                behavior.CleanUp();
            }

            // When the value differs from the stored one, this fires OnIsEnabledPropertyChanged,
            // which calls SetIsEnabled again; the inner SetValue stores an equal value, so the
            // callback does not fire a second time and the re-entry stops after one extra pass.
            obj.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Called when the is enabled property value changed.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        private static AirportDragDropBehavior GetAttachedBehavior(FrameworkElement control)
        {
            // The factory runs only when the element has no entry yet, so later calls for the same
            // element return the same instance.
            return instances.GetValue(control, c => new AirportDragDropBehavior { AssociatedObject = c });
        }

        protected virtual void Initialize()
        {
            // Removing before adding leaves a single set of handlers even though Initialize runs
            // twice when SetIsEnabled is re-entered through the change callback.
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
            // Marking the event handled keeps the arrow cursor set here for the drag instead of
            // letting other feedback handling replace it.
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        /// <summary>
        /// Empty here; derived classes can override these hooks to react to completion, drop, drag
        /// over and leave.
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
            // Assumes the sender is a FrameworkElement whose Tag holds an Airport; any other Tag
            // value makes the cast throw.
            FrameworkElement element = sender as FrameworkElement;
            DropIndicationDetailsViewModel dropIndication = new DropIndicationDetailsViewModel();

            Airport item = (Airport)element.Tag;

            dropIndication.CurrentDraggedItem = item;
            // The same view model instance is stored under DropDetails in the payload and used as
            // the drag visual's content, and it starts with CanDrop false.
            dropIndication.CanDrop = false;

            IDragPayload payload = DragDropPayloadManager.GeneratePayload(null);
            // Code reading this payload must use these two exact keys.
            payload.SetData("DraggedData", item);
            payload.SetData("DropDetails", dropIndication);
            e.Data = payload;

            e.DragVisual = new DragVisual
            {
                Content = dropIndication,
                ContentTemplate = Application.Current.Resources["DraggedAirportTemplate"] as DataTemplate
            };

            // Offsetting the visual by the start point keeps it at the spot where the element was
            // grabbed; grabbed 10,5 into the element, the visual's corner stays 10,5 up and left
            // of the cursor.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.All;
        }
    }
}
