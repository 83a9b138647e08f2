/*
 * Exposes profiling data as a WCF service whose operations mostly forward to static
 * ProfilerWebServiceImpl methods, while the server time is read locally. The three data operations
 * return byte arrays. If a result is 1065536 bytes or larger, the same call is made again with a
 * smaller count argument, and that second result is returned.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Telerik.OpenAccess.SPI;

namespace Telerik.OpenAccess.ServiceHost
{
    [ServiceContract]
    public interface IProfilerService
    { 
        [OperationContract]
        int GetServiceVersion();
        [OperationContract]
        string GetOpenAccessVersion();
        [OperationContract]
        DateTime GetServerTimeUTC();
        [OperationContract]    
        string[] GetDatabaseNames();
        [OperationContract]
        byte[] GetMetrics(string databaseName, DateTime from);
        [OperationContract]
        byte[] GetEventsById(string databaseName, int fromId);
        [OperationContract]
        byte[] GetEventsByDate(string databaseName, DateTime from);
    }

    /// <summary>
    /// Allowed lets the service run whether or not the hosting application turns on ASP.NET
    /// compatibility.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]    
    public class ProfilerService : IProfilerService
    {
        public int GetServiceVersion()
        {
            return ProfilerWebServiceImpl.GetVersion();
        }

        public string GetOpenAccessVersion()
        {
            return ProfilerWebServiceImpl.GetOpenAccessVersion();
        }

        public DateTime GetServerTimeUTC()
        {
            // Read straight from this machine's clock in UTC rather than delegated.
            return DateTime.UtcNow;
        }

        public string[] GetDatabaseNames()
        {
            return ProfilerWebServiceImpl.GetDatabaseNames();
        }

        public byte[] GetMetrics(string databaseName, DateTime from)
        {
            // The first request passes 120; a null result skips the size check and is returned as
            // null.
            byte[] metrics = ProfilerWebServiceImpl.GetMetrics(databaseName, from, 120);
            // Example: a 1,100,000-byte result is at least 1065536, so the call repeats with 20.
            // The smaller result is returned as is, without a second size check.
            if (metrics != null && metrics.Length >= 1065536)
            {
                metrics = null;
                metrics = ProfilerWebServiceImpl.GetMetrics(databaseName, from, 20);
            }
            return metrics;
        }

        public byte[] GetEventsById(string databaseName, int fromId)
        {
            // Same pattern as metrics: ask with 1000, and fall back to 200 when the result is
            // 1065536 bytes or more.
            byte[] events = ProfilerWebServiceImpl.GetEventsById(databaseName, fromId, 1000);
            if (events != null && events.Length >= 1065536)
            {
                events = null;
                events = ProfilerWebServiceImpl.GetEventsById(databaseName, fromId, 200);
            }
            return events;
        }

        public byte[] GetEventsByDate(string databaseName, DateTime from)
        {
            // Uses the same 1000 then 200 fallback as GetEventsById, keyed by date instead of id.
            byte[] events = ProfilerWebServiceImpl.GetEventsByDate(databaseName, from, 1000);
            if (events != null && events.Length >= 1065536)
            {
                events = null;
                events = ProfilerWebServiceImpl.GetEventsByDate(databaseName, from, 200);
            }
            return events;
        }
    }

}
