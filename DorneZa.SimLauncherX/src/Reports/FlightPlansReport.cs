using Telerik.Reporting;

namespace DorneZa.SimLauncherX.Reports
{
    /// <summary>
    /// The navigation log: a report whose DataSource is a list holding one flight plan.
    /// </summary>
    public class FlightPlansReport : Report
    {
    }
}
