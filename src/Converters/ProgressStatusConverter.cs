using AnalyzeUI.Reports.Progress;
using LUE.Converters;
using LUE.Controls;
using System;

namespace AnalyzeUI.Views.Report.Converters
{
    /// <summary>
    /// Turns a progress status into the status light's type.
    /// </summary>
    public class ProgressStatusConverter : ConverterBase
    {

        protected override object ConvertOverride(object value, Type targetType)
        {
            ProgressStatus status;
            if (value is ProgressStatus)
            {
                status = (ProgressStatus)value;
            }
            else
            {
                // Values that are not a ProgressStatus, such as null before binding, show the
                // standard light.
                return LightProgressType.Standard;
            }

            LightProgressType type;
            switch (status)
            {
                case ProgressStatus.Failed:
                    type = LightProgressType.Failed;
                    break;
                // Canceled shows the same light as Failed.
                case ProgressStatus.Canceled:
                    type = LightProgressType.Failed;
                    break;
                case ProgressStatus.Waiting:
                    type = LightProgressType.Waiting;
                    break;
                default:
                    type = LightProgressType.Standard;
                    break;
            }
            return type;
        }

        protected override object ConvertBackOverride(object value, Type targetType)
        {
            // Binding is one-way only.
            throw new NotImplementedException();
        }
    }
}
