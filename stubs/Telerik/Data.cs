// Stands in for Telerik UI for WPF: Telerik.Windows.Data (QueryableCollectionView, sort and filter descriptors, aggregate functions); the view filters and sorts its source for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace Telerik.Windows.Data
{
    public interface IFilterDescriptor : INotifyPropertyChanged
    {
        /// <summary>A boolean expression telling whether the item the parameter stands for passes the filter.</summary>
        Expression CreateFilterExpression(Expression instance);
    }

    public abstract class FilterDescriptorBase : IFilterDescriptor
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Expression CreateFilterExpression(Expression instance)
        {
            return CreateFilterExpression((ParameterExpression)instance);
        }

        protected abstract Expression CreateFilterExpression(ParameterExpression parameterExpression);

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>Filter descriptors; Changed tells of any change to the collection or to a descriptor in it.</summary>
    public class FilterDescriptorCollection : ObservableCollection<IFilterDescriptor>
    {
        public event EventHandler Changed;

        protected override void InsertItem(int index, IFilterDescriptor item)
        {
            item.PropertyChanged += OnItemChanged;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, IFilterDescriptor item)
        {
            this[index].PropertyChanged -= OnItemChanged;
            item.PropertyChanged += OnItemChanged;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].PropertyChanged -= OnItemChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (IFilterDescriptor item in this)
            {
                item.PropertyChanged -= OnItemChanged;
            }

            base.ClearItems();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            OnItemChanged(this, null);
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    public class SortDescriptor
    {
        public string Member { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public abstract class AggregateFunction
    {
        public string Caption { get; set; }

        public string ResultFormatString { get; set; }
    }

    public abstract class AggregateFunction<TSource, TResult> : AggregateFunction
    {
        public Expression<Func<IEnumerable<TSource>, TResult>> AggregationExpression { get; set; }
    }

    /// <summary>Turns filter and sort descriptors into a test and an ordering of items.</summary>
    public static class DescriptorEvaluator
    {
        /// <summary>A test that passes the items every filter lets through; itemType is the type the filters see (null: each item's own type).</summary>
        public static Func<object, bool> CreatePredicate(IList<IFilterDescriptor> filters, Type itemType)
        {
            var compiled = new Dictionary<Type, Func<object, bool>>();
            return item =>
            {
                if (item == null || filters.Count == 0)
                {
                    return true;
                }

                Type type = itemType ?? item.GetType();
                Func<object, bool> test;
                if (!compiled.TryGetValue(type, out test))
                {
                    ParameterExpression argument = Expression.Parameter(typeof(object), "argument");
                    ParameterExpression parameter = Expression.Parameter(type, "item");
                    Expression body = Expression.Constant(true);
                    foreach (IFilterDescriptor filter in filters)
                    {
                        body = Expression.AndAlso(body, filter.CreateFilterExpression(parameter));
                    }

                    Expression typed = Expression.Invoke(Expression.Lambda(body, parameter), Expression.Convert(argument, type));
                    test = Expression.Lambda<Func<object, bool>>(typed, argument).Compile();
                    compiled[type] = test;
                }

                return test(item);
            };
        }

        public static IEnumerable<object> Sort(IEnumerable<object> items, IEnumerable<SortDescriptor> sorts)
        {
            IOrderedEnumerable<object> ordered = null;
            foreach (SortDescriptor sort in sorts)
            {
                SortDescriptor current = sort;
                Func<object, object> key = item => ReadMember(item, current.Member);
                if (ordered == null)
                {
                    ordered = current.SortDirection == ListSortDirection.Ascending ? items.OrderBy(key, Comparer<object>.Default) : items.OrderByDescending(key, Comparer<object>.Default);
                }
                else
                {
                    ordered = current.SortDirection == ListSortDirection.Ascending ? ordered.ThenBy(key, Comparer<object>.Default) : ordered.ThenByDescending(key, Comparer<object>.Default);
                }
            }

            return ordered ?? items;
        }

        /// <summary>The value of a (dotted) property path of the item, or null.</summary>
        public static object ReadMember(object item, string member)
        {
            foreach (string name in (member ?? string.Empty).Split('.'))
            {
                if (item == null)
                {
                    return null;
                }

                PropertyDescriptor property = TypeDescriptor.GetProperties(item)[name];
                item = property == null ? null : property.GetValue(item);
            }

            return item;
        }
    }

    /// <summary>A read-only view of a source collection, filtered by FilterDescriptors and sorted by SortDescriptors.</summary>
    public class QueryableCollectionView : IList, INotifyCollectionChanged, IDisposable
    {
        private readonly IEnumerable source;
        private readonly FilterDescriptorCollection filterDescriptors = new FilterDescriptorCollection();
        private readonly ObservableCollection<SortDescriptor> sortDescriptors = new ObservableCollection<SortDescriptor>();
        private List<object> view;

        public QueryableCollectionView(IEnumerable source)
            : this(source, null)
        {
        }

        public QueryableCollectionView(IEnumerable source, Type itemType)
        {
            this.source = source;
            ItemType = itemType;
            var changing = source as INotifyCollectionChanged;
            if (changing != null)
            {
                changing.CollectionChanged += OnSourceChanged;
            }

            filterDescriptors.Changed += (s, e) => Refresh();
            sortDescriptors.CollectionChanged += (s, e) => Refresh();
            Refresh();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public Type ItemType { get; private set; }

        public FilterDescriptorCollection FilterDescriptors
        {
            get { return filterDescriptors; }
        }

        public ObservableCollection<SortDescriptor> SortDescriptors
        {
            get { return sortDescriptors; }
        }

        public int Count
        {
            get { return view.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object this[int index]
        {
            get { return view[index]; }
            set { throw new NotSupportedException(); }
        }

        public void Refresh()
        {
            IEnumerable<object> items = source.Cast<object>().Where(DescriptorEvaluator.CreatePredicate(filterDescriptors, ItemType));
            view = DescriptorEvaluator.Sort(items, sortDescriptors).ToList();
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public int IndexOf(object value)
        {
            return view.IndexOf(value);
        }

        public bool Contains(object value)
        {
            return view.Contains(value);
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)view).CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return view.GetEnumerator();
        }

        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            var changing = source as INotifyCollectionChanged;
            if (changing != null)
            {
                changing.CollectionChanged -= OnSourceChanged;
            }
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }
    }
}
