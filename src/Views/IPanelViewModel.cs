/*
 * Contract for a report settings panel: Load prepares its state, then Verification reports whether
 * it may proceed and gives a message when it may not.
 */
namespace AnalyzeUI.Views.Report.Views
{
    public interface IPanelViewModel
    {
        #region 公开方法
        void Load();

        /// <summary>
        /// 加载完后验证
        /// </summary>
        /// <returns></returns>
        (bool isSuccess, string message) Verification();

        #endregion
    }
}
