/*
 * Tracks memory, CPU, GPU load, affinity, start time and responsiveness for one simulator process,
 * and exposes each value as a change-notifying property for binding. The constructor picks one of
 * two modes. In local mode, Update reads a Process object and hardware sensors directly. In remote
 * mode, Update asks a socket client for a serialized snapshot and copies its values in. Callers
 * invoke Update repeatedly, and CPU usage comes from the difference between two consecutive local
 * samples, so the first local call only primes the sample fields. Stop clears the memory, affinity
 * and start-time values.
 */
using GalaSoft.MvvmLight;
using DorneZa.Utilities;
using OpenHardwareMonitor.Hardware;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace DorneZa.SimLauncherX.Common
{
    public class SimProcess : ObservableObject
    {
        /// <summary>
        /// Set only by the local constructor. It is null in remote mode and for instances made by
        /// the private constructor, so the local branch of Update does nothing for those.
        /// </summary>
        System.Diagnostics.Process process;
        /// <summary>
        /// Hardware monitor opened with GPU sensors enabled. Its hardware list is read once at
        /// construction to detect an Nvidia GPU and again on every local Update.
        /// </summary>
        Computer computer;
        /// <summary>
        /// Selects the branch Update takes; it is true only when the instance is constructed with a
        /// socket client.
        /// </summary>
        bool isRemote;
        /// <summary>
        /// Used only in remote mode; Update checks Connected before each request.
        /// </summary>
        AsynchronousSocketClient client;

        /// <summary>
        /// The <see cref="IsNvidiaGpu" /> property's name.
        /// </summary>
        public const string IsNvidiaGpuPropertyName = "IsNvidiaGpu";
        /// <summary>
        /// Written directly by SetIsNvidiaGpu in local mode, bypassing the setter, and through the
        /// setter from a remote snapshot. When it is false, local Update skips the GPU memory
        /// sensor, so GpuMemoryLoad keeps its last value.
        /// </summary>
        private bool isNvidiaGpu = false;
        /// <summary>
        /// Sets and gets the IsNvidiaGpu property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsNvidiaGpu
        {
            get
            {
                return isNvidiaGpu;
            }

            set
            {
                // Equal values return early, so an unchanged sample raises no events. Every
                // notifying setter below follows the same order: changing, assign, changed.
                if (isNvidiaGpu == value)
                {
                    return;
                }

                RaisePropertyChanging(IsNvidiaGpuPropertyName);
                isNvidiaGpu = value;
                RaisePropertyChanged(IsNvidiaGpuPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PeakVirtualMemory" /> property's name.
        /// </summary>
        public const string PeakVirtualMemoryPropertyName = "PeakVirtualMemory";
        /// <summary>
        /// Memory values are in mebibytes because Update divides byte counts by 1048576.0; for
        /// example, 524288000 bytes becomes 500.0.
        /// </summary>
        private double peakVirtualMemory = 0;

        public double PeakVirtualMemory
        {
            get
            {
                return peakVirtualMemory;
            }

            set
            {
                if (peakVirtualMemory == value)
                {
                    return;
                }

                RaisePropertyChanging(PeakVirtualMemoryPropertyName);
                peakVirtualMemory = value;
                RaisePropertyChanged(PeakVirtualMemoryPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="VirtualMemory" /> property's name.
        /// </summary>
        public const string VirtualMemoryPropertyName = "VirtualMemory";
        private double virtualMemory = 0;

        public double VirtualMemory
        {
            get
            {
                return virtualMemory;
            }

            set
            {
                if (virtualMemory == value)
                {
                    return;
                }

                RaisePropertyChanging(VirtualMemoryPropertyName);
                virtualMemory = value;
                RaisePropertyChanged(VirtualMemoryPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PeakWorkingSet" /> property's name.
        /// </summary>
        public const string PeakWorkingSetPropertyName = "PeakWorkingSet";
        private double peakWorkingSet = 0;

        public double PeakWorkingSet
        {
            get
            {
                return peakWorkingSet;
            }

            set
            {
                if (peakWorkingSet == value)
                {
                    return;
                }

                RaisePropertyChanging(PeakWorkingSetPropertyName);
                peakWorkingSet = value;
                RaisePropertyChanged(PeakWorkingSetPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="WorkingSet" /> property's name.
        /// </summary>
        public const string WorkingSetPropertyName = "WorkingSet";
        private double workingSet = 0;

        public double WorkingSet
        {
            get
            {
                return workingSet;
            }

            set
            {
                if (workingSet == value)
                {
                    return;
                }

                RaisePropertyChanging(WorkingSetPropertyName);
                workingSet = value;
                RaisePropertyChanged(WorkingSetPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PrivateMemory" /> property's name.
        /// </summary>
        public const string PrivateMemoryPropertyName = "PrivateMemory";
        private double privateMemory = 0;

        public double PrivateMemory
        {
            get
            {
                return privateMemory;
            }

            set
            {
                if (privateMemory == value)
                {
                    return;
                }

                RaisePropertyChanging(PrivateMemoryPropertyName);
                privateMemory = value;
                RaisePropertyChanged(PrivateMemoryPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="AffinityMask" /> property's name.
        /// </summary>
        public const string AffinityMaskPropertyName = "AffinityMask";
        /// <summary>
        /// Display string in the form "(decimal mask) binary digits". This default and the reset in
        /// Stop use eight zero digits, while ConvertAffinityMask produces twelve.
        /// </summary>
        private string affinityMask = "(0) 00000000";

        public string AffinityMask
        {
            get
            {
                return affinityMask;
            }

            set
            {
                if (affinityMask == value)
                {
                    return;
                }

                RaisePropertyChanging(AffinityMaskPropertyName);
                affinityMask = value;
                RaisePropertyChanged(AffinityMaskPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="StartTime" /> property's name.
        /// </summary>
        public const string StartTimePropertyName = "StartTime";
        private DateTime startTime;

        public DateTime StartTime
        {
            get
            {
                return startTime;
            }

            set
            {
                if (startTime == value)
                {
                    return;
                }

                RaisePropertyChanging(StartTimePropertyName);
                startTime = value;
                RaisePropertyChanged(StartTimePropertyName);
            }
        }

        /// <summary>
        /// The Previous* fields and the current sample fields hold two consecutive readings for the
        /// CPU usage calculation. They are XmlIgnore, so a serialized snapshot does not carry them.
        /// </summary>
        DateTime previousSampleTime;

        [XmlIgnore]
        public DateTime PreviousSampleTime
        {
            get
            {
                return previousSampleTime;
            }

            set
            {
                previousSampleTime = value;
            }
        }

        TimeSpan previousTotalProcessorTime;

        [XmlIgnore]
        public TimeSpan PreviousTotalProcessorTime
        {
            get
            {
                return previousTotalProcessorTime;
            }

            set
            {
                previousTotalProcessorTime = value;
            }
        }

        /// <summary>
        /// MaxValue marks that no sample has been taken yet. Update copies it into the previous
        /// fields on the first call, which keeps the CPU calculation from running until a second
        /// sample exists.
        /// </summary>
        DateTime sampleTime = DateTime.MaxValue;

        [XmlIgnore]
        public DateTime SampleTime
        {
            get
            {
                return sampleTime;
            }

            set
            {
                sampleTime = value;
            }
        }

        /// <summary>
        /// Same no-sample marker as sampleTime, checked through its previous copy before usage is
        /// computed.
        /// </summary>
        TimeSpan totalProcessorTime = TimeSpan.MaxValue;

        [XmlIgnore]
        public TimeSpan TotalProcessorTime
        {
            get
            {
                return totalProcessorTime;
            }

            set
            {
                totalProcessorTime = value;
            }
        }

        /// <summary>
        /// The <see cref="CpuUsage" /> property's name.
        /// </summary>
        public const string CpuUsagePropertyName = "CpuUsage";
        /// <summary>
        /// Percentage of total machine CPU capacity, averaged over the interval between the last
        /// two local samples.
        /// </summary>
        private double cpuUsage = 0;

        public double CpuUsage
        {
            get
            {
                return cpuUsage;
            }

            set
            {
                if (cpuUsage == value)
                {
                    return;
                }

                RaisePropertyChanging(CpuUsagePropertyName);
                cpuUsage = value;
                RaisePropertyChanged(CpuUsagePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="GpuLoad" /> property's name.
        /// </summary>
        public const string GpuLoadPropertyName = "GpuLoad";
        private double gpuLoad = 0;

        public double GpuLoad
        {
            get
            {
                return gpuLoad;
            }

            set
            {
                if (gpuLoad == value)
                {
                    return;
                }

                RaisePropertyChanging(GpuLoadPropertyName);
                gpuLoad = value;
                RaisePropertyChanged(GpuLoadPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="GpuMemoryLoad" /> property's name.
        /// </summary>
        public const string GpuMemoryLoadPropertyName = "GpuMemoryLoad";
        private double gpuMemoryLoad = 0;

        public double GpuMemoryLoad
        {
            get
            {
                return gpuMemoryLoad;
            }

            set
            {
                if (gpuMemoryLoad == value)
                {
                    return;
                }

                RaisePropertyChanging(GpuMemoryLoadPropertyName);
                gpuMemoryLoad = value;
                RaisePropertyChanged(GpuMemoryLoadPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Responding" /> property's name.
        /// </summary>
        public const string RespondingPropertyName = "Responding";

        [XmlIgnore]
        private bool responding = true;

        public bool Responding
        {
            get
            {
                return responding;
            }

            set
            {
                if (responding == value)
                {
                    return;
                }

                RaisePropertyChanging(RespondingPropertyName);
                responding = value;
                RaisePropertyChanged(RespondingPropertyName);
            }
        }

        /// <summary>
        /// Leaves process and client null and isRemote false, so Update on such an instance does
        /// nothing.
        /// </summary>
        private SimProcess()
        {
        }

        /// <summary>
        /// Remote mode: no hardware monitor is opened, and every value arrives through the client
        /// in Update.
        /// </summary>
        public SimProcess(AsynchronousSocketClient client)
        {
            this.isRemote = true;
            this.client = client;
        }

        /// <summary>
        /// Local mode: the monitor must be opened before SetIsNvidiaGpu, because that method reads
        /// computer.Hardware.
        /// </summary>
        public SimProcess(System.Diagnostics.Process process)
        {
            this.process = process;

            this.computer = new Computer();
            this.computer.GPUEnabled = true;
            this.computer.Open();

            SetIsNvidiaGpu();
        }

        /// <summary>
        /// Resets only the memory, affinity and start-time values. CPU usage, GPU loads, Responding
        /// and the sample history keep their current values.
        /// </summary>
        public void Stop()
        {
            this.PeakVirtualMemory = 0;
            this.VirtualMemory = 0;
            this.PeakWorkingSet = 0;
            this.WorkingSet = 0;
            this.PrivateMemory = 0;
            this.AffinityMask = "(0) 00000000";
            this.StartTime = default(DateTime);
        }

        /// <summary>
        /// Each call takes one sample. In local mode, CPU usage is computed only from the second
        /// call on.
        /// </summary>
        public async System.Threading.Tasks.Task Update()
        {
            if (isRemote == false)
            {
                // Once the process has exited, nothing is sampled, and the last values stay in
                // place.
                if (process != null && !process.HasExited)
                {
                    // Any exception, such as one from the process exiting between the HasExited
                    // check and the reads, is swallowed. Properties set before the failure keep
                    // their new values, and the rest keep their old ones.
                    try
                    {
                        // Process caches its property values, so Refresh is needed for the reads
                        // below to return current figures.
                        process.Refresh();

                        // Every hardware item is updated, and GpuLoad is taken from each item that
                        // has a Load sensor named "GPU Core", so with several such items the last
                        // one in the list wins. A sensor with no value counts as 0.
                        foreach (var hardware in computer.Hardware)
                        {
                            hardware.Update();

                            var sensor = hardware.Sensors.FirstOrDefault(x => x.SensorType == SensorType.Load && x.Name == "GPU Core");
                            if (sensor != null)
                            {
                                this.GpuLoad = sensor.Value ?? 0;
                            }

                            if (this.IsNvidiaGpu)
                            {
                                sensor = hardware.Sensors.FirstOrDefault(x => x.SensorType == SensorType.Load && x.Name == "GPU Memory");
                                if (sensor != null)
                                {
                                    this.GpuMemoryLoad = sensor.Value ?? 0;
                                }
                            }
                        }


                        PeakVirtualMemory = process.PeakVirtualMemorySize64 / 1048576.0;
                        VirtualMemory = process.VirtualMemorySize64 / 1048576.0;
                        PeakWorkingSet = process.PeakWorkingSet64 / 1048576.0;
                        WorkingSet = process.WorkingSet64 / 1048576.0;
                        PrivateMemory = process.PrivateMemorySize64 / 1048576.0;
                        // For example, an affinity of 15 is stored as "(15) 000000001111".
                        AffinityMask = ConvertAffinityMask(process.ProcessorAffinity);
                        StartTime = process.StartTime;

                        // These copies must run before the current fields are overwritten below;
                        // otherwise previous and current would be equal and no usage could be
                        // computed.
                        this.PreviousSampleTime = this.sampleTime;
                        this.PreviousTotalProcessorTime = this.totalProcessorTime;

                        this.SampleTime = DateTime.Now;
                        this.TotalProcessorTime = process.TotalProcessorTime;

                        // Skips the first sample, where the previous fields still hold the
                        // MaxValue markers, and skips two samples with the same timestamp.
                        if (previousTotalProcessorTime != TimeSpan.MaxValue && 
                            previousSampleTime != DateTime.MaxValue && 
                            sampleTime != previousSampleTime)
                        {
                            double elapsedSeconds = this.sampleTime.Subtract(this.previousSampleTime).TotalSeconds;
                            if (elapsedSeconds > 0)
                            {
                                // Processor time gained, divided by elapsed wall time multiplied
                                // by the logical processor count. For example, 1 s of processor
                                // time over 2 s on 4 processors gives 1 / (4 × 2) × 100 = 12.5.
                                this.CpuUsage = (this.totalProcessorTime - this.previousTotalProcessorTime).TotalSeconds / (Environment.ProcessorCount * elapsedSeconds) * 100;
                            }
                        }

                        Responding = process.Responding;
                    }
                    catch { }
                }
            }
            else
            {
                // Remote mode does nothing while the client is missing or disconnected.
                if (client != null && client.Connected)
                {
                    string data = await client.SendString("simprocess get", 5);
                    if (!string.IsNullOrWhiteSpace(data))
                    {
                        // The reply is split on commas, and only the second piece is deserialized.
                        // A reply with fewer than two pieces, or one that deserializes to null,
                        // leaves every property unchanged.
                        var lines = data.Split(new char[] { ',' });
                        if (lines.Length > 1)
                        {
                            var p = lines[1].DeSerializeFromString<SimProcess>();
                            if (p != null)
                            {
                                // Values are copied through the setters so change events fire. The
                                // sample-time fields are not copied, so CpuUsage is taken from the
                                // snapshot rather than recomputed here.
                                GpuLoad = p.gpuLoad;
                                Responding = p.responding;
                                GpuMemoryLoad = p.gpuMemoryLoad;
                                PeakVirtualMemory = p.peakVirtualMemory;
                                VirtualMemory = p.virtualMemory;
                                PeakWorkingSet = p.peakWorkingSet;
                                WorkingSet = p.workingSet;
                                PrivateMemory = p.privateMemory;
                                AffinityMask = p.affinityMask;
                                StartTime = p.startTime;
                                CpuUsage = p.cpuUsage;
                                IsNvidiaGpu = p.isNvidiaGpu;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders the mask as "(decimal) binary", keeping only the lowest 12 of 32 bits. Bits are
        /// written least significant first, padded with '0' to 32 characters, reversed, and the
        /// first 20 characters are dropped. For example, 15 fills positions 0–3 with '1', reverses
        /// to 28 zeros followed by 1111, and returns "(15) 000000001111".
        /// </summary>
        private string ConvertAffinityMask(System.IntPtr y)
        {
            var number = (Int64)y;
            var result = new char[32]; //32 bits

            var pos = 0;
            //convert number to bits
            while (number != 0)
            {
                result[pos++] = ((number & 1) == 1) ? '1' : '0';
                number >>= 1;
            }
            //fill-up the empty positions
            for (var i = pos; i < 32; i++)
                result[i] = '0';

            Array.Reverse(result, 0, 32);

            return string.Format("({0}) {1}", ((Int64)y).ToString(), new string(result).Substring(20));
        }

        /// <summary>
        /// Writes the field directly, so no change event fires. The result is true when any
        /// hardware item reports the Nvidia GPU type.
        /// </summary>
        private void SetIsNvidiaGpu()
        {
            this.isNvidiaGpu = computer.Hardware.FirstOrDefault(x => x.HardwareType == HardwareType.GpuNvidia) != null;
        }
    }
}
