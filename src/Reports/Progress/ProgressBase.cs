using System;
using AnalyzeUI.Reports.Models;

namespace AnalyzeUI.Reports.Progress
{
    public enum ProgressStatus
    {
        Waiting,
        Running,
        Completed,
        Failed,
        Canceled,
    }

    /// <summary>
    /// Progress that an exporter reports through the callbacks its listener sets.
    /// </summary>
    public abstract class ProgressBase
    {
        public double MaxValue { get; set; }

        public Action<double> ProgressValueChange { get; set; }

        public Action<ProgressStatus> ProgressStatusChange { get; set; }
    }

    /// <summary>
    /// The whole export; each module is handed on through ModuleProgressChange.
    /// </summary>
    public class ExportProgress : ProgressBase
    {
        public Action<string> DescriptionChange { get; set; }

        public LocalFileProgress FileProgress { get; } = new LocalFileProgress();

        public Action<ModuleProgress> ModuleProgressChange { get; set; }
    }

    /// <summary>
    /// Files read from the package folders; the description is the file being read.
    /// </summary>
    public class LocalFileProgress : ProgressBase
    {
        public Action<string> DescriptionChange { get; set; }
    }

    /// <summary>
    /// One exported data node, under its package and top-level category.
    /// </summary>
    public class ModuleProgress : ProgressBase
    {
        public ExportPackage Package { get; set; }

        public ExportNode SortNode { get; set; }

        public string Name { get; set; }
    }
}
