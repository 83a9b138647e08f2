/*
 * Adds drag-start support to a RadGridView of parkings through an IsEnabled attached property.
 * Setting the property finds or creates one behavior object per grid in a static map. It then
 * either subscribes that object (Initialize) or unsubscribes it (CleanUp). While enabled, each
 * data row gets its own drag-start handler as it loads and loses it as it unloads. Rows already on
 * screen when Initialize runs are covered by a pass over the grid's current rows. Starting a drag
 * selects the row's item and packs it, with a drop-details view model, into the drag payload and
 * the drag visual.
 */
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.ViewModel;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class ParkingsDragDropBehavior
    {
        /// <summary>
        /// The grid this behavior is bound to. GetAttachedBehavior sets it, and SetIsEnabled sets
        /// it again before Initialize or CleanUp use it.
        /// </summary>
        RadGridView associatedObject;
        /// <summary>
        /// Static map keyed by grid, so later calls for the same grid find the same behavior
        /// object. That lets the Remove calls in CleanUp match the exact handlers Initialize added.
        /// </summary>
        static Dictionary<RadGridView, ParkingsDragDropBehavior> instances = new Dictionary<RadGridView, ParkingsDragDropBehavior>();
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ParkingsDragDropBehavior),
            new PropertyMetadata(OnIsEnabledPropertyChanged));

        public double GridViewRowHeight { get; set; }

        public RadGridView AssociatedObject
        {
            get { return associatedObject; }
            set { associatedObject = value; }
        }

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Runs Initialize or CleanUp before the value is stored. The grid is the dictionary key,
        /// so obj must be a RadGridView.
        /// </summary>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            ParkingsDragDropBehavior behavior = GetAttachedBehavior(obj as RadGridView);
            behavior.AssociatedObject = obj as RadGridView;
            if (value)
            {
                behavior.Initialize();
            }
            else
            {
                behavior.CleanUp();
            }

            // When this is reached from OnIsEnabledPropertyChanged, the stored value already
            // equals value. WPF then raises no second change, so the callback does not loop.
            obj.SetValue(IsEnabledProperty, value);
        }

        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Sends values set in XAML through SetIsEnabled, so the behavior is wired up even when
            // the static setter is not called directly.
            SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        /// <summary>
        /// Creates the behavior on the first request for a grid and returns the cached one
        /// afterwards.
        /// </summary>
        static ParkingsDragDropBehavior GetAttachedBehavior(RadGridView control)
        {
            if (!instances.ContainsKey(control))
            {
                instances[control] = new ParkingsDragDropBehavior();
                instances[control].AssociatedObject = control;
            }
            return instances[control];
        }

        protected virtual void Initialize()
        {
            // Removing before adding means calling Initialize twice still leaves each grid-level
            // handler subscribed only once.
            UnsubscribeFromDragDropEvents();
            this.SubscribeToDragDropEvents();
            this.GridViewRowHeight = 25.5;
            // Row handlers are added here and removed by CleanUp.
            this.associatedObject.RowLoaded -= AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded -= AssociatedObjectRowUnloaded;
            this.associatedObject.RowLoaded += AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded += AssociatedObjectRowUnloaded;

            // Rows already loaded before a re-enable get their drag-start handler back.
            foreach (GridViewRow row in this.associatedObject.ChildrenOfType<GridViewRow>())
            {
                DragDropManager.RemoveDragInitializeHandler(row, this.OnRowDragInitialize);
                DragDropManager.AddDragInitializeHandler(row, this.OnRowDragInitialize);
            }
        }

        void AssociatedObjectRowUnloaded(object sender, RowUnloadedEventArgs e)
        {
            // Header, new-item and footer rows hold no parking, so they are skipped.
            if (e.Row is GridViewHeaderRow || e.Row is GridViewNewRow || e.Row is GridViewFooterRow)
            {
                return;
            }

            DragDropManager.RemoveDragInitializeHandler(e.Row, this.OnRowDragInitialize);
        }

        void AssociatedObjectRowLoaded(object sender, RowLoadedEventArgs e)
        {
            if (e.Row is GridViewHeaderRow || e.Row is GridViewNewRow || e.Row is GridViewFooterRow)
            {
                return;
            }

            // The drag-start handler is removed before it is added, so a row that loads again
            // keeps a single copy.
            DragDropManager.RemoveDragInitializeHandler(e.Row, this.OnRowDragInitialize);
            DragDropManager.AddDragOverHandler(e.Row, this.OnRowDragOver);
            DragDropManager.AddDropHandler(e.Row, this.OnRowDrop);
            DragDropManager.AddDragInitializeHandler(e.Row, this.OnRowDragInitialize);
        }

        void OnRowDragInitialize(object sender, DragInitializeEventArgs e)
        {
            // Only a GridViewRow can start a drag; other senders are ignored.
            GridViewRow row = sender as GridViewRow;
            if (row == null)
            {
                return;
            }

            object item = row.Item;

            RadGridView grid = row.ParentOfType<RadGridView>();
            // Selecting the dragged item makes the grid's selection follow the drag.
            grid.SelectedItem = item;

            // The item is cast to Parking, so the grid's rows must hold Parking instances or the
            // cast throws. CanDrop starts false.
            DropIndicationDetailsViewModel dropDetails =
                new DropIndicationDetailsViewModel()
                {
                    CurrentDraggedItem = (Parking)item,
                    CanDrop = false
                };

            // The item is stored under "DraggedData" and the details under "DropDetails". A drop
            // target must use these same keys to read them back.
            var payload = DragDropPayloadManager.GeneratePayload(null);
            payload.SetData("DraggedData", item);
            payload.SetData("DropDetails", dropDetails);

            e.Data = payload;
            // The visual shows the drop details through the application resource
            // "DraggedParkingTemplate". If that key is absent, the cast gives a null template.
            e.DragVisual = new DragVisual()
            {
                Content = dropDetails,
                ContentTemplate = Application.Current.Resources["DraggedParkingTemplate"] as DataTemplate
            };

            // Offsetting by the start point keeps the visual anchored where the pointer first
            // grabbed the row.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = DragDropEffects.All;
        }

        void OnRowDrop(object sender, DragEventArgs e)
        {
        }

        void OnRowDragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Mirrors Initialize: it drops the grid-level handlers and stops reacting to row loads. It
        /// also strips drag start from rows currently present.
        /// </summary>
        protected virtual void CleanUp()
        {
            UnsubscribeFromDragDropEvents();
            this.associatedObject.RowLoaded -= AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded -= AssociatedObjectRowUnloaded;
            foreach (GridViewRow row in this.associatedObject.ChildrenOfType<GridViewRow>())
            {
                DragDropManager.RemoveDragInitializeHandler(row, this.OnRowDragInitialize);
            }
        }

        void SubscribeToDragDropEvents()
        {
            DragDropManager.AddDragInitializeHandler(this.AssociatedObject, this.OnDragInitialize);
            DragDropManager.AddGiveFeedbackHandler(this.AssociatedObject, this.OnGiveFeedback);
            DragDropManager.AddDropHandler(this.AssociatedObject, this.OnDrop);
            DragDropManager.AddDragDropCompletedHandler(this.AssociatedObject, this.OnDragDropCompleted);
            DragDropManager.AddDragOverHandler(this.AssociatedObject, this.OnDragOver);
            DragDropManager.AddDragLeaveHandler(this.AssociatedObject, this.OnDragLeave);
        }

        void UnsubscribeFromDragDropEvents()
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
            // Shows an arrow cursor for the whole drag. Marking the event handled keeps the
            // default effect cursors from replacing it.
            e.SetCursor(System.Windows.Input.Cursors.Arrow);
            e.Handled = true;
        }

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
        }

    }
}
