// Stand-in for the LUE framework's alert: a message box, modal to the host's window.
using System.Threading.Tasks;
using System.Windows;

namespace LUE.Dialogs
{
    public static class LightAlert
    {
        /// <summary>
        /// Shows the message on the host's dispatcher, so worker threads may call it.
        /// </summary>
        public static Task ShowModalAsync(LightWindow dialogHost, string message)
        {
            return dialogHost == null
                ? Task.FromResult(MessageBox.Show(message))
                : dialogHost.Dispatcher.InvokeAsync(() => MessageBox.Show(dialogHost, message)).Task;
        }
    }
}
