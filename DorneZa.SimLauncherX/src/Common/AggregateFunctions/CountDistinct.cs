/*
 * A grid aggregate that reports how many items a group holds, formatted as "# n". Duplicates are
 * counted too, because the count is taken over every item in the group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.Common.AggregateFunctions
{
  public class CountDistinct : AggregateFunction<object, int>
  {
    private string columnName;

    public string ColumnName
    {
      get { return this.columnName; }
      set { this.columnName = value; }
    }

    public CountDistinct()
    {
      this.AggregationExpression = items => this.Count(items);
      this.ResultFormatString = "# {0:G}";
    }

    private int Count(IEnumerable<object> source)
    {
      return source.Count();
    }
  }
}
