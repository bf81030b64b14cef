using AnalyzeUI.Engine.Models;
using LUE.Binder;

namespace AnalyzeUI.Views.Report.Models
{
    /// <summary>
    /// Wraps a package with a selection flag for the package list; packages start unselected.
    /// </summary>
    public class EngineContextSelectItem : Model
    {
        public EngineContextSelectItem(EngineContext engineContext)
        {
            EngineContext = engineContext;
        }

        public EngineContext EngineContext { get; }

        public bool IsSelected
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
    }
}
