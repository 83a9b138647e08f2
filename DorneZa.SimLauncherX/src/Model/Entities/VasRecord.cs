/*
 * Stores one sample of virtual memory, CPU usage and time together with position, heading and
 * ground speed, as plain get/set properties.
 */
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model.Entities
{
    /// <summary>
    /// Unlike FpsRecord, no property change raises an event, so a view must re-read the record to
    /// see new values.
    /// </summary>
    public class VasRecord
    {
        private double virtualMemory;
        public double VirtualMemory
        {
            get { return virtualMemory; }
            set { virtualMemory = value; }
        }

        private double cpuUsage;
        public double CpuUsage
        {
            get { return cpuUsage; }
            set { cpuUsage = value; }
        }

        private double time;
        public double Time
        {
            get { return time; }
            set { time = value; }
        }
        
        /// <summary>
        /// No initializer, so Location stays null until it is assigned.
        /// </summary>
        private GeoLocation location;
        public GeoLocation Location
        {
            get { return location; }
            set { location = value; }
        }

        private double heading;
        public double Heading
        {
            get { return heading; }
            set { heading = value; }
        }

        private double groundSpeed;
        public double GroundSpeed
        {
            get { return groundSpeed; }
            set { groundSpeed = value; }
        }
    }
}
