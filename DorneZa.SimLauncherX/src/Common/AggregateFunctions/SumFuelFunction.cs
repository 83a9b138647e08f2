/*
 * A grid aggregate that totals LegFuel over a group's waypoints and returns the total as text with
 * one decimal place.
 */
using System.Linq;
using System.Linq.Expressions;
using Telerik.Windows.Data;
using DorneZa.SimLauncherX.Model;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Common.AggregateFunctions
{
  public class SumFuelFunction : AggregateFunction<Waypoint, string>
  {
    private string columnName;

    public string ColumnName
    {
      get { return this.columnName; }
      set { this.columnName = value; }
    }

    public SumFuelFunction()
    {
      this.AggregationExpression = items => this.Sum(items);
    }

    private string Sum(IEnumerable<Waypoint> source)
    {
      double fuel = source.Sum(waypoint => waypoint.LegFuel);
      // F1 rounds only for display, so legs of 12.34 and 5.0 show as "17.3", and an empty group
      // gives "0.0".
      return string.Format("{0:F1}", fuel);
    }
  }
}
