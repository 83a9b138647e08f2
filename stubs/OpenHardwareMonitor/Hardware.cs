// Stands in for OpenHardwareMonitorLib (OpenHardwareMonitor.Hardware): a Computer that finds no hardware, so no GPU sensors.
namespace OpenHardwareMonitor.Hardware
{
    public enum HardwareType
    {
        GpuNvidia
    }

    public enum SensorType
    {
        Load
    }

    public interface ISensor
    {
        SensorType SensorType { get; }
        string Name { get; }
        float? Value { get; }
    }

    public interface IHardware
    {
        HardwareType HardwareType { get; }
        ISensor[] Sensors { get; }
        void Update();
    }

    public class Computer
    {
        private IHardware[] hardware = new IHardware[0];

        public bool GPUEnabled { get; set; }

        public IHardware[] Hardware {
            get { return hardware; }
        }

        /// <summary>
        /// Reading the machine's sensors needs the real library's driver; this stand-in finds none.
        /// </summary>
        public void Open()
        {
        }
    }
}
