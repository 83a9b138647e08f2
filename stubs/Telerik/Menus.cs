// Stands in for Telerik UI for WPF: RadContextMenu, RadMenuItem, RadToolBar and the menu enums, on WPF's ContextMenu and MenuItem.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    public enum OverflowMode
    {
        AsNeeded,
        Always,
        Never
    }

    public enum DropPosition
    {
        Undefined,
        Before,
        Inside,
        After
    }

    /// <summary>A context menu: attached through SetContextMenu, opened by WPF on a right click.</summary>
    public class RadContextMenu : ContextMenu
    {
        public static new readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu), new PropertyMetadata(null, OnContextMenuChanged));

        private DependencyObject clickedElement;

        public event RadRoutedEventHandler Opening;

        public event RadRoutedEventHandler ItemClick;

        public double IconColumnWidth { get; set; }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        /// <summary>The element of type T the menu was opened on, or its nearest parent of that type.</summary>
        public T GetClickedElement<T>() where T : DependencyObject
        {
            return clickedElement as T ?? clickedElement.ParentOfType<T>();
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            clickedElement = Mouse.DirectlyOver as DependencyObject ?? PlacementTarget;
            var opening = new RadRoutedEventArgs(e.RoutedEvent, this);
            if (Opening != null)
            {
                Opening(this, opening);
            }

            if (opening.Handled)
            {
                IsOpen = false;
                return;
            }

            base.OnOpened(e);
        }

        internal void OnItemClick(RadMenuItem item)
        {
            if (ItemClick != null)
            {
                ItemClick(this, new RadRoutedEventArgs(MenuItem.ClickEvent, item));
            }
        }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element != null)
            {
                element.ContextMenu = e.NewValue as ContextMenu;
            }
        }
    }

    public class RadMenuItem : MenuItem
    {
        public static new readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        /// <summary>Raised with RadRoutedEventArgs, as the handlers of the code take them.</summary>
        public new event RadRoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public bool IsSeparator { get; set; }

        public bool IsSubmenuHeader
        {
            get { return HasItems; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
            ItemsControl owner = ItemsControlFromItemContainer(this);
            while (owner is MenuItem)
            {
                owner = ItemsControlFromItemContainer(owner);
            }

            var menu = owner as RadContextMenu;
            if (menu != null)
            {
                menu.OnItemClick(this);
            }
        }
    }

    public class RadToolBar : ItemsControl
    {
        /// <summary>
        /// This stub only stores the mode. Telerik's RadToolBar uses it to move items into its
        /// overflow area.
        /// </summary>
        public static readonly DependencyProperty OverflowModeProperty =
            DependencyProperty.RegisterAttached("OverflowMode", typeof(OverflowMode), typeof(RadToolBar), new PropertyMetadata(OverflowMode.AsNeeded));

        public static void SetOverflowMode(DependencyObject element, OverflowMode value)
        {
            element.SetValue(OverflowModeProperty, value);
        }

        public static OverflowMode GetOverflowMode(DependencyObject element)
        {
            return (OverflowMode)element.GetValue(OverflowModeProperty);
        }
    }

    /// <summary>The ribbon's quick access toolbar; items with overflow mode Always sit in OverflowItems.</summary>
    public class QuickAccessToolBar : ItemsControl
    {
        private readonly ObservableCollection<object> overflowItems = new ObservableCollection<object>();

        public ObservableCollection<object> OverflowItems
        {
            get { return overflowItems; }
        }
    }
}
