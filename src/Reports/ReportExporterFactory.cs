using System.Collections.Generic;
using AnalyzeUI.Reports.Exporters;

namespace AnalyzeUI.Reports
{
    public static class ReportExporterFactory
    {
        /// <summary>
        /// New exporters, one of each format.
        /// </summary>
        public static List<Exporter> GetExporters() => new List<Exporter> { new HtmlExporter() };
    }
}
