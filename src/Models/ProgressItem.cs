/*
 * Turns a ProgressBase into bindable properties for the UI. The constructor copies MaxValue once
 * and then assigns callbacks on the source, so later value and status changes are pushed into this
 * item. Export and local file progress also push description changes. A ModuleProgress is kept by
 * reference and gets no description callback. Each callback is assigned with "=", which replaces
 * any handler set earlier, so only the last ProgressItem built over a given source is updated.
 */
using AnalyzeUI.Reports.Progress;
using LUE.Binder;

namespace AnalyzeUI.Views.Report.Models
{
    public class ProgressItem : Model
    {
        public ProgressItem(ProgressBase progress)
        {
            // Read only once, so later changes to the source's MaxValue are not followed.
            MaxValue = progress.MaxValue;

            if (progress is ModuleProgress moduleProgress)
            {
                ModuleProgress = moduleProgress;
            }
            else if (progress is ExportProgress exportProgress)
            {
                exportProgress.DescriptionChange = (description) =>
                 {
                     Description = description;
                 };
            }
            else if (progress is LocalFileProgress localFileProgress)
            {
                localFileProgress.DescriptionChange = (description) =>
                 {
                     Description = description;
                 };
            }

            // Every kind of progress gets the value and status callbacks, whichever branch ran
            // above.
            progress.ProgressValueChange = (value) =>
             {
                 Value = value;
             };

            progress.ProgressStatusChange = (status) =>
             {
                 Status = status;
             };
        }

        /// <summary>
        /// Null unless the source was a ModuleProgress.
        /// </summary>
        public ModuleProgress ModuleProgress { get;}

        public string Description { get=> GetValue<string>(); set => SetValue(value); }

        public double MaxValue { get => GetValue<double>(); set=> SetValue(value); }

        public double Value { get => GetValue<double>(); set => SetValue(value); }

        public ProgressStatus Status { get => GetValue<ProgressStatus>(); set=> SetValue(value); }
    }
}
