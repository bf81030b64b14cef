/*
 * Maps a ProgressStatus to the LightProgressType a progress control shows, for one-way binding
 * only.
 */
using AnalyzeUI.Reports.Progress;
using LUE.Converters;
using LUE.Controls;
using System;

namespace AnalyzeUI.Views.Report.Converters
{
    public class ProgressStatusConverter : ConverterBase
    {

        protected override object ConvertOverride(object value, Type targetType)
        {
            // Null or any value that is not a ProgressStatus falls back to the Standard look.
            if (!(value is ProgressStatus status))
            {
                return LightProgressType.Standard;
            }

            switch (status)
            {
                case ProgressStatus.Failed:
                    return LightProgressType.Failed;
                // Canceled has no look of its own and is drawn like Failed.
                case ProgressStatus.Canceled:
                    return LightProgressType.Failed;
                case ProgressStatus.Waiting:
                    return LightProgressType.Waiting;
                default:
                    return LightProgressType.Standard;
            }
        }

        protected override object ConvertBackOverride(object value, Type targetType)
        {
            // Converting back is not supported, so a two-way binding on this converter throws.
            throw new NotImplementedException();
        }
    }
}
