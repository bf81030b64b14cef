using System.Collections.Generic;
using AnalyzeUI.Engine.Models.Data;

namespace AnalyzeUI.Engine.Models
{
    /// <summary>
    /// The packages of one case, filled by the main program.
    /// </summary>
    public class EngineContextManager
    {
        public string Name { get; set; }

        public List<EngineContext> Contexts { get; set; } = new List<EngineContext>();
    }

    /// <summary>
    /// One dump package and the data tree its analysis produced.
    /// </summary>
    public class EngineContext
    {
        public string Name { get; set; }

        public string PackagePath { get; set; }

        /// <summary>
        /// True while the package is still being analysed.
        /// </summary>
        public bool IsWorking { get; set; }

        public DataContext DataContext { get; set; } = new DataContext();
    }
}
