// Stands in for Telerik Reporting: reports, their sources and the report processor; rendering gives an empty document.
using System.Collections;

namespace Telerik.Reporting
{
    public enum Caption
    {
        Route
    }

    public enum LogoType
    {
        Colored
    }

    public interface IReportDocument
    {
    }

    public class Report : IReportDocument
    {
        public object DataSource { get; set; }
    }

    public class ObjectDataSource
    {
        public object DataSource { get; set; }
    }

    public abstract class ReportSource
    {
    }

    public class InstanceReportSource : ReportSource
    {
        public IReportDocument ReportDocument { get; set; }
    }
}

namespace Telerik.Reporting.Processing
{
    public class RenderingResult
    {
        public RenderingResult(byte[] documentBytes)
        {
            DocumentBytes = documentBytes;
        }

        public byte[] DocumentBytes { get; private set; }
    }

    public class ReportProcessor
    {
        /// <summary>Renders the report in the format (e.g. "DOCX"); no renderer here, so the document is empty.</summary>
        public RenderingResult RenderReport(string format, ReportSource reportSource, Hashtable deviceInfo)
        {
            return new RenderingResult(new byte[0]);
        }
    }
}
