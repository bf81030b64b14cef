/*
 * Code-behind for the data selection panel; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace AnalyzeUI.Views.Report.Views.Panels
{
    /// <summary>
    /// DataSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSelectView : UserControl
    {
        public DataSelectView()
        {
            InitializeComponent();
        }
    }
}
