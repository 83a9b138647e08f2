// Stands in for Telerik UI for WPF: RadTabControl, RadTabItem, RadTileView, RadTileList and the tile types; they keep their items and selection, nothing is drawn.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public enum TileViewItemState
    {
        Restored,
        Maximized,
        Minimized
    }

    public enum TileType
    {
        Single,
        Double,
        Quadruple
    }

    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, System.Collections.IList removedItems, System.Collections.IList addedItems)
            : base(routedEvent, removedItems, addedItems)
        {
        }
    }

    public class RadTabItem : HeaderedContentControl
    {
    }

    /// <summary>A tab control; the first tab is selected once there is one.</summary>
    public class RadTabControl : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(RadTabControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public event EventHandler<RadSelectionChangedEventArgs> SelectionChanged;

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedItem == null && Items.Count > 0)
            {
                SelectedItem = Items[0];
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tabControl = (RadTabControl)d;
            if (tabControl.SelectionChanged != null)
            {
                var removed = e.OldValue == null ? new object[0] : new[] { e.OldValue };
                var added = e.NewValue == null ? new object[0] : new[] { e.NewValue };
                tabControl.SelectionChanged(tabControl, new RadSelectionChangedEventArgs(Selector.SelectionChangedEvent, removed, added));
            }
        }
    }

    public class RadTileView : Selector
    {
        /// <summary>Chooses the template of a tile's content; kept, nothing applies it.</summary>
        public DataTemplateSelector ContentTemplateSelector { get; set; }

        /// <summary>Brings the container of the given item into view.</summary>
        public void BringIntoView(object item)
        {
            var container = ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            if (container != null)
            {
                container.BringIntoView();
            }
        }
    }

    /// <summary>A list of tiles: each item's container is a Tile.</summary>
    public class RadTileList : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new Tile();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is Tile;
        }
    }

    public class Tile : ListBoxItem
    {
        public static readonly DependencyProperty DisplayIndexProperty =
            DependencyProperty.Register("DisplayIndex", typeof(int?), typeof(Tile));

        public static readonly DependencyProperty TileTypeProperty =
            DependencyProperty.Register("TileType", typeof(TileType), typeof(Tile));

        public int? DisplayIndex
        {
            get { return (int?)GetValue(DisplayIndexProperty); }
            set { SetValue(DisplayIndexProperty, value); }
        }

        public TileType TileType
        {
            get { return (TileType)GetValue(TileTypeProperty); }
            set { SetValue(TileTypeProperty, value); }
        }
    }
}
