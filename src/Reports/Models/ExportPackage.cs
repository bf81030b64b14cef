using System.Collections.Generic;
using AnalyzeUI.Engine.Models;

namespace AnalyzeUI.Reports.Models
{
    /// <summary>
    /// One package of the report: its folder, its chosen data tree and its device info.
    /// </summary>
    public class ExportPackage
    {
        public EngineContext EngineContext { get; set; }

        public string Name { get; set; }

        public string PackageDir { get; set; }

        public ExportNode Root { get; set; }

        public Dictionary<string, string> DeviceInfos { get; set; }
    }
}
