/*
 * Turns a RadGridView of Runway rows into a drag source through the attached IsEnabled property. A
 * static dictionary keeps one behavior instance per grid. Enabling calls Initialize, which hooks
 * grid-level drag events and the grid's RowLoaded/RowUnloaded events so that each realized data
 * row gets a drag-start handler. Disabling calls CleanUp, which detaches them. Starting a drag on
 * a row selects that row and packs its item and a DropIndicationDetailsViewModel into a payload
 * under fixed keys, with a templated drag visual that shows the details.
 */
using GalaSoft.MvvmLight.Ioc;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.ViewModel;
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class RunwaysDragDropBehavior
    {
        public double GridViewRowHeight { get; set; }

        /// <summary>
        /// The property is registered with a change callback, so setting it from XAML or code
        /// reaches SetIsEnabled through OnIsEnabledPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
         DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(RunwaysDragDropBehavior),
             new PropertyMetadata(OnIsEnabledPropertyChanged));

        #region interaction logic

        RadGridView associatedObject;
        public RadGridView AssociatedObject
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

        /// <summary>
        /// Holds one behavior per grid, keyed by grid reference and added on first use by
        /// GetAttachedBehavior. Enabling the same grid again reuses its instance and therefore the
        /// same handler delegates, which is what lets the Remove calls find the handlers that were
        /// added earlier.
        /// </summary>
        private static Dictionary<RadGridView, RunwaysDragDropBehavior> instances = new Dictionary<RadGridView, RunwaysDragDropBehavior>();
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// obj must be a RadGridView; any other type produces a null key, which the dictionary
        /// lookup rejects with an ArgumentNullException. Initialize or CleanUp runs before the
        /// value is stored.
        /// </summary>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            RunwaysDragDropBehavior behavior = GetAttachedBehavior(obj as RadGridView);

            behavior.associatedObject = obj as RadGridView;

            if (value)
            {
                behavior.Initialize();
            }
            else
            {
                behavior.CleanUp();
            }

            // When this is reached from the change callback, the property already holds value, so
            // this store raises no second notification. A direct call with a new value runs
            // Initialize or CleanUp here and then once more through the callback.
            obj.SetValue(IsEnabledProperty, value);
        }

        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        static RunwaysDragDropBehavior()
        {
        }

        private static RunwaysDragDropBehavior GetAttachedBehavior(RadGridView control)
        {
            if (!instances.ContainsKey(control))
            {
                instances[control] = new RunwaysDragDropBehavior();
                instances[control].AssociatedObject = control;
            }
            return instances[control];
        }

        protected virtual void Initialize()
        {
            // Removing before adding leaves exactly one set of grid-level drag handlers, even when
            // Initialize runs again without a CleanUp in between.
            this.UnsubscribeFromDragDropEvents();
            this.SubscribeToDragDropEvents();
            
            this.GridViewRowHeight = 25.5;



            // These row events are added on every enable, so enabling twice without a CleanUp
            // in between runs each row handler twice.
            this.associatedObject.RowLoaded += AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded += AssociatedObjectRowUnloaded;

            // Rows already loaded before a re-enable get their drag-start handler back.
            foreach (var row in this.associatedObject.ChildrenOfType<GridViewRow>())
            {
                DragDropManager.RemoveDragInitializeHandler(row, OnRowDragInitialize);
                DragDropManager.AddDragInitializeHandler(row, OnRowDragInitialize);
            }
        }

        /// <summary>
        /// Drops the drag-start handler when the grid unloads a data row, using the same
        /// header/new/footer filter as AssociatedObjectRowLoaded.
        /// </summary>
        private void AssociatedObjectRowUnloaded(object sender, RowUnloadedEventArgs e)
        {
            if(e.Row is GridViewHeaderRow ||e.Row is GridViewNewRow || e.Row is GridViewFooterRow)
            {
                return;
            }

            DragDropManager.RemoveDragInitializeHandler(e.Row, OnRowDragInitialize);
        }

        private void AssociatedObjectRowLoaded(object sender, RowLoadedEventArgs e)
        {
            // Header, new-item and footer rows are skipped, so only data rows become drag sources
            // and receive the row-level drag-over and drop handlers.
            if (e.Row is GridViewHeaderRow || e.Row is GridViewNewRow || e.Row is GridViewFooterRow)
            {
                return;
            }

            // Removing first means a row that loads again ends up with only one drag-start
            // handler.
            DragDropManager.RemoveDragInitializeHandler(e.Row, OnRowDragInitialize);

            DragDropManager.AddDragOverHandler(e.Row, OnRowDragOver);
            DragDropManager.AddDropHandler(e.Row, OnRowDrop);

            DragDropManager.AddDragInitializeHandler(e.Row, OnRowDragInitialize);
        }

        /// <summary>
        /// Starts a drag from a data row. The row's item must be a Runway, because the cast below
        /// throws for any other type.
        /// </summary>
        private void OnRowDragInitialize(object sender, DragInitializeEventArgs e)
        {
            GridViewRow sourceRow = sender as GridViewRow;
            if (sourceRow == null)
            {
                return;
            }

            object draggedData = sourceRow.Item;

            //set grid SelectedItem too ...
            var parentGridView = sourceRow.ParentOfType<RadGridView>();
            // Selecting the dragged item moves the grid's selection onto the row being dragged,
            // even if that row was not selected before.
            parentGridView.SelectedItem = draggedData;

            //build DropDetails
            var dropDetails = new DropIndicationDetailsViewModel();

            dropDetails.CurrentDraggedItem = (Runway)draggedData;
            dropDetails.CanDrop = false;

            //build payload
            IDragPayload payload = DragDropPayloadManager.GeneratePayload(null);
            // Receivers find the dragged Runway under "DraggedData" and the details object under
            // "DropDetails", so both key strings must match on the reading side.
            payload.SetData("DraggedData", draggedData);
            payload.SetData("DropDetails", dropDetails);

            e.Data = payload;

            //set drag visual stuff
            e.DragVisual = new DragVisual
            {
                Content = dropDetails,
                ContentTemplate = Application.Current.Resources["DraggedRunwayTemplate"] as DataTemplate
            };

            // Offsetting by the start point keeps the grab point under the cursor, instead of
            // placing the visual's top-left corner at the cursor.
            e.DragVisualOffset = e.RelativeStartPoint;
            e.AllowedEffects = System.Windows.DragDropEffects.All;
        }
        private void OnRowDrop(object sender, DragEventArgs e)
        {
           
        }

        private void OnRowDragOver(object sender, DragEventArgs e)
        {
           
        }

        /// <summary>
        /// Detaches the grid-level and row handlers; this instance's dictionary entry remains.
        /// </summary>
        protected virtual void CleanUp()
        {
            // Undoes Initialize in the same order: grid-level handlers first, then the row events,
            // then the handlers on every row still realized, including the DragOver and Drop
            // handlers that AssociatedObjectRowLoaded added.
            this.UnsubscribeFromDragDropEvents();

            this.associatedObject.RowLoaded -= AssociatedObjectRowLoaded;
            this.associatedObject.RowUnloaded -= AssociatedObjectRowUnloaded;

            foreach (var row in this.associatedObject.ChildrenOfType<GridViewRow>())
            {
                DragDropManager.RemoveDragInitializeHandler(row, OnRowDragInitialize);
                DragDropManager.RemoveDragOverHandler(row, OnRowDragOver);
                DragDropManager.RemoveDropHandler(row, OnRowDrop);
            }
        }

        /// <summary>
        /// Attaches six grid-level handlers. UnsubscribeFromDragDropEvents removes the same six, so
        /// the two methods must be changed together.
        /// </summary>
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
        /// Forces the arrow cursor for the whole drag; marking the event handled keeps the default
        /// drag-effect cursor from replacing it.
        /// </summary>
        protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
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

       
        #endregion
    }

  

    
}
