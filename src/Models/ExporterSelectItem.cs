/*
 * Wraps an Exporter with a bindable selection flag so a list can show exporters as checkable
 * items.
 */
using AnalyzeUI.Reports.Exporters;
using LUE.Binder;

namespace AnalyzeUI.Views.Report.Models
{
    public class ExporterSelectItem : Model
    {
        public ExporterSelectItem(Exporter exporter)
        {
            Exporter = exporter;
        }

        public Exporter Exporter { get;}

        public bool IsSelected
        {
            // The lambda supplies the value before any set, so items start out selected.
            get => GetValue(() => true);
            set=> SetValue(value);
        }
    }
}
