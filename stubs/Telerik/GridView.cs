// Stands in for Telerik UI for WPF: RadGridView, its columns, rows, cells and event arguments; the grid applies its filter and sort descriptors to its items and makes a GridViewRow per item, nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public enum SortingState
    {
        None,
        Ascending,
        Descending
    }

    public class GridViewColumn : FrameworkContentElement
    {
        private string uniqueName;

        public object Header { get; set; }

        public SortingState SortingState { get; set; }

        /// <summary>The editor of the column's cells; kept, nothing is drawn.</summary>
        public DataTemplate CellEditTemplate { get; set; }

        public virtual string UniqueName
        {
            get { return uniqueName; }
            set { uniqueName = value; }
        }
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }

        /// <summary>Set or else the path of DataMemberBinding.</summary>
        public override string UniqueName
        {
            get { return base.UniqueName ?? (DataMemberBinding != null && DataMemberBinding.Path != null ? DataMemberBinding.Path.Path : null); }
            set { base.UniqueName = value; }
        }
    }

    public class RadGridView : GridViewDataControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(RadGridView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(object), typeof(RadGridView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly ObservableCollection<GridViewColumn> columns = new ObservableCollection<GridViewColumn>();
        private readonly FilterDescriptorCollection filterDescriptors = new FilterDescriptorCollection();
        private readonly ObservableCollection<SortDescriptor> sortDescriptors = new ObservableCollection<SortDescriptor>();

        public RadGridView()
        {
            filterDescriptors.Changed += (s, e) => ApplyFilterDescriptors();
            sortDescriptors.CollectionChanged += (s, e) => ApplySortDescriptors();
        }

        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        /// <summary>
        /// This stub never raises CellValidating, CellEditEnded, Deleting, Sorting, Sorted or
        /// DistinctValuesLoading. Telerik raises them as the user edits, deletes, sorts and
        /// filters.
        /// </summary>
        public event EventHandler<GridViewCellValidatingEventArgs> CellValidating;

        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;

        public event EventHandler<GridViewRowEditEndedEventArgs> RowEditEnded;

        public event EventHandler<GridViewBeginningEditRoutedEventArgs> BeginningEdit;

        public event EventHandler<GridViewDeletingEventArgs> Deleting;

        public event EventHandler<GridViewSortingEventArgs> Sorting;

        public event EventHandler<GridViewSortedEventArgs> Sorted;

        public event EventHandler<GridViewFilteredEventArgs> Filtered;

        public event EventHandler<GridViewDistinctValuesLoadingEventArgs> DistinctValuesLoading;

        public event EventHandler<EventArgs> DataLoaded;

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public event EventHandler<RowUnloadedEventArgs> RowUnloaded;

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public ObservableCollection<GridViewColumn> Columns
        {
            get { return columns; }
        }

        public FilterDescriptorCollection FilterDescriptors
        {
            get { return filterDescriptors; }
        }

        public ObservableCollection<SortDescriptor> SortDescriptors
        {
            get { return sortDescriptors; }
        }

        /// <summary>Gives the commands the grid runs for a key pressed on it.</summary>
        public IKeyboardCommandProvider KeyboardCommandProvider { get; set; }

        /// <summary>The content of a row's details; kept, nothing is drawn.</summary>
        public DataTemplate RowDetailsTemplate { get; set; }

        /// <summary>When a row's details show; kept, nothing is drawn.</summary>
        public GridViewRowDetailsVisibilityMode RowDetailsVisibilityMode { get; set; }

        /// <summary>The style of the grid's rows; kept, nothing applies it.</summary>
        public Style RowStyle { get; set; }

        /// <summary>Chooses the style of each row; kept, nothing applies it.</summary>
        public StyleSelector RowStyleSelector { get; set; }

        /// <summary>Starts editing the current row unless a BeginningEdit handler cancels.</summary>
        public bool BeginEdit()
        {
            var args = new GridViewBeginningEditRoutedEventArgs { Row = ItemContainerGenerator.ContainerFromItem(SelectedItem) as GridViewRow };
            if (BeginningEdit != null)
            {
                BeginningEdit(this, args);
            }

            return !args.Cancel;
        }

        /// <summary>Ends editing; values are written to the items by their bindings, so this reports a commit.</summary>
        public bool CommitEdit()
        {
            // Telerik validates the edited row before committing and returns false when validation
            // fails. This stub validates nothing, always reports Commit and always returns true.
            if (RowEditEnded != null)
            {
                RowEditEnded(this, new GridViewRowEditEndedEventArgs { EditAction = GridViewEditAction.Commit });
            }

            return true;
        }

        public void Rebind()
        {
            Items.Refresh();
        }

        public void ScrollIntoView(object item)
        {
            ScrollIntoView(item, null);
        }

        public void ScrollIntoView(object item, GridViewColumn column)
        {
            var row = ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            if (row != null)
            {
                row.BringIntoView();
            }
        }

        public void ScrollIntoViewAsync(object item)
        {
            ScrollIntoViewAsync(item, null);
        }

        /// <summary>Brings the item's row into view, then hands the row to the callback.</summary>
        public void ScrollIntoViewAsync(object item, Action<FrameworkElement> scrollFinishedCallback)
        {
            // This runs at once here, and the callback is skipped when the item has no row.
            // Telerik calls it only after the scroll has finished.
            ScrollIntoView(item);
            var row = ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            if (row != null && scrollFinishedCallback != null)
            {
                scrollFinishedCallback(row);
            }
        }

        /// <summary>The distinct values of the column's member over the shown items (filtered) or all items.</summary>
        public IEnumerable GetDistinctValues(GridViewColumn column, bool filter, int? maximumValueCount)
        {
            IEnumerable<object> source = filter ? Items.Cast<object>() : (ItemsSource ?? Items).Cast<object>();
            IEnumerable<object> values = source.Select(item => DescriptorEvaluator.ReadMember(item, column.UniqueName)).Distinct();
            return (maximumValueCount.HasValue ? values.Take(maximumValueCount.Value) : values).ToList();
        }

        /// <summary>The shown items as comma separated values, one line a row, headed by the column headers.</summary>
        public string ToCsv()
        {
            var csv = new StringBuilder();
            csv.AppendLine(string.Join(",", columns.Select(c => Quote(c.Header ?? c.UniqueName))));
            foreach (object item in Items)
            {
                csv.AppendLine(string.Join(",", columns.Select(c => Quote(DescriptorEvaluator.ReadMember(item, c.UniqueName)))));
            }

            return csv.ToString();
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ApplySortDescriptors();
            if (DataLoaded != null)
            {
                DataLoaded(this, EventArgs.Empty);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (KeyboardCommandProvider == null)
            {
                return;
            }

            foreach (ICommand command in KeyboardCommandProvider.ProvideCommandsForKey(e.Key))
            {
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                    e.Handled = true;
                }
            }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (RowLoaded != null)
            {
                RowLoaded(this, new RowLoadedEventArgs((GridViewRowItem)element));
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            if (RowUnloaded != null)
            {
                RowUnloaded(this, new RowUnloadedEventArgs((GridViewRowItem)element));
            }
        }

        private static string Quote(object value)
        {
            string text = Convert.ToString(value) ?? string.Empty;
            return text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (RadGridView)d;
            if (grid.SelectionChanged != null)
            {
                var removed = e.OldValue == null ? new List<object>() : new List<object> { e.OldValue };
                var added = e.NewValue == null ? new List<object>() : new List<object> { e.NewValue };
                grid.SelectionChanged(grid, new SelectionChangeEventArgs(removed, added) { RoutedEvent = SelectionChangeEventArgs.SelectionChangedEvent, Source = grid });
            }
        }

        private void ApplyFilterDescriptors()
        {
            Predicate<object> passes = null;
            if (filterDescriptors.Count > 0)
            {
                Func<object, bool> test = DescriptorEvaluator.CreatePredicate(filterDescriptors.ToList(), null);
                passes = item => test(item);
            }

            Items.Filter = passes;
            if (Filtered != null)
            {
                Filtered(this, new GridViewFilteredEventArgs());
            }
        }

        private void ApplySortDescriptors()
        {
            Items.SortDescriptions.Clear();
            foreach (SortDescriptor sort in sortDescriptors)
            {
                Items.SortDescriptions.Add(new SortDescription(sort.Member, sort.SortDirection));
            }
        }
    }

    public class SelectionChangeEventArgs : RadRoutedEventArgs
    {
        internal static readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(EventHandler<SelectionChangeEventArgs>), typeof(SelectionChangeEventArgs));

        public SelectionChangeEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = new ReadOnlyCollection<object>(removedItems);
            AddedItems = new ReadOnlyCollection<object>(addedItems);
        }

        public IList<object> RemovedItems { get; private set; }

        public IList<object> AddedItems { get; private set; }
    }

    public class GridViewCellValidatingEventArgs : RadRoutedEventArgs
    {
        public GridViewCellValidatingEventArgs()
        {
            IsValid = true;
        }

        public GridViewCell Cell { get; set; }

        public GridViewRowItem Row { get; set; }

        public FrameworkElement EditingElement { get; set; }

        public object OldValue { get; set; }

        public object NewValue { get; set; }

        public bool IsValid { get; set; }

        public object ErrorMessage { get; set; }
    }

    public class GridViewCellEditEndedEventArgs : RadRoutedEventArgs
    {
        public GridViewCell Cell { get; set; }
    }

    public class GridViewRowEditEndedEventArgs : RadRoutedEventArgs
    {
        public GridViewEditAction EditAction { get; set; }
    }

    public class GridViewBeginningEditRoutedEventArgs : RadRoutedEventArgs
    {
        public bool Cancel { get; set; }

        public GridViewRowItem Row { get; set; }
    }

    public class GridViewDeletingEventArgs : RadRoutedEventArgs
    {
        public GridViewDeletingEventArgs(IEnumerable<object> items)
        {
            Items = items;
        }

        public bool Cancel { get; set; }

        public IEnumerable<object> Items { get; private set; }
    }

    public class GridViewSortingEventArgs : RadRoutedEventArgs
    {
        public bool Cancel { get; set; }

        public GridViewColumn Column { get; set; }

        public GridViewDataControl DataControl { get; set; }

        public bool IsMultipleColumnSorting { get; set; }

        public SortingState OldSortingState { get; set; }

        public SortingState NewSortingState { get; set; }
    }

    public class GridViewSortedEventArgs : RadRoutedEventArgs
    {
        public GridViewColumn Column { get; set; }
    }

    public class GridViewFilteredEventArgs : RadRoutedEventArgs
    {
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public enum GridViewEditAction
    {
        Commit,
        Cancel
    }

    public enum GridViewRowDetailsVisibilityMode
    {
        Collapsed,
        Visible,
        VisibleWhenSelected
    }

    public interface IKeyboardCommandProvider
    {
        IEnumerable<ICommand> ProvideCommandsForKey(Key key);
    }

    /// <summary>Gives no commands; derived providers add theirs.</summary>
    public class DefaultKeyboardCommandProvider : IKeyboardCommandProvider
    {
        public DefaultKeyboardCommandProvider(GridViewDataControl grid)
        {
            Grid = grid;
        }

        protected GridViewDataControl Grid { get; private set; }

        /// <summary>
        /// Telerik's default provider gives commands for keys such as Enter, F2 and Delete. This
        /// stub gives none for any key, so the grid acts on no key unless a derived provider adds
        /// commands.
        /// </summary>
        public virtual IEnumerable<ICommand> ProvideCommandsForKey(Key key)
        {
            return new List<ICommand>();
        }
    }

    /// <summary>The items control under RadGridView; each item gets a GridViewRow.</summary>
    public class GridViewDataControl : ItemsControl
    {
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is GridViewRow;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((GridViewRowItem)element).Item = item;
        }
    }

    public class GridViewRowItem : Control
    {
        private readonly List<GridViewCellBase> cells = new List<GridViewCellBase>();

        public object Item { get; internal set; }

        public IList<GridViewCellBase> Cells
        {
            get { return cells; }
        }
    }

    public class GridViewRow : GridViewRowItem
    {
        public static readonly DependencyProperty DetailsVisibilityProperty =
            DependencyProperty.Register("DetailsVisibility", typeof(Visibility?), typeof(GridViewRow));

        public Visibility? DetailsVisibility
        {
            get { return (Visibility?)GetValue(DetailsVisibilityProperty); }
            set { SetValue(DetailsVisibilityProperty, value); }
        }
    }

    public class GridViewHeaderRow : GridViewRowItem
    {
    }

    public class GridViewFooterRow : GridViewRowItem
    {
    }

    public class GridViewNewRow : GridViewRowItem
    {
    }

    public class GridViewCellBase : ContentControl
    {
        public GridViewColumn Column { get; set; }
    }

    public class GridViewCell : GridViewCellBase
    {
        public bool IsCurrent { get; set; }
    }

    public class DetailsPresenter : ContentControl
    {
    }

    public class GridViewScrollViewer : ScrollViewer
    {
    }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; private set; }
    }

    public class RowUnloadedEventArgs : EventArgs
    {
        public RowUnloadedEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; private set; }
    }

    public class GridViewDistinctValuesLoadingEventArgs : EventArgs
    {
        public GridViewColumn Column { get; set; }

        public IEnumerable ItemsSource { get; set; }
    }
}
