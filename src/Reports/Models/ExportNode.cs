using System.Collections.ObjectModel;
using AnalyzeUI.Engine.Models.Data;
using LUE.Binder;

namespace AnalyzeUI.Reports.Models
{
    /// <summary>
    /// A node of the tree for choosing what goes into the report; the counts are the data node's.
    /// </summary>
    public class ExportNode : Model
    {
        public ExportNode()
        {
        }

        /// <summary>
        /// Without deleted data, a node without children that holds only deleted records starts
        /// unselected.
        /// </summary>
        public ExportNode(DataNode dataNode, bool containsDeleteData)
        {
            Name = dataNode.Name;
            Total = dataNode.Total;
            TotalRecovery = dataNode.TotalRecovery;
            IsSelected = containsDeleteData || dataNode.Total > 0 || dataNode.Nodes.Count > 0;
        }

        public string Name
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public ExportNode Parent
        {
            get => GetValue<ExportNode>();
            set => SetValue(value);
        }

        public ObservableCollection<ExportNode> Nodes { get; } = new ObservableCollection<ExportNode>();

        public int Total
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int TotalRecovery
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public bool IsSelected
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
    }
}
