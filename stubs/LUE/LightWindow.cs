// Stand-in for the LUE framework's window: a plain WPF window that is its own dialog host.
using System.Windows;

namespace LUE
{
    public class LightWindow : Window
    {
        /// <summary>
        /// Alerts shown over this host are modal to this window.
        /// </summary>
        public LightWindow DialogHost => this;
    }
}
