/*
 * Makes the data rows of a RadGridView draggable as airports through an attached IsEnabled
 * property. SetIsEnabled finds or creates the one behavior for the grid in a static dictionary,
 * and then Initialize or CleanUp adds or removes the grid-level drag handlers and the grid's
 * RowLoaded and RowUnloaded subscriptions. Rows get their drag-start handler as they load and lose
 * it as they unload, and rows already present are handled directly on enable and disable. When a
 * row drag starts, the row's item is selected in the grid and packed, as an Airport, into a
 * payload with a drop-indication view model that is also shown as the drag visual.
 */
namespace DorneZa.SimLauncherX.Common.Behaviors
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    using DorneZa.SimLauncherX.Model;
    using DorneZa.SimLauncherX.ViewModel;
    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.DragDrop;
    using Telerik.Windows.DragDrop.Behaviors;

    using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
    using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

    public class AirportsDragDropBehavior
    {
        /// <summary>
        /// Backing dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(AirportsDragDropBehavior), new PropertyMetadata(OnIsEnabledPropertyChanged));

        /// <summary>
        /// Gets or sets the height of the grid view row.
        /// </summary>
        /// <value>
        /// The height of the grid view row.
        /// </value>
        public double GridViewRowHeight { get; set; }

        private RadGridView associatedObject;

        /// <summary>
        /// Gets the associated object.
        /// </summary>
        /// <value>The associated object.</value>
        public RadGridView AssociatedObject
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
        /// Keyed by grid reference, with one behavior per grid; entries are added only by
        /// GetAttachedBehavior.
        /// </summary>
        private static Dictionary<RadGridView, AirportsDragDropBehavior> instances =
            new Dictionary<RadGridView, AirportsDragDropBehavior>();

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
            // obj must be a RadGridView, because otherwise the key is null and the dictionary
            // lookup throws.
            AirportsDragDropBehavior behavior = GetAttachedBehavior(obj as RadGridView);
            behavior.AssociatedObject = obj as RadGridView;
            if (value)
            {
                behavior.Initialize();
            }
            else
            {
                behavior.CleanUp();
            }

            // A changed value re-enters SetIsEnabled once through OnIsEnabledPropertyChanged; the
            // inner SetValue sees no change, so it ends there.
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

        private static AirportsDragDropBehavior GetAttachedBehavior(RadGridView control)
        {
            // The behavior is created on the first request for a grid and stored, so later
            // requests for the same grid return the same behavior.
            if (!instances.ContainsKey(control))
            {
                instances[control] = new AirportsDragDropBehavior();
                instances[control].AssociatedObject = control;
            }

            return instances[control];
        }

        protected virtual void Initialize()
        {
            // Each remove-then-add below, for grid handlers, row events and row drag-start
            // handlers, keeps a second enable from attaching duplicates.
            this.UnsubscribeFromDragDropEvents();
            this.SubscribeToDragDropEvents();

            this.GridViewRowHeight = 25.5;
            // Row handlers are added here and removed by CleanUp.
            this.associatedObject.RowLoaded -= this.AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded -= this.AssociatedObjectRowUnloaded;
            this.associatedObject.RowLoaded += this.AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded += this.AssociatedObjectRowUnloaded;

            // Rows already loaded before a re-enable get their drag-start handler back.
            foreach (GridViewRow row in this.associatedObject.ChildrenOfType<GridViewRow>())
            {
                DragDropManager.RemoveDragInitializeHandler(row, this.OnRowDragInitialize);
                DragDropManager.AddDragInitializeHandler(row, this.OnRowDragInitialize);
            }
        }

        private void AssociatedObjectRowUnloaded(object sender, RowUnloadedEventArgs e)
        {
            // Header, new-item and footer rows are skipped, so only data rows become drag sources.
            if (e.Row is GridViewHeaderRow || e.Row is GridViewNewRow || e.Row is GridViewFooterRow)
            {
                return;
            }

            DragDropManager.RemoveDragInitializeHandler(e.Row, this.OnRowDragInitialize);
        }

        private void AssociatedObjectRowLoaded(object sender, RowLoadedEventArgs e)
        {
            if (e.Row is GridViewHeaderRow || e.Row is GridViewNewRow || e.Row is GridViewFooterRow)
            {
                return;
            }

            // RowLoaded can fire again for the same row container, so the drag-start handler is
            // removed first and then added once.
            DragDropManager.RemoveDragInitializeHandler(e.Row, this.OnRowDragInitialize);
            DragDropManager.AddDragOverHandler(e.Row, this.OnRowDragOver);
            DragDropManager.AddDropHandler(e.Row, this.OnRowDrop);
            DragDropManager.AddDragInitializeHandler(e.Row, this.OnRowDragInitialize);
        }

        private void OnRowDragInitialize(object sender, DragInitializeEventArgs e)
        {
            // A sender that is not a GridViewRow ends the handler without setting a payload, so
            // the drag carries no airport data.
            GridViewRow gridviewRow = sender as GridViewRow;
            if (gridviewRow == null)
            {
                return;
            }

            object data = gridviewRow.Item;
            // Selecting the dragged row's item keeps the grid's selection in step with what is
            // being dragged.
            gridviewRow.ParentOfType<RadGridView>().SelectedItem = data;
            DropIndicationDetailsViewModel dropIndication = new DropIndicationDetailsViewModel();

            // The row item must be an Airport, since any other type makes this cast throw; the
            // payload's DraggedData is this same object.
            dropIndication.CurrentDraggedItem = (Airport)data;
            dropIndication.CanDrop = false;

            // The payload uses the same keys as the single-airport behavior, so code reading the
            // payload can handle a drag from either source the same way.
            IDragPayload payload = DragDropPayloadManager.GeneratePayload(null);
            payload.SetData("DraggedData", data);
            payload.SetData("DropDetails", dropIndication);
            e.Data = payload;

            e.DragVisual = new DragVisual
            {
                Content = dropIndication,
                ContentTemplate = Application.Current.Resources["DraggedAirportTemplate"] as DataTemplate
            };

            // Keeps the point where the row was grabbed under the cursor while dragging.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.All;
        }

        /// <summary>
        /// Empty: rows receive drop and drag-over events without anything happening here.
        /// </summary>
        private void OnRowDrop(object sender, DragEventArgs e)
        {
        }

        private void OnRowDragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Removes the grid-level handlers, the row load events and the drag-start handler of every
        /// row currently present; after this, no row starts a drag through this behavior.
        /// </summary>
        protected virtual void CleanUp()
        {
            this.UnsubscribeFromDragDropEvents();
            this.associatedObject.RowLoaded -= this.AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded -= this.AssociatedObjectRowUnloaded;
            foreach (GridViewRow row in this.associatedObject.ChildrenOfType<GridViewRow>())
            {
                DragDropManager.RemoveDragInitializeHandler(row, this.OnRowDragInitialize);
            }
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

        /// <summary>
        /// Handled, so the arrow cursor set here stays in place during the drag.
        /// </summary>
        protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        /// <summary>
        /// Empty overridable hooks for completion, drop, drag over and leave on the grid itself.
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

        /// <summary>
        /// A drag starting on the grid itself does nothing here; row drags are started by
        /// OnRowDragInitialize instead.
        /// </summary>
        protected void OnDragInitialize(object sender, DragInitializeEventArgs e)
        {
        }
    }
}
