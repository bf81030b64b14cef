/*
 * Builds the ExportNode tree the data selection panel shows from the engine contexts selected in
 * the shared report settings. Load resets the tree and, for each selected engine, asks
 * FindEngineContextRootNode for its DataNode root and clones it recursively under one shared Root.
 * Each engine's top clone is recorded in EngineContextNodes. Cloning reads ContainsDeleteData from
 * the data settings panel, so that flag must be set before Load runs. Verification always
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnalyzeUI.Engine.Models;
using AnalyzeUI.Reports.Models;
using AnalyzeUI.Engine.Models.Data;
using LUE.Binder;

namespace AnalyzeUI.Views.Report.Views.Panels
{
    public class DataSelectView_Model : ViewModel,IPanelViewModel
    {
        public DataSelectView_Model(ReportSettingsView_Model reportSettingsViewModel)
        {
            ReportSettingsViewModel = reportSettingsViewModel;

            // The default takes the engine data context's root node, and the setter lets callers
            // choose another node.
            FindEngineContextRootNode = (engineContext) => 
            {
                return engineContext.DataContext.RootNode;
            };
        }

        #region 公开属性

        public ReportSettingsView_Model ReportSettingsViewModel { get; }

        public Func<EngineContext, DataNode> FindEngineContextRootNode { get; set; }

        public ExportNode Root
        {
            get => GetValue<ExportNode>();
            private set => SetValue(value);
        }

        #endregion

        #region 内部属性

        /// <summary>
        /// Maps each selected engine to its top-level cloned node; Add throws if the same
        /// EngineContext is selected twice.
        /// </summary>
        internal Dictionary<EngineContext, ExportNode> EngineContextNodes { get; private set; } = new Dictionary<EngineContext, ExportNode>();

        #endregion

        #region 公开方法

        public void Load()
        {
            // Both are recreated so repeated Load calls do not pile up nodes from earlier runs.
            EngineContextNodes = new Dictionary<EngineContext, ExportNode>();
            Root = new ExportNode();

            if (ReportSettingsViewModel == null)
                return;

            var engineList = ReportSettingsViewModel.BasicSettingViewModel.EngineContexts.Where(o => o.IsSelected);
            foreach (var engine in engineList)
            {
                var engineRootNode = FindEngineContextRootNode(engine.EngineContext);

                if(engineRootNode != null)
                    CloneDataNode(engineRootNode, Root, node => EngineContextNodes.Add(engine.EngineContext, node));
            }
        }

        public (bool isSuccess, string message) Verification() => (true, string.Empty);

        #endregion

        #region 内部方法
        private void CloneDataNode(DataNode oldNode, ExportNode parent , Action<ExportNode> callback = null)
        {
            // File system log nodes and labels are left out of the tree, and their counts are
            // removed from the parent; for example, a parent Total of 100 with a skipped child of
            // 30 becomes 70.
            if (oldNode.View.Type == DataNodeType.FileSystemLogLabel || oldNode.Parser.ViewType == "FileSystemLog" || oldNode.View.Type == DataNodeType.Label)
            {
                if (parent != null)
                {
                    parent.Total -= oldNode.Total;
                    parent.TotalRecovery -= oldNode.TotalRecovery;
                }

                return;
            }

            if (ReportSettingsViewModel == null)
                return;

            // The delete-data choice is passed into every cloned node, not only the top one.
            var node = new ExportNode(oldNode, ReportSettingsViewModel.DataSettingViewModel.ContainsDeleteData) { Parent = parent };
            parent.Nodes.Add(node);

            callback?.Invoke(node);

            // Children recurse without the callback and keep the same skip rules.
            foreach (var child in oldNode.Nodes)
            {
                CloneDataNode(child, node , null);
            }
        }
        #endregion
    }
}
