/*
 * Carries the wizard's choices into an exporter, filled through its SetOptions callback, and
 * brings the outcome back: a succeeded result holds the report path, and any other result holds
 * the error message.
 */
using System.Collections.Generic;
using AnalyzeUI.Reports.Models;

namespace AnalyzeUI.Reports
{
    /// <summary>
    /// What the wizard hands to an exporter.
    /// </summary>
    public class ReportSettings
    {
        public string ReportName { get; set; }
        public string ExportDir { get; set; }
        public List<ExportPackage> Packages { get; set; } = new List<ExportPackage>();

        public string CaseName { get; set; }
        public string CaseNumber { get; set; }
        public string CaseType { get; set; }
        public string CollectionCompany { get; set; }
        public string Submitter { get; set; }

        /// <summary>
        /// Also decides whether the exporter writes a deleted-records column.
        /// </summary>
        public bool ContainsDeleteData { get; set; }
        public bool CreateFileMD5 { get; set; }
        public bool CreateFileSHA256 { get; set; }
        public bool CreateSourceMD5 { get; set; }
    }

    public class ReportResult
    {
        public bool Succeed { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// The report file.
        /// </summary>
        public string Path { get; set; }
    }
}
