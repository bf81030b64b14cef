// Stand-in for the LUE framework's controls: the status light's types and a tab control that
// exposes its header panel.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace LUE.Controls
{
    public enum LightProgressType
    {
        Standard,
        Waiting,
        Failed,
    }

    public class LightTabControl : TabControl
    {
        /// <summary>
        /// The panel that holds the tab headers, found in the template.
        /// </summary>
        public Panel Header { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Header = FindHeader(this);
        }

        private static TabPanel FindHeader(DependencyObject parent)
        {
            return Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(parent))
                .Select(index => VisualTreeHelper.GetChild(parent, index))
                .Select(child => child as TabPanel ?? FindHeader(child))
                .FirstOrDefault(panel => panel != null);
        }
    }
}
