/*
 * Runs at most one ProfilerService host for the whole process, kept in a static field. Starting
 * always stops any current host first, so a call with a new port replaces the old listener.
 * Failures are returned as an Exception instead of thrown. A null return means the host opened, or
 * that the named setting was absent.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Telerik.OpenAccess.ServiceHost
{
    public class ServiceHostManager
    {
        private static System.ServiceModel.ServiceHost hostInstance;

        /// <summary>
        /// Looks up the port in appSettings under the given key. A missing key returns null and
        /// starts nothing. A non-numeric value comes back as the exception from Int32.Parse.
        /// </summary>
        public static Exception StartProfilerService(string name)
        {
            try
            {
                string p = System.Configuration.ConfigurationManager.AppSettings[name];
                if (p != null)
                {
                    int port = Int32.Parse(p);
                    return StartProfilerService(port);
                }
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        public static Exception StartProfilerService(int port)
        {            
            try
            {
                // Done first so a restart on another port does not leave the old host listening.
                StopProfilerService();                
                string baseAddress = String.Format("net.tcp://{0}:{1}/ServerTasks",
                    System.Net.Dns.GetHostName(), port);
                hostInstance = new System.ServiceModel.ServiceHost(typeof(ProfilerService),
                    new Uri(baseAddress));
                // Transport security with streamed transfer. Send and receive both time out after
                // 30 seconds.
                NetTcpBinding myBinding = new NetTcpBinding(SecurityMode.Transport);
                myBinding.TransferMode = TransferMode.Streamed;
                myBinding.MaxReceivedMessageSize = 22147483647L; 
                myBinding.SendTimeout = new TimeSpan(0, 0, 30);
                myBinding.ReceiveTimeout = new TimeSpan(0, 0, 30);
                myBinding.ReaderQuotas.MaxDepth = 64;
                myBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                myBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                myBinding.ReaderQuotas.MaxBytesPerRead = 4096;
                myBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
                hostInstance.AddServiceEndpoint(typeof(IProfilerService),
                  myBinding, baseAddress);
                // Behaviors is keyed by type, so any existing metadata behavior is removed before
                // a fresh one is added.
                ServiceMetadataBehavior behavior = hostInstance.Description.Behaviors.Find<ServiceMetadataBehavior>();
                if (behavior != null)
                {
                    hostInstance.Description.Behaviors.Remove(behavior);
                }
                behavior = new ServiceMetadataBehavior();
                behavior.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
                hostInstance.Description.Behaviors.Add(behavior);
                hostInstance.AddServiceEndpoint("IMetadataExchange",
                     MetadataExchangeBindings.CreateMexTcpBinding(), "/mex");
                // Open starts listening. Any exception thrown while building or opening the host
                // lands in the catch and is returned.
                hostInstance.Open();
                return null;
            }
            catch(Exception e)
            {
                return e;
            }
        }

        public static void StopProfilerService()
        {
            if (hostInstance!=null)
            {
                // Close, then Dispose. Clearing the field makes a second Stop call do nothing.
                hostInstance.Close();
                ((IDisposable)hostInstance).Dispose();
                hostInstance = null;
            }
        }
    }
}
