// Stand-in for the LUE framework's folder picker: the Windows folder browser dialog.
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace LUE.FileDialogs
{
    public class LightOpenFolder
    {
        public string Path { get; private set; }

        public bool? ShowModal(Window owner)
        {
            var parent = new NativeWindow();
            parent.AssignHandle(new WindowInteropHelper(owner).Handle);
            using (var dialog = new FolderBrowserDialog())
            {
                var result = dialog.ShowDialog(parent);
                parent.ReleaseHandle();
                if (result != DialogResult.OK)
                {
                    return false;
                }

                Path = dialog.SelectedPath;
                return true;
            }
        }
    }
}
