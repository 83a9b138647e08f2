// Stands in for Telerik UI for WPF: Telerik.Windows.DragDrop (DragDropManager's routed events and handlers, drag payloads); handlers attach to the elements as routed event handlers, no drag engine starts drags.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.DragDrop.Behaviors;

namespace Telerik.Windows.DragDrop
{
    public delegate void DragInitializeEventHandler(object sender, DragInitializeEventArgs e);

    public delegate void DragEventHandler(object sender, DragEventArgs e);

    public delegate void GiveFeedbackEventHandler(object sender, GiveFeedbackEventArgs e);

    public delegate void DragDropCompletedEventHandler(object sender, DragDropCompletedEventArgs e);

    public class DragInitializeEventArgs : RadRoutedEventArgs
    {
        public DragDropEffects AllowedEffects { get; set; }

        public object Data { get; set; }

        public object DragVisual { get; set; }

        public Point DragVisualOffset { get; set; }

        /// <summary>Where the drag started, relative to the dragged element.</summary>
        public Point RelativeStartPoint { get; set; }
    }

    public class DragEventArgs : RadRoutedEventArgs
    {
        public object Data { get; set; }

        public DragDropEffects Effects { get; set; }

        public Point GetPosition(IInputElement relativeTo)
        {
            return Mouse.GetPosition(relativeTo);
        }
    }

    public class GiveFeedbackEventArgs : RadRoutedEventArgs
    {
        public Cursor Cursor { get; private set; }

        public void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
            Mouse.SetCursor(cursor);
        }
    }

    public class DragDropCompletedEventArgs : RadRoutedEventArgs
    {
        public DragDropEffects Effects { get; set; }
    }

    /// <summary>What is shown under the mouse while dragging.</summary>
    public class DragVisual : ContentControl
    {
    }

    public static class DragDropManager
    {
        /// <summary>
        /// Nothing in this stub raises these events, so handlers added through this class never
        /// run. Telerik raises them as a mouse drag starts, moves, drops and ends.
        /// </summary>
        public static readonly RoutedEvent DragInitializeEvent = Register<DragInitializeEventHandler>("DragInitialize");
        public static readonly RoutedEvent DragOverEvent = Register<DragEventHandler>("DragOver");
        public static readonly RoutedEvent DragLeaveEvent = Register<DragEventHandler>("DragLeave");
        public static readonly RoutedEvent DropEvent = Register<DragEventHandler>("Drop");
        public static readonly RoutedEvent GiveFeedbackEvent = Register<GiveFeedbackEventHandler>("GiveFeedback");
        public static readonly RoutedEvent DragDropCompletedEvent = Register<DragDropCompletedEventHandler>("DragDropCompleted");

        public static readonly DependencyProperty AllowCapturedDragProperty =
            DependencyProperty.RegisterAttached("AllowCapturedDrag", typeof(bool), typeof(DragDropManager));

        public static bool GetAllowCapturedDrag(DependencyObject element)
        {
            return (bool)element.GetValue(AllowCapturedDragProperty);
        }

        public static void SetAllowCapturedDrag(DependencyObject element, bool value)
        {
            element.SetValue(AllowCapturedDragProperty, value);
        }

        public static void AddDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler)
        {
            ((UIElement)element).AddHandler(DragInitializeEvent, handler);
        }

        public static void RemoveDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DragInitializeEvent, handler);
        }

        public static void AddDragOverHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).AddHandler(DragOverEvent, handler);
        }

        public static void RemoveDragOverHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DragOverEvent, handler);
        }

        public static void AddDragLeaveHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).AddHandler(DragLeaveEvent, handler);
        }

        public static void RemoveDragLeaveHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DragLeaveEvent, handler);
        }

        public static void AddDropHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).AddHandler(DropEvent, handler);
        }

        public static void RemoveDropHandler(DependencyObject element, DragEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DropEvent, handler);
        }

        public static void AddGiveFeedbackHandler(DependencyObject element, GiveFeedbackEventHandler handler)
        {
            ((UIElement)element).AddHandler(GiveFeedbackEvent, handler);
        }

        public static void RemoveGiveFeedbackHandler(DependencyObject element, GiveFeedbackEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(GiveFeedbackEvent, handler);
        }

        public static void AddDragDropCompletedHandler(DependencyObject element, DragDropCompletedEventHandler handler)
        {
            ((UIElement)element).AddHandler(DragDropCompletedEvent, handler);
        }

        public static void RemoveDragDropCompletedHandler(DependencyObject element, DragDropCompletedEventHandler handler)
        {
            ((UIElement)element).RemoveHandler(DragDropCompletedEvent, handler);
        }

        private static RoutedEvent Register<THandler>(string name)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, typeof(THandler), typeof(DragDropManager));
        }
    }

    public static class DragDropPayloadManager
    {
        public static IDragPayload GeneratePayload(object dataConverter)
        {
            // The converter is ignored here. Telerik's payload uses it to give the data in formats
            // that were not set directly.
            return new DragPayload();
        }

        /// <summary>The data stored in a payload under the format, or null.</summary>
        public static object GetDataFromObject(object draggedData, string format)
        {
            var payload = draggedData as IDragPayload;
            return payload == null ? null : payload.GetData(format);
        }

        private class DragPayload : IDragPayload
        {
            private readonly Dictionary<string, object> data = new Dictionary<string, object>();

            public void SetData(string format, object value)
            {
                data[format] = value;
            }

            public object GetData(string format)
            {
                object value;
                return data.TryGetValue(format, out value) ? value : null;
            }
        }
    }
}

namespace Telerik.Windows.DragDrop.Behaviors
{
    public interface IDragPayload
    {
        void SetData(string format, object value);

        object GetData(string format);
    }
}
