using System.Collections.Generic;

namespace AnalyzeUI.Engine.Models.Data
{
    public enum DataNodeType
    {
        Data,
        Label,
        FileSystemLogLabel,
    }

    public class DataContext
    {
        public DataNode RootNode { get; set; }
    }

    /// <summary>
    /// A category or data node of an analysed package. Total counts the records that are not
    /// deleted, TotalRecovery the deleted records that were recovered.
    /// </summary>
    public class DataNode
    {
        public string Name { get; set; }

        public DataNodeView View { get; set; } = new DataNodeView();

        public DataNodeParser Parser { get; set; } = new DataNodeParser();

        public int Total { get; set; }

        public int TotalRecovery { get; set; }

        public List<DataNode> Nodes { get; set; } = new List<DataNode>();
    }

    public class DataNodeView
    {
        public DataNodeType Type { get; set; }
    }

    public class DataNodeParser
    {
        public string ViewType { get; set; }
    }
}
