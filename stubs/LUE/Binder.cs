// Stand-in for the LUE framework's binder: a property store with change notification, commands,
// and a window model that opens its view in a plain WPF window.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LUE.Binder
{
    public class Model : INotifyPropertyChanged
    {
        private readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetValue<T>([CallerMemberName] string name = null) => values.TryGetValue(name, out var value) ? (T)value : default(T);

        /// <summary>
        /// The factory's value is stored on the first read.
        /// </summary>
        protected T GetValue<T>(Func<T> factory, [CallerMemberName] string name = null) => (T)values.GetOrAdd(name, key => factory());

        protected void SetValue<T>(T value, [CallerMemberName] string name = null)
        {
            values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class ViewModel : Model
    {
        protected Command GetCommand(Action execute, [CallerMemberName] string name = null) => GetValue(() => new Command(execute), name);

        protected AsyncCommand GetAsyncCommand(Func<Task> execute, [CallerMemberName] string name = null) => GetValue(() => new AsyncCommand(execute), name);

        protected AsyncCommand GetAsyncCommand(Action execute, [CallerMemberName] string name = null) => GetAsyncCommand(() => Task.Run(execute), name);
    }

    public class Command : ICommand
    {
        private readonly Action execute;

        public Command(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class AsyncCommand : Command
    {
        public AsyncCommand(Func<Task> execute) : base(async () => await execute())
        {
        }
    }

    /// <summary>
    /// Opens the view named like the model without "_Model" in a window; the window and its owner
    /// are kept in the property store.
    /// </summary>
    public class WindowModel : ViewModel
    {
        public virtual string Title { get; set; }
        public virtual double Width { get; set; }
        public virtual double Height { get; set; }
        public virtual bool UseCaption => true;

        public LightWindow Window
        {
            get => GetValue<LightWindow>();
            private set => SetValue(value);
        }

        public Window OwnerWindow
        {
            get => GetValue<Window>();
            set => SetValue(value);
        }

        public void Show()
        {
            var viewType = GetType().Assembly.GetType(GetType().FullName.Replace(@"_Model", string.Empty));
            Window = new LightWindow
            {
                Content = Activator.CreateInstance(viewType),
                DataContext = this,
                Owner = OwnerWindow,
                Title = Title,
                Width = Width,
                Height = Height,
                WindowStyle = UseCaption ? WindowStyle.SingleBorderWindow : WindowStyle.ToolWindow,
            };
            Window.Closed += (sender, e) => OnWindowClosed();
            Window.Show();
        }

        public void Close() => Window?.Close();

        public void Invoke(Action action, DispatcherPriority priority) => Window.Dispatcher.Invoke(action, priority);

        protected virtual void OnWindowClosed()
        {
        }
    }
}
