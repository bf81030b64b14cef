/*
 * Holds the data panel's export options as bindable flags: whether deleted data is included,
 * whether network resources are exported, and which file and source hashes to create. Load has
 * nothing to prepare and Verification always passes, so this panel never blocks progress.
 * DataSelectView_Model reads ContainsDeleteData through the shared ReportSettingsView_Model when
 * it clones nodes.
 */
using LUE.Binder;

namespace AnalyzeUI.Views.Report.Views.Panels
{
    public class DataSettingView_Model : ViewModel, IPanelViewModel
    {
        #region 构造函数
        public DataSettingView_Model(ReportSettingsView_Model reportSettingsViewModel)
        {
            ReportSettingsViewModel = reportSettingsViewModel;
        }
        #endregion

        #region 公开属性

        public ReportSettingsView_Model ReportSettingsViewModel { get; }

        #endregion

        #region 数据存储相关
        public bool ContainsDeleteData
        {
            // Starts true, so deleted data is included unless the user clears it.
            get => GetValue(() => true);
            set => SetValue(value);
        }
        #endregion

        #region 案件信息相关
        public bool ExportNetworkRes
        {
            // Unlike ContainsDeleteData, these flags pass no initial-value lambda.
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool CreateFileMD5
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool CreateFileSHA256
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool CreateSourceMD5
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        #endregion

        #region 公开方法
        public void Load()
        {
        }

        public (bool isSuccess, string message) Verification() => (true, string.Empty);

        #endregion
    }
}
