using System;
using System.Threading;
using System.Threading.Tasks;
using AnalyzeUI.Reports.Progress;

namespace AnalyzeUI.Reports.Exporters
{
    /// <summary>
    /// Writes a report from the settings it is given; it runs once, and its progress is reported
    /// through Progress.
    /// </summary>
    public abstract class Exporter : IDisposable
    {
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        #region 公开属性

        /// <summary>
        /// Shown in the exporter list.
        /// </summary>
        public abstract string Name { get; }

        public ExportProgress Progress { get; } = new ExportProgress();

        protected ReportSettings Settings { get; } = new ReportSettings();

        #endregion

        #region 公开方法

        /// <summary>
        /// Fills the settings; the progress maximums are known when this returns.
        /// </summary>
        public virtual void SetOptions(Action<ReportSettings> options)
        {
            options(Settings);
        }

        /// <summary>
        /// An error or a cancel ends in a result that has not succeeded, with its message.
        /// </summary>
        public Task<ReportResult> ExportAsync() => Task.Run(() =>
        {
            Progress.ProgressStatusChange?.Invoke(ProgressStatus.Running);
            try
            {
                var path = Export(cancellation.Token);
                Progress.ProgressStatusChange?.Invoke(ProgressStatus.Completed);
                return new ReportResult { Succeed = true, Path = path };
            }
            catch (Exception e)
            {
                Progress.ProgressStatusChange?.Invoke(e is OperationCanceledException ? ProgressStatus.Canceled : ProgressStatus.Failed);
                return new ReportResult { Message = e.Message };
            }
        });

        public Task CancelAsync() => Task.Run(() => cancellation.Cancel());

        public void Dispose() => cancellation.Dispose();

        #endregion

        #region 内部方法

        /// <summary>
        /// Writes the report and returns its path.
        /// </summary>
        protected abstract string Export(CancellationToken token);

        #endregion
    }
}
