using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The free-text filter of a grid: an item passes when the text is empty or when the value of
    /// one of the grid's data columns contains it, ignoring case.
    /// </summary>
    public class CustomFilterDescriptor : FilterDescriptorBase
    {
        private readonly List<string> members;
        private string filterValue = string.Empty;

        public CustomFilterDescriptor(IEnumerable<GridViewColumn> columns)
        {
            // Only data columns bound to a property path are searched, and only those present when
            // the filter is built; columns added later are not.
            members = columns.OfType<GridViewDataColumn>()
                .Where(x => x.DataMemberBinding != null && x.DataMemberBinding.Path != null)
                .Select(x => x.DataMemberBinding.Path.Path)
                .ToList();
        }

        public string FilterValue
        {
            get { return filterValue; }
            set
            {
                if (filterValue == value)
                {
                    return;
                }

                filterValue = value ?? string.Empty;
                OnPropertyChanged("FilterValue");
            }
        }

        protected override Expression CreateFilterExpression(ParameterExpression parameterExpression)
        {
            // The expression calls Matches on this instance, looked up by name, so renaming
            // Matches breaks the filter. Each evaluation reads the current FilterValue.
            return Expression.Call(Expression.Constant(this), typeof(CustomFilterDescriptor).GetMethod("Matches"), Expression.Convert(parameterExpression, typeof(object)));
        }

        public bool Matches(object item)
        {
            if (string.IsNullOrEmpty(filterValue) || item == null)
            {
                return true;
            }

            foreach (var member in members)
            {
                object value = item;
                // A path such as "Airport.Name" is followed one property at a time. A null value
                // or a missing property along the way gives null, and that member does not match.
                foreach (var name in member.Split('.'))
                {
                    var property = value == null ? null : value.GetType().GetProperty(name);
                    value = property == null ? null : property.GetValue(value, null);
                }

                // Values are compared through ToString, so a number matches on its digits: 1200
                // matches "20".
                if (value != null && value.ToString().IndexOf(filterValue, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
