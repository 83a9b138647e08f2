/*
 * A grid aggregate that totals LegTime over a group's waypoints as decimal hours and returns the
 * total as "hh:mm" text.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Telerik.Windows.Data;
using DorneZa.SimLauncherX.Model;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Common.AggregateFunctions
{
  public class SumTimeFunction : AggregateFunction<Waypoint, string>
  {
    private string columnName;

    public string ColumnName
    {
      get { return this.columnName; }
      set { this.columnName = value; }
    }

    public SumTimeFunction()
    {
      this.AggregationExpression = items => this.Sum(items);
    }

    private string Sum(IEnumerable<Waypoint> source)
    {
      double hhMMss = source.Sum(waypoint => waypoint.LegTime);
      double hh = Math.Floor(hhMMss);
      double remainder = hhMMss - hh;
      // The fraction of an hour becomes whole minutes. For example, 2.995 h gives hh 2, and
      // 0.995*60 = 59.7 rounds to 60, which the check below carries over into "03:00".
      double MM = Math.Round(remainder * 60);
      if (MM >= 60)
      {
        hh += 1;
        MM -= 60;
      }
      return string.Format("{0:00}:{1:00}", hh, MM);
    }
  }
}
