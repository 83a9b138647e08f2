// Stand-in for Telerik OpenAccess ORM: the profiler's record of each database's operations, and ProfilerWebServiceImpl that hands it out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Telerik.OpenAccess
{
    /// <summary>The numbered, time-stamped operations on one database (the last 10,000 kept), and their counts per second.</summary>
    internal sealed class EventLog
    {
        private const int Kept = 10000;
        private static readonly Dictionary<string, EventLog> logs = new Dictionary<string, EventLog>();

        private readonly Queue<Event> events = new Queue<Event>();
        private readonly SortedDictionary<long, Dictionary<string, int>> counts = new SortedDictionary<long, Dictionary<string, int>>();
        private int lastId;

        internal static readonly string[] Kinds = { "query", "insert", "delete", "save" };

        internal static EventLog For(string name)
        {
            lock (logs)
            {
                EventLog log;
                if (!logs.TryGetValue(name, out log))
                {
                    logs[name] = log = new EventLog();
                }
                return log;
            }
        }

        internal static EventLog Find(string name)
        {
            lock (logs)
            {
                EventLog log;
                logs.TryGetValue(name ?? string.Empty, out log);
                return log;
            }
        }

        internal static string[] Names()
        {
            lock (logs)
            {
                return logs.Keys.ToArray();
            }
        }

        internal void Record(string kind, string text)
        {
            Record(new Event { Kind = kind, Text = text });
        }

        /// <summary>An entity's row is written out only when the event is read.</summary>
        internal void Record(string kind, object entity, Mapping mapping)
        {
            Record(new Event { Kind = kind, Entity = entity, Mapping = mapping });
        }

        private void Record(Event e)
        {
            lock (events)
            {
                e.Id = ++lastId;
                e.Time = DateTime.UtcNow;
                events.Enqueue(e);
                if (events.Count > Kept)
                {
                    events.Dequeue();
                }
                Dictionary<string, int> second;
                if (!counts.TryGetValue(e.Time.Ticks / TimeSpan.TicksPerSecond, out second))
                {
                    counts[e.Time.Ticks / TimeSpan.TicksPerSecond] = second = Kinds.ToDictionary(k => k, k => 0);
                }
                second[e.Kind]++;
            }
        }

        internal byte[] Events(Func<Event, bool> wanted, int max)
        {
            lock (events)
            {
                return Bytes(events.Where(wanted).Take(max).Select(e => e.ToString()));
            }
        }

        /// <summary>One line a second with operations, from the given time: its start and the count of each kind.</summary>
        internal byte[] Metrics(DateTime from, int max)
        {
            lock (events)
            {
                return Bytes(counts.Where(c => c.Key >= from.Ticks / TimeSpan.TicksPerSecond).Take(max)
                    .Select(c => new DateTime(c.Key * TimeSpan.TicksPerSecond, DateTimeKind.Utc).ToString("o") + "\t" + string.Join("\t", Kinds.Select(k => c.Value[k]))));
            }
        }

        private static byte[] Bytes(IEnumerable<string> lines)
        {
            return Encoding.UTF8.GetBytes(string.Join("\n", lines));
        }

        internal sealed class Event
        {
            internal int Id;
            internal DateTime Time;
            internal string Kind;
            internal string Text;
            internal object Entity;
            internal Mapping Mapping;

            public override string ToString()
            {
                return Id.ToString(CultureInfo.InvariantCulture) + "\t" + Time.ToString("o") + "\t" + Kind + "\t" + (Text ?? Mapping.Describe(Entity));
            }
        }
    }
}

namespace Telerik.OpenAccess.SPI
{
    /// <summary>The profiler's view of the databases opened in this process, named by their file. Times are UTC.</summary>
    public static class ProfilerWebServiceImpl
    {
        public static int GetVersion()
        {
            return 1;
        }

        public static string GetOpenAccessVersion()
        {
            return typeof(ProfilerWebServiceImpl).Assembly.GetName().Version.ToString();
        }

        public static string[] GetDatabaseNames()
        {
            return EventLog.Names();
        }

        /// <summary>Null for a database not opened in this process.</summary>
        public static byte[] GetMetrics(string databaseName, DateTime from, int max)
        {
            EventLog log = EventLog.Find(databaseName);
            return log == null ? null : log.Metrics(from.ToUniversalTime(), max);
        }

        public static byte[] GetEventsById(string databaseName, int fromId, int max)
        {
            EventLog log = EventLog.Find(databaseName);
            return log == null ? null : log.Events(e => e.Id > fromId, max);
        }

        public static byte[] GetEventsByDate(string databaseName, DateTime from, int max)
        {
            DateTime since = from.ToUniversalTime();
            EventLog log = EventLog.Find(databaseName);
            return log == null ? null : log.Events(e => e.Time > since, max);
        }
    }
}
