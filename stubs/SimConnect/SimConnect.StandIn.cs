// Stands in for the MivoVik SimConnect client and the simulator behind it: opens in-process (no address is contacted),
// keeps the data and events the client sets and answers requests with them; no flight model, nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace MivoVik.SimConnect
{
    public class SimConnect : IDisposable
    {
        public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);
        public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);
        public delegate void RecvExceptionEventHandler(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data);
        public delegate void RecvEventEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT data);
        public delegate void RecvEventFrameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FRAME data);
        public delegate void RecvEventObjectAddremoveEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE data);
        public delegate void RecvSimobjectDataBytypeEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data);
        public delegate void RecvSystemStateEventHandler(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data);

        public event RecvOpenEventHandler OnRecvOpen;
        public event RecvQuitEventHandler OnRecvQuit;
        public event RecvExceptionEventHandler OnRecvException;
        public event RecvEventEventHandler OnRecvEvent;
        public event RecvEventFrameEventHandler OnRecvEventFrame;
        public event RecvEventObjectAddremoveEventHandler OnRecvEventObjectAddremove;
        public event RecvSimobjectDataBytypeEventHandler OnRecvSimobjectDataBytype;
        public event RecvSystemStateEventHandler OnRecvSystemState;

        /// <summary>The name the simulator reports to a client that opens (a name with "Lockheed" is Prepar3D).</summary>
        public static string ApplicationName = "Flight Simulator (SimConnect stand-in)";

        // The simulator: one per process, shared by every connection and kept when a client closes and opens again.
        private const uint UserObjectId = 1;
        private static readonly object sim = new object();
        private static readonly Dictionary<string, double> values = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly List<SimConnect> connections = new List<SimConnect>();
        private static string flightLoaded = String.Empty, flightPlanLoaded = String.Empty;

        static SimConnect()
        {
            SetTime(DateTime.UtcNow);
        }

        private readonly bool autoDispatch;
        private readonly ConcurrentQueue<Action> messages = new ConcurrentQueue<Action>();
        private readonly Dictionary<uint, string> clientEvents = new Dictionary<uint, string>();
        private readonly Dictionary<string, uint> systemEvents = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);
        private readonly object receiving = new object();
        private SynchronizationContext context;
        private Timer pump;
        private int ticks;
        private volatile bool isOpen;

        /// <summary>
        /// With autoDispatch the messages reach the events by themselves: on the synchronization context current at
        /// Open (the owner's UI thread) or else on a timer thread; without it the client calls ReceiveMessage.
        /// </summary>
        public SimConnect(object owner, bool autoDispatch)
        {
            this.autoDispatch = autoDispatch;
        }

        public void Open(string name)
        {
            OpenInProcess(name);
        }

        public void Open(string name, string host, string pipeName)
        {
            OpenInProcess(name);
        }

        public void Open(string name, string host, int port, bool ipv6)
        {
            OpenInProcess(name);
        }

        private void OpenInProcess(string name)
        {
            Close();
            context = SynchronizationContext.Current;
            lock (sim) { connections.Add(this); }
            isOpen = true;
            Post(() => OnRecvOpen?.Invoke(this, new SIMCONNECT_RECV_OPEN { dwID = SIMCONNECT_RECV_ID.OPEN, szApplicationName = ApplicationName, dwApplicationVersionMajor = 10, dwSimConnectVersionMajor = 10 }));
            pump = new Timer(_ => Tick(), null, 50, 50);
        }

        public void Close()
        {
            if (!isOpen) { return; }
            isOpen = false;
            pump.Dispose();
            lock (sim) { connections.Remove(this); }
            lock (clientEvents) { clientEvents.Clear(); systemEvents.Clear(); }
            Action dropped;
            while (messages.TryDequeue(out dropped)) { }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>The simulator ends: every open connection receives quit.</summary>
        public static void Exit()
        {
            SimConnect[] open;
            lock (sim) { open = connections.ToArray(); }
            foreach (SimConnect c in open) { c.Post(() => c.OnRecvQuit?.Invoke(c, new SIMCONNECT_RECV_QUIT { dwID = SIMCONNECT_RECV_ID.QUIT })); }
        }

        /// <summary>Hands the waiting messages to the events, on the calling thread.</summary>
        public void ReceiveMessage()
        {
            lock (receiving)
            {
                Action message;
                while (messages.TryDequeue(out message)) { message(); }
            }
        }

        private void Post(Action message)
        {
            messages.Enqueue(message);
        }

        private void Tick()
        {
            if (!isOpen) { return; }
            // Every second: the "1sec" event, every fourth second "4sec", and a frame at the rate the stand-in draws (none).
            if (++ticks % 20 == 0)
            {
                RaiseSystemEvent("1sec", 0);
                if (ticks % 80 == 0) { RaiseSystemEvent("4sec", 0); }
                uint id;
                if (TryGetSystemEvent("Frame", out id))
                {
                    Post(() => OnRecvEventFrame?.Invoke(this, new SIMCONNECT_RECV_EVENT_FRAME { dwID = SIMCONNECT_RECV_ID.EVENT_FRAME, uEventID = id, uGroupID = SIMCONNECT_RECV_EVENT.UNKNOWN_GROUP, fFrameRate = 1, fSimSpeed = 1 }));
                }
            }
            if (!autoDispatch || messages.IsEmpty) { return; }
            if (context != null) { context.Post(_ => ReceiveMessage(), null); } else { ReceiveMessage(); }
        }

        private void CheckOpen()
        {
            if (!isOpen) { throw new InvalidOperationException("SimConnect is not open"); }
        }

        private void Fail(SIMCONNECT_EXCEPTION exception)
        {
            Post(() => OnRecvException?.Invoke(this, new SIMCONNECT_RECV_EXCEPTION { dwID = SIMCONNECT_RECV_ID.EXCEPTION, dwException = (uint)exception }));
        }

        // System events and client events

        public void SubscribeToSystemEvent(Enum eventId, string systemEventName)
        {
            CheckOpen();
            lock (clientEvents) { systemEvents[systemEventName] = Convert.ToUInt32(eventId); }
        }

        public void UnsubscribeFromSystemEvent(Enum eventId)
        {
            CheckOpen();
            uint id = Convert.ToUInt32(eventId);
            lock (clientEvents)
            {
                foreach (string name in systemEvents.Where(e => e.Value == id).Select(e => e.Key).ToList()) { systemEvents.Remove(name); }
            }
        }

        private bool TryGetSystemEvent(string name, out uint id)
        {
            lock (clientEvents) { return systemEvents.TryGetValue(name, out id); }
        }

        private void RaiseSystemEvent(string name, uint data)
        {
            uint id;
            if (TryGetSystemEvent(name, out id))
            {
                Post(() => OnRecvEvent?.Invoke(this, new SIMCONNECT_RECV_EVENT { dwID = SIMCONNECT_RECV_ID.EVENT, uEventID = id, uGroupID = SIMCONNECT_RECV_EVENT.UNKNOWN_GROUP, dwData = data }));
            }
        }

        private void RaiseObjectEvent(string name)
        {
            uint id;
            if (TryGetSystemEvent(name, out id))
            {
                Post(() => OnRecvEventObjectAddremove?.Invoke(this, new SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE { dwID = SIMCONNECT_RECV_ID.EVENT_OBJECT_ADDREMOVE, uEventID = id, uGroupID = SIMCONNECT_RECV_EVENT.UNKNOWN_GROUP, dwData = UserObjectId, eObjType = SIMCONNECT_SIMOBJECT_TYPE.USER }));
            }
        }

        public void MapClientEventToSimEvent(Enum eventId, string eventName)
        {
            CheckOpen();
            lock (clientEvents) { clientEvents[Convert.ToUInt32(eventId)] = eventName; }
        }

        /// <summary>The simulator acts on the sim event the client event is mapped to: a set event stores its value, a toggle flips its switch.</summary>
        public void TransmitClientEventToUser(Enum eventId, uint data, Enum groupId, SIMCONNECT_EVENT_FLAG flags)
        {
            CheckOpen();
            string name;
            lock (clientEvents)
            {
                if (!clientEvents.TryGetValue(Convert.ToUInt32(eventId), out name)) { name = null; }
            }
            if (name == null) { Fail(SIMCONNECT_EXCEPTION.UNRECOGNIZED_ID); return; }
            name = name.ToUpperInvariant();
            string[] set;
            lock (sim)
            {
                if (SetEvents.TryGetValue(name, out set))
                {
                    values[set[0]] = Decode(set[1], data);
                }
                else if (ToggleEvents.TryGetValue(name, out set))
                {
                    values[set[0]] = Value(set[0]) != 0 ? 0 : 1;
                }
                else if (name == "COM1_TRANSMIT_SELECT" || name == "COM2_TRANSMIT_SELECT")
                {
                    values["Com Transmit:1"] = name == "COM1_TRANSMIT_SELECT" ? 1 : 0;
                    values["Com Transmit:2"] = name == "COM2_TRANSMIT_SELECT" ? 1 : 0;
                }
                else if (name == "ZULU_MINUTES_SET")
                {
                    values["Zulu Time"] = Value("Zulu Time") + ((int)data - Math.Floor(Value("Zulu Time") / 60) % 60) * 60;
                }
            }
        }

        // Sim event -> variable (kept in base units) and how the event's data reads.
        private static readonly Dictionary<string, string[]> SetEvents = new Dictionary<string, string[]>
        {
            { "COM_RADIO_SET", new[] { "Com Active Frequency:1", "BCD16MHz" } },
            { "COM_STBY_RADIO_SET", new[] { "Com Standby Frequency:1", "BCD16MHz" } },
            { "COM2_RADIO_SET", new[] { "Com Active Frequency:2", "BCD16MHz" } },
            { "COM2_STBY_RADIO_SET", new[] { "Com Standby Frequency:2", "BCD16MHz" } },
            { "NAV1_RADIO_SET", new[] { "Nav Active Frequency:1", "BCD16MHz" } },
            { "NAV1_STBY_SET", new[] { "Nav Standby Frequency:1", "BCD16MHz" } },
            { "NAV2_RADIO_SET", new[] { "Nav Active Frequency:2", "BCD16MHz" } },
            { "NAV2_STBY_SET", new[] { "Nav Standby Frequency:2", "BCD16MHz" } },
            { "ADF_COMPLETE_SET", new[] { "Adf Active Frequency:1", "BCD32KHz" } },
            { "ADF2_COMPLETE_SET", new[] { "Adf Active Frequency:2", "BCD32KHz" } },
            { "XPNDR_SET", new[] { "Transponder Code:1", "number" } },
            { "VOR1_SET", new[] { "Nav OBS:1", "degrees" } },
            { "VOR2_SET", new[] { "Nav OBS:2", "degrees" } },
            { "HEADING_BUG_SET", new[] { "Autopilot Heading Lock Dir", "degrees" } },
            { "AP_ALT_VAR_SET_ENGLISH", new[] { "Autopilot Altitude Lock Var", "feet" } },
            { "AP_VS_VAR_SET_ENGLISH", new[] { "Autopilot Vertical Hold Var", "feet/minute" } },
            { "DME1_TOGGLE", new[] { "Selected Dme", "one" } },
            { "DME2_TOGGLE", new[] { "Selected Dme", "two" } }
        };

        private static readonly Dictionary<string, string[]> ToggleEvents = new Dictionary<string, string[]>
        {
            { "AP_MASTER", new[] { "Autopilot Master" } },
            { "TOGGLE_FLIGHT_DIRECTOR", new[] { "Autopilot Flight Director Active" } },
            { "YAW_DAMPER_TOGGLE", new[] { "Autopilot Yaw Damper" } },
            { "AP_HDG_HOLD", new[] { "Autopilot Heading Lock" } },
            { "AP_NAV1_HOLD", new[] { "Autopilot Nav1 Lock" } },
            { "AP_APR_HOLD", new[] { "Autopilot Approach Hold" } },
            { "AP_BC_HOLD", new[] { "Autopilot Backcourse Hold" } },
            { "AP_ALT_HOLD", new[] { "Autopilot Altitude Lock" } },
            { "COM_RECEIVE_ALL_TOGGLE", new[] { "Com Receive All" } },
            { "RADIO_VOR1_IDENT_TOGGLE", new[] { "Nav Sound:1" } },
            { "RADIO_VOR2_IDENT_TOGGLE", new[] { "Nav Sound:2" } },
            { "RADIO_DME1_IDENT_TOGGLE", new[] { "Dme Sound" } },
            { "RADIO_ADF_IDENT_TOGGLE", new[] { "Adf Sound:1" } },
            { "RADIO_ADF2_IDENT_TOGGLE", new[] { "Adf Sound:2" } },
            { "MARKER_SOUND_TOGGLE", new[] { "Marker Sound" } }
        };

        private static double Decode(string format, uint data)
        {
            switch (format)
            {
                // BCD digits without the leading 1 of the MHz: 0x1830 is 118.30 MHz.
                case "BCD16MHz": return (100 + BcdDigits(data) / 100.0) * 1e6;
                // BCD digits of the kHz with four decimals: 0x3525000 is 352.5 kHz.
                case "BCD32KHz": return BcdDigits(data) / 10000.0 * 1e3;
                case "one": return 1;
                case "two": return 2;
                default: return data * Factor(format);
            }
        }

        private static long BcdDigits(uint bcd)
        {
            long value;
            return Int64.TryParse(bcd.ToString("X"), NumberStyles.None, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        // Sim variables

        /// <summary>Factor from a unit to the base unit the simulator keeps (meters, radians, Hz, meters per second, fractions).</summary>
        private static double Factor(string units)
        {
            switch ((units ?? String.Empty).Trim().ToLowerInvariant())
            {
                case "feet": case "foot": case "feet per second": case "feet per second squared": return 0.3048;
                case "feet/minute": case "feet per minute": return 0.3048 / 60;
                case "nmiles": case "nautical miles": return 1852;
                case "knots": case "knot": return 1852.0 / 3600;
                case "degrees": case "degree": case "degrees per second": return Math.PI / 180;
                case "khz": case "kilohertz": return 1e3;
                case "mhz": case "megahertz": return 1e6;
                case "percent": return 0.01;
                default: return 1;
            }
        }

        private static double Value(string datum)
        {
            double value;
            return values.TryGetValue(datum, out value) ? value : 0;
        }

        private static IEnumerable<Tuple<MemberInfo, DataItemAttribute>> DataItems(Type type)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return type.GetProperties(all).Cast<MemberInfo>().Concat(type.GetFields(all))
                .Select(m => Tuple.Create(m, m.GetCustomAttribute<DataItemAttribute>()))
                .Where(t => t.Item2 != null && t.Item2.DatumName != null);
        }

        private static Type MemberType(MemberInfo member)
        {
            return member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
        }

        /// <summary>Keeps every data item of the object (a class marked with DataItem attributes) as the user aircraft's.</summary>
        public void SetDataOnUserSimObject(object data)
        {
            CheckOpen();
            lock (sim)
            {
                foreach (var item in DataItems(data.GetType()))
                {
                    object value = item.Item1 is PropertyInfo ? ((PropertyInfo)item.Item1).GetValue(data) : ((FieldInfo)item.Item1).GetValue(data);
                    if (value is string) { strings[item.Item2.DatumName] = (string)value; }
                    else if (value != null) { values[item.Item2.DatumName] = Convert.ToDouble(value, CultureInfo.InvariantCulture) * Factor(item.Item2.UnitsName); }
                }
            }
        }

        /// <summary>Answers with the user aircraft, the only object of the simulator, filled into a new object of the data type.</summary>
        public void RequestDataOnSimObjectType(Enum requestId, uint radiusInMeters, SIMCONNECT_SIMOBJECT_TYPE type, Type dataType)
        {
            CheckOpen();
            if (type != SIMCONNECT_SIMOBJECT_TYPE.USER && type != SIMCONNECT_SIMOBJECT_TYPE.ALL && type != SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT) { return; }
            object data = Activator.CreateInstance(dataType, true);
            int count = 0;
            lock (sim)
            {
                foreach (var item in DataItems(dataType))
                {
                    Type memberType = MemberType(item.Item1);
                    string datum = item.Item2.DatumName;
                    object value;
                    if (memberType == typeof(string)) { string text; value = strings.TryGetValue(datum, out text) ? text : String.Empty; }
                    else if (String.Equals(datum, "Is User Sim", StringComparison.OrdinalIgnoreCase)) { value = Convert.ChangeType(1, memberType); }
                    else { value = Convert.ChangeType(Value(datum) / Factor(item.Item2.UnitsName), memberType, CultureInfo.InvariantCulture); }
                    if (item.Item1 is PropertyInfo) { ((PropertyInfo)item.Item1).SetValue(data, value); } else { ((FieldInfo)item.Item1).SetValue(data, value); }
                    count++;
                }
            }
            uint request = Convert.ToUInt32(requestId);
            Post(() => OnRecvSimobjectDataBytype?.Invoke(this, new SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE { dwID = SIMCONNECT_RECV_ID.SIMOBJECT_DATA_BYTYPE, dwRequestID = request, dwObjectID = UserObjectId, dwDefineID = request, dwentrynumber = 1, dwoutof = 1, dwDefineCount = (uint)count, dwData = data }));
        }

        /// <summary>Answers "Sim" (1: a flight runs), "FlightLoaded", "FlightPlan" and "AircraftLoaded".</summary>
        public void RequestSystemState(Enum requestId, string state)
        {
            CheckOpen();
            var answer = new SIMCONNECT_RECV_SYSTEM_STATE { dwID = SIMCONNECT_RECV_ID.SYSTEM_STATE, dwRequestID = Convert.ToUInt32(requestId) };
            lock (sim)
            {
                switch ((state ?? String.Empty).ToLowerInvariant())
                {
                    case "sim": answer.dwInteger = 1; break;
                    case "flightloaded": answer.szString = flightLoaded; break;
                    case "flightplan": answer.szString = flightPlanLoaded; break;
                    case "aircraftloaded": string title; answer.szString = strings.TryGetValue("Title", out title) ? title : String.Empty; break;
                    default: Fail(SIMCONNECT_EXCEPTION.NAME_UNRECOGNIZED); return;
                }
            }
            Post(() => OnRecvSystemState?.Invoke(this, answer));
        }

        /// <summary>The simulator shows no screen: the text goes to the trace.</summary>
        public void Text(SIMCONNECT_TEXT_TYPE type, float timeSeconds, Enum eventId, string text)
        {
            CheckOpen();
            Trace.WriteLine(text, "Simulator");
        }

        // Flights, flight plans and weather

        /// <summary>Takes the user aircraft's position, attitude, title and time from the flight file.</summary>
        public void FlightLoad(string fileName)
        {
            CheckOpen();
            if (!File.Exists(fileName)) { Fail(SIMCONNECT_EXCEPTION.FILE_NOT_FOUND); return; }
            var flight = ReadIni(fileName);
            Func<string, string, string> read = (section, key) =>
            {
                Dictionary<string, string> keys; string value;
                return flight.TryGetValue(section, out keys) && keys.TryGetValue(key, out value) ? value : null;
            };
            Func<string, double> number = s => { double d; return Double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; };
            lock (sim)
            {
                values["Plane Latitude"] = Angle(read("SimVars.0", "Latitude")) * Math.PI / 180;
                values["Plane Longitude"] = Angle(read("SimVars.0", "Longitude")) * Math.PI / 180;
                values["Plane Altitude"] = number(read("SimVars.0", "Altitude")) * 0.3048;
                values["Plane Pitch Degrees"] = number(read("SimVars.0", "Pitch")) * Math.PI / 180;
                values["Plane Bank Degrees"] = number(read("SimVars.0", "Bank")) * Math.PI / 180;
                values["Plane Heading Degrees True"] = number(read("SimVars.0", "Heading")) * Math.PI / 180;
                if (read("Sim.0", "Sim") != null) { strings["Title"] = read("Sim.0", "Sim"); }
                int year = (int)number(read("DateTimeSeason", "Year"));
                DateTime time = new DateTime(year > 0 ? year : DateTime.Now.Year, 1, 1)
                    .AddDays(Math.Max(1, number(read("DateTimeSeason", "Day"))) - 1)
                    .AddHours(number(read("DateTimeSeason", "Hours")))
                    .AddMinutes(number(read("DateTimeSeason", "Minutes")))
                    .AddSeconds(number(read("DateTimeSeason", "Seconds")));
                SetTime(time);
                flightLoaded = fileName;
            }
            RaiseObjectEvent("ObjectRemoved");
            RaiseObjectEvent("ObjectAdded");
            RaiseSystemEvent("FlightLoaded", 0);
        }

        /// <summary>Writes a flight file from what the simulator holds: title, position, attitude, aircraft and time.</summary>
        public void FlightSave(string fileName, string title, string description, uint flags)
        {
            CheckOpen();
            var text = new StringBuilder();
            lock (sim)
            {
                string aircraft;
                DateTime time = new DateTime((int)Value("Zulu Year"), 1, 1).AddDays(Value("Zulu Day Of Year") - 1).AddSeconds(Value("Zulu Time"));
                text.AppendLine("[Main]").AppendLine("Title=" + title).AppendLine("Description=" + description).AppendLine();
                if (strings.TryGetValue("Title", out aircraft)) { text.AppendLine("[Sim.0]").AppendLine("Sim=" + aircraft).AppendLine(); }
                text.AppendLine("[SimVars.0]")
                    .AppendLine("Latitude=" + Angle(Value("Plane Latitude") * 180 / Math.PI, "N", "S"))
                    .AppendLine("Longitude=" + Angle(Value("Plane Longitude") * 180 / Math.PI, "E", "W"))
                    .AppendLine("Altitude=" + (Value("Plane Altitude") / 0.3048).ToString("+000000.00;-000000.00", CultureInfo.InvariantCulture))
                    .AppendLine("Pitch=" + (Value("Plane Pitch Degrees") * 180 / Math.PI).ToString(CultureInfo.InvariantCulture))
                    .AppendLine("Bank=" + (Value("Plane Bank Degrees") * 180 / Math.PI).ToString(CultureInfo.InvariantCulture))
                    .AppendLine("Heading=" + (Value("Plane Heading Degrees True") * 180 / Math.PI).ToString(CultureInfo.InvariantCulture))
                    .AppendLine()
                    .AppendLine("[DateTimeSeason]")
                    .AppendLine("Year=" + time.Year).AppendLine("Day=" + time.DayOfYear).AppendLine("Hours=" + time.Hour)
                    .AppendLine("Minutes=" + time.Minute).AppendLine("Seconds=" + time.Second);
            }
            File.WriteAllText(fileName, text.ToString(), new UTF8Encoding(true));
            RaiseSystemEvent("FlightSaved", 0);
        }

        public void FlightPlanLoad(string fileName)
        {
            CheckOpen();
            if (!File.Exists(fileName) && !File.Exists(fileName + ".pln")) { Fail(SIMCONNECT_EXCEPTION.FILE_NOT_FOUND); return; }
            lock (sim) { flightPlanLoaded = fileName; }
            RaiseSystemEvent("FlightPlanActivated", 0);
        }

        /// <summary>The stand-in has no weather to show: the mode goes to the trace.</summary>
        public void WeatherSetModeTheme(string themeName)
        {
            CheckOpen();
            Trace.WriteLine(SIMCONNECT_WEATHER_MODE.THEME + " " + themeName, "Simulator");
        }

        public void WeatherSetModeCustom()
        {
            CheckOpen();
            Trace.WriteLine(SIMCONNECT_WEATHER_MODE.CUSTOM, "Simulator");
        }

        private static void SetTime(DateTime time)
        {
            values["Zulu Year"] = time.Year;
            values["Zulu Month Of Year"] = time.Month;
            values["Zulu Day Of Month"] = time.Day;
            values["Zulu Day Of Year"] = time.DayOfYear;
            values["Zulu Time"] = time.TimeOfDay.TotalSeconds;
            values["Time Zone Offset"] = 0;
        }

        private static Dictionary<string, Dictionary<string, string>> ReadIni(string fileName)
        {
            var sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> keys = null;
            foreach (string raw in File.ReadAllLines(fileName, Encoding.Default))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    sections[line.Substring(1, line.Length - 2)] = keys;
                }
                else if (keys != null && equals > 0)
                {
                    keys[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            return sections;
        }

        /// <summary>Reads N47° 25' 53.88" (or a plain number) as degrees.</summary>
        private static double Angle(string text)
        {
            if (String.IsNullOrWhiteSpace(text)) { return 0; }
            var parts = System.Text.RegularExpressions.Regex.Matches(text, @"[\d.]+").Cast<System.Text.RegularExpressions.Match>()
                .Select(m => Double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
            double degrees = parts.Select((p, i) => p / Math.Pow(60, i)).Sum();
            return "SWsw-".IndexOf(text.Trim()[0]) >= 0 ? -degrees : degrees;
        }

        private static string Angle(double degrees, string positive, string negative)
        {
            double a = Math.Abs(degrees);
            int d = (int)Math.Floor(a);
            int m = (int)Math.Floor((a - d) * 60);
            double s = ((a - d) * 60 - m) * 60;
            return (degrees < 0 ? negative : positive) + d + "° " + m + "' " + s.ToString("0.00", CultureInfo.InvariantCulture) + "\"";
        }
    }
}
