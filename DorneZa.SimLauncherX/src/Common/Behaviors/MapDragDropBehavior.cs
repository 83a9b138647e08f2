/*
 * Enables drag-and-drop onto a Telerik RadMap through an attached IsEnabled property, using the
 * same per-map instance lookup and handler hooking as the generic behavior. The payload is read
 * from two entries: "DraggedData" holds the item, and "DropDetails" holds a
 * DropIndicationDetailsViewModel that drives the drop hint. OnDragOver accepts flight plans and
 * placemarks and fills in the hint, and OnDragLeave clears it. OnDrop shows a current flight plan
 * on the map through a messenger message, or moves a placemark to the drop point and requests a
 * save.
 */
namespace DorneZa.SimLauncherX.Common.Behaviors
{
    using GalaSoft.MvvmLight.Messaging;
    using DorneZa.SimLauncherX.Messages;
    using DorneZa.SimLauncherX.Model;
    using DorneZa.SimLauncherX.Model.Common;
    using DorneZa.SimLauncherX.ViewModel;
    using DorneZa.Utilities;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.Map;
    using Telerik.Windows.DragDrop;
    using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
    using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;
    using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;

    public class MapDragDropBehavior
    {
        private RadMap associatedObject;
        /// <summary>
        /// There is one behavior per map, and it is kept after disabling, so a later enable reuses
        /// it.
        /// </summary>
        private static Dictionary<RadMap, MapDragDropBehavior> instances;

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(MapDragDropBehavior), new PropertyMetadata(OnIsEnabledPropertyChanged));

        public RadMap AssociatedObject
        {
            set
            {
                this.associatedObject = value;
            }

            get
            {
                return this.associatedObject;
            }
        }

        static MapDragDropBehavior()
        {
            instances = new Dictionary<RadMap, MapDragDropBehavior>();
        }

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// obj must be a RadMap. A direct call sets up twice, once here and once through the change
        /// callback raised by SetValue; Initialize tolerates this by unhooking first.
        /// </summary>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            MapDragDropBehavior behavior = GetAttachedBehavior(obj as RadMap);
            behavior.AssociatedObject = obj as RadMap;

            if (value)
                behavior.Initialize();
            else
                behavior.CleanUp();

            obj.SetValue(IsEnabledProperty, value);
        }

        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            MapDragDropBehavior.SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        private static MapDragDropBehavior GetAttachedBehavior(RadMap control)
        {
            if (!instances.ContainsKey(control))
            {
                instances[control] = new MapDragDropBehavior();
                instances[control].AssociatedObject = control;
            }

            return instances[control];
        }

        /// <summary>
        /// Unhooking first keeps exactly one set of handlers when this runs twice for the same map.
        /// </summary>
        protected virtual void Initialize()
        {
            this.UnsubscribeFromDragDropEvents();
            this.SubscribeToDragDropEvents();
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

        protected virtual void OnDragInitialize(object sender, DragInitializeEventArgs e)
        {
        }

        protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {            
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        protected void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
        {            
        }

        protected void OnDrop(object sender, DragEventArgs e)
        {
            object data = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData");
            object detailsData = DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails");

            // Both payload entries are required; if either is missing the event is left unhandled
            // and nothing changes.
            if (detailsData is DropIndicationDetailsViewModel && data != null)
            {
                // OnDragOver sets None for unsupported items. That skips the action here, but the
                // event is still marked handled.
                if (e.Effects != DragDropEffects.None)
                {
                    // A flight plan that is not current is accepted during the drag but does
                    // nothing on drop.
                    if (data is FlightPlan && ((FlightPlan)data).IsCurrent)
                    {
                        Messenger.Default.Send(new ShowFlightPlanOnMapMessage(this, FlightPlanTypes.Selected, true));
                    }

                    else if (data is Placemark)
                    {
                        // The drop point is taken relative to the map, converted to geographic
                        // coordinates, and then converted to the model's GeoLocation before being
                        // stored on the placemark.
                        Point clickPoint = e.GetPosition(this.AssociatedObject);
                        Location clickLocation = Location.GetCoordinates(this.AssociatedObject, clickPoint);
                        ((Placemark)data).Location = (GeoLocation)clickLocation;
                        // Sent after the location is changed, so receivers see the moved
                        // placemark.
                        Messenger.Default.Send(new SavePlacemarksMessage(this));
                    }
                }

                e.Handled = true;
            }
        }

        protected void OnDragOver(object sender, DragEventArgs e)
        {
            var data = DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData");
            // A missing or different details object makes this null, and the drop is refused.
            DropIndicationDetailsViewModel detailsData = DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") as DropIndicationDetailsViewModel;
            if (detailsData == null)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            // Set before the item check, so the map is recorded as the target even when the item
            // is refused.
            detailsData.CurrentDraggedOverItem = this.AssociatedObject;
            detailsData.CurrentDropPosition = DropPosition.Inside;

            // Only FlightPlan and Placemark items are accepted. Anything else, including a null
            // item, gets None, which OnDrop then ignores.
            if (data == null || (!(data is FlightPlan) && !(data is Placemark)))
            {
                e.Effects = DragDropEffects.None;
                detailsData.CanDrop = false;
                detailsData.DropText = string.Empty;
            }
            else
            {
                e.Effects = DragDropEffects.All;
                detailsData.CanDrop = true;
                // For example, a flight plan shows "Show on map", while a placemark is accepted
                // with no text.
                detailsData.DropText = data is FlightPlan ? "Show on map" : string.Empty;
            }

            e.Handled = true;
        }

        protected void OnDragLeave(object sender, DragEventArgs e)
        {
            // Drags of anything but a flight plan lose their effect on leaving the map, while a
            // flight plan keeps whatever OnDragOver set.
            if (!(DragDropPayloadManager.GetDataFromObject(e.Data, "DraggedData") is FlightPlan))
                e.Effects = DragDropEffects.None;

            DropIndicationDetailsViewModel detailsData = DragDropPayloadManager.GetDataFromObject(e.Data, "DropDetails") as DropIndicationDetailsViewModel;
            // Without the details view model there is no hint to reset, and the event stays
            // unhandled.
            if (detailsData == null)
                return;

            // Clears every hint field that OnDragOver set, returning the hint to its no-target
            // state.
            detailsData.CurrentDraggedOverItem = null;
            detailsData.CurrentDropPosition = DropPosition.Undefined;
            detailsData.CanDrop = false;
            detailsData.DropText = string.Empty;

            e.Handled = true;
        }
    }
}
