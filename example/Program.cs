/*
 * Builds a case with one package per command-line folder, each with its own copy of a sample data
 * tree, and shows the report wizard over it inside a WPF application whose shutdown is set as the
 * wizard's close action.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using AnalyzeUI.Engine.Models;
using AnalyzeUI.Engine.Models.Data;
using AnalyzeUI.Views.Report.Views;

namespace ReportExample
{
    /// <summary>
    /// Does the main program's part: a package for each folder named on the command line, then
    /// the export wizard.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var manager = new EngineContextManager { Name = @"Example case" };
            // The folder's last path segment names the package; no arguments gives a case without
            // packages.
            manager.Contexts.AddRange(args.Select(path => new EngineContext
            {
                Name = new DirectoryInfo(path).Name,
                PackagePath = path,
                DataContext = { RootNode = CreateDataTree() },
            }));

            var application = new Application();
            var wizard = new ReportSettingsView_Model(manager) { CloseAction = application.Shutdown };
            wizard.Show();
            application.Run();
        }

        private static DataNode CreateDataTree() => new DataNode
        {
            Name = @"Data",
            Nodes =
            {
                new DataNode
                {
                    // The Tags label node and the File log parser node are the kinds of node that
                    // the wizard's data step leaves out.
                    Name = @"Messages", Total = 9, TotalRecovery = 2,
                    Nodes =
                    {
                        new DataNode { Name = @"SMS", Total = 5, TotalRecovery = 2 },
                        new DataNode { Name = @"Chats", Total = 3 },
                        new DataNode { Name = @"Tags", Total = 1, View = { Type = DataNodeType.Label } },
                        new DataNode { Name = @"File log", Parser = { ViewType = @"FileSystemLog" } },
                    },
                },
            },
        };
    }
}
