/*
 * Code-behind for the data settings control; it only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace AnalyzeUI.Views.Report.Views.Panels
{
    /// <summary>
    /// DataSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSettingView : UserControl
    {
        public DataSettingView()
        {
            InitializeComponent();
        }
    }
}
