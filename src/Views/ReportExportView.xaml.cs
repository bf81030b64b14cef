/*
 * Shows the progress of a running report export in its own window. Export starts a one-second
 * elapsed-time counter and wraps the exporter's overall, file and per-module progress for binding.
 * It then runs ExportAsync on the thread pool; when that completes, the exporter is disposed, the
 * timer stops and a failure is shown as an alert. OpenReportCommand later acts on the stored
 * result. The close action handed over by the settings window runs when this window closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using AnalyzeUI.Localization;
using AnalyzeUI.Reports;
using AnalyzeUI.Reports.Exporters;
using AnalyzeUI.Reports.Progress;
using AnalyzeUI.Views.Report.Models;
using LUE.Binder;
using LUE.Controls;
using LUE.Dialogs;
using Lang = LUE.Localization.Lang;

namespace AnalyzeUI.Views.Report.Views
{
    /// <summary>
    /// ReportExportView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportExportView : UserControl
    {
        public ReportExportView()
        {
            InitializeComponent();
        }
    }

    public class ReportExportView_Model : WindowModel
    {
        private readonly Exporter exporter;
        private readonly Action closeAction;

        public ReportExportView_Model(Exporter exporter, Action closeAction)
        {
            this.exporter = exporter;
            this.closeAction = closeAction;
        }

        /// <summary>
        /// Get-only with no initializer, so it always reports false.
        /// </summary>
        public override bool UseCaption { get; }
        public override string Title { get; set; } = Lang.Get(LangKey.ExportTask);
        public override double Width { get; set; } = 800;
        public override double Height { get; set; } = 600;

        private readonly DispatcherTimer timer = new DispatcherTimer();

        public TimeSpan Duration
        {
            get => GetValue<TimeSpan>();
            set => SetValue(value);
        }

        public ProgressItem MainProgress
        {
            get => GetValue<ProgressItem>();
            set => SetValue(value);
        }

        public ProgressItem FileProgress
        {
            get => GetValue<ProgressItem>();
            set => SetValue(value);
        }

        public ObservableCollection<ProgressItem> ChildProgressItems
        {
            get => GetValue(() =>
            {
                var items = new ObservableCollection<ProgressItem>();
                var collectionView = CollectionViewSource.GetDefaultView(items);
                // The collection's default view is grouped first by package and then by sort node,
                // so module progress rows show under those group headers.
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription(@"ModuleProgress.Package"));
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription(@"ModuleProgress.SortNode"));
                return items;
            });
        }

        /// <summary>
        /// Requests cancellation from the exporter without awaiting it.
        /// </summary>
        public AsyncCommand CancelCommand => GetAsyncCommand(() => { exporter.CancelAsync(); });

        public AsyncCommand OpenReportCommand
        {
            get => GetAsyncCommand(async () =>
            {
                // The command does nothing until the export task has stored a result. A failed
                // result shows its message instead of opening the path.
                if (result == null)
                {
                    return;
                }

                if (result.Succeed == false)
                {
                    await LightAlert.ShowModalAsync(Window.DialogHost, result.Message).ConfigureAwait(false);
                    return;
                }

                Process.Start(result.Path);
            });
        }


        public void Export()
        {
            TimerStart();
            Title = OwnerWindow?.Title;
            MainProgress = new ProgressItem(exporter.Progress);
            FileProgress = new ProgressItem(exporter.Progress.FileProgress);

            exporter.Progress.ModuleProgressChange = (childProgress) =>
            {
                // The exporter can raise this callback while ExportAsync runs on the thread pool,
                // so additions to the bound collection go through Invoke at background priority.
                Invoke(() => { ChildProgressItems.Add(new ProgressItem(childProgress)); }, DispatcherPriority.Background);
            };
            Task.Run(async () =>
            {
                // Setting result here is what enables OpenReportCommand. Disposal and the timer
                // stop follow only once the export has completed.
                result = await exporter.ExportAsync().ConfigureAwait(false);
                exporter.Dispose();
                timer.Stop();
                if (!result.Succeed)
                {
                    await LightAlert.ShowModalAsync(Window?.DialogHost, result.Message).ConfigureAwait(false);
                }
            });
        }

        private ReportResult result;

        private void TimerStart()
        {
            timer.Interval = new TimeSpan(0, 0, 1);
            // Each tick adds the one-second interval to Duration, so after 90 ticks it reads
            // 00:01:30.
            timer.Tick += (o, e) => { Duration = Duration.Add(timer.Interval); };
            timer.Start();
        }

        protected override void OnWindowClosed()
        {
            base.OnWindowClosed();
            // Runs the close action passed in by the settings window, which handed it over when it
            // opened this window.
            closeAction?.Invoke();
        }
    }
}
