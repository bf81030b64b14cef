/*
 * Checks the report wizard and the HTML exporter against one case. The case has a Phone package,
 * whose folder in a fresh temp directory holds one small file beside a sample data tree, and a
 * Tablet package that is still being analysed. xUnit builds a new instance for each test, and so a
 * new wizard and folder, and Dispose deletes the folder. Export tests go through LoadData, which
 * selects the packages and loads the data step, then through CreateExporter, which hands the
 * loaded tree to the wizard's selected exporter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using AnalyzeUI.Engine.Models;
using AnalyzeUI.Engine.Models.Data;
using AnalyzeUI.Reports;
using AnalyzeUI.Reports.Exporters;
using AnalyzeUI.Reports.Models;
using AnalyzeUI.Reports.Progress;
using AnalyzeUI.Views.Report.Models;
using AnalyzeUI.Views.Report.Views;
using Xunit;

namespace AnalyzeUI.Views.Report.Tests
{
    public class ReportTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ReportSettingsView_Model wizard;

        public ReportTests()
        {
            var packageDir = Directory.CreateDirectory(Path.Combine(dir, @"Phone")).FullName;
            // The export test expects this file's MD5 under the key a.txt.
            File.WriteAllText(Path.Combine(packageDir, @"a.txt"), @"abc");
            var root = new DataNode
            {
                Name = @"Phone",
                Nodes =
                {
                    new DataNode
                    {
                        // Parent counts are set by hand, not summed; the data step later takes the
                        // left-out children's counts away. Notes holds only deleted records, so it
                        // is dropped when deleted data is off.
                        Name = @"Messages", Total = 11, TotalRecovery = 4,
                        Nodes =
                        {
                            new DataNode { Name = @"SMS", Total = 6, TotalRecovery = 2 },
                            new DataNode { Name = @"Notes", TotalRecovery = 2 },
                            new DataNode { Name = @"Tags", Total = 1, View = { Type = DataNodeType.Label } },
                        },
                    },
                    new DataNode
                    {
                        Name = @"Files", Total = 3, TotalRecovery = 1,
                        Nodes =
                        {
                            new DataNode { Name = @"Log", Total = 2, TotalRecovery = 1, Parser = { ViewType = @"FileSystemLog" } },
                            new DataNode { Name = @"Photos", Total = 1 },
                        },
                    },
                },
            };
            // Tablet is marked as still being analysed and has no folder or tree.
            var manager = new EngineContextManager
            {
                Name = @"Case 7",
                Contexts =
                {
                    new EngineContext { Name = @"Phone", PackagePath = packageDir, DataContext = { RootNode = root } },
                    new EngineContext { Name = @"Tablet", IsWorking = true },
                },
            };
            wizard = new ReportSettingsView_Model(manager);
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void OpeningTheWizardLoadsTheBasicStep()
        {
            var basic = wizard.BasicSettingViewModel;
            Assert.Same(basic, wizard.CurrentViewModel);
            Assert.Equal(@"Case 7 report", basic.ReportName);
            // The package list keeps the case's order and includes packages still being analysed.
            Assert.Equal(new[] { @"Phone", @"Tablet" }, basic.EngineContexts.Select(o => o.EngineContext.Name));
            Assert.Equal(new[] { @"HTML" }, basic.Exporters.Select(o => o.Exporter.Name));
            Assert.Equal(@"Criminal", basic.CaseTypes.Single(o => o.Id == @"1").Name);
            Assert.Equal(@"Case 7", basic.CaseName);
        }

        [Fact]
        public void SelectAllSkipsPackagesBeingAnalysedAndSelectNoneClearsAll()
        {
            var basic = wizard.BasicSettingViewModel;
            // Select all skips Tablet because it is still being analysed.
            basic.SelectEngineContextCommand.Execute(null);
            Assert.Equal(new[] { true, false }, basic.EngineContexts.Select(o => o.IsSelected));
            basic.NotSelectEngineContextCommand.Execute(null);
            Assert.All(basic.EngineContexts, o => Assert.False(o.IsSelected));
        }

        [Fact]
        public void VerificationRejectsInvalidCharactersAndNoPackage()
        {
            var basic = wizard.BasicSettingViewModel;
            basic.ReportName = @"a/b";
            // The name is checked before the package selection, and the message names the
            // offending character.
            Assert.Equal((false, @"The report name must not contain: /"), basic.Verification());
            basic.ReportName = @"ab";
            Assert.Equal((false, @"Please select a dump package."), basic.Verification());
            basic.EngineContexts[0].IsSelected = true;
            Assert.Equal((true, string.Empty), basic.Verification());
        }

        [Fact]
        public void PreviousMovesBackAndSwitchesThePanel()
        {
            wizard.TabSelectedIndex = 2;
            wizard.PreviousCommand.Execute(null);
            Assert.Equal(1, wizard.TabSelectedIndex);
            Assert.Same(wizard.DataSettingViewModel, wizard.CurrentViewModel);
        }

        [Fact]
        public void DataSelectionLeavesOutLabelAndLogNodesAndTheirCounts()
        {
            var package = LoadData(true);
            Assert.Equal(@"Phone", package.Name);
            Assert.Same(package, wizard.DataSelectViewModel.Root.Nodes.Single());
            var messages = package.Nodes[0];
            var files = package.Nodes[1];
            Assert.Equal(new[] { @"SMS", @"Notes" }, messages.Nodes.Select(o => o.Name));
            // Counts lose those of left-out children. For Messages, 11 - 1 (Tags) gives a total of
            // 10, and 4 - 0 gives 4 deleted. For Files, 3 - 2 (Log) gives 1, and 1 - 1 gives 0.
            Assert.Equal((10, 4), (messages.Total, messages.TotalRecovery));
            Assert.Equal(new[] { @"Photos" }, files.Nodes.Select(o => o.Name));
            Assert.Equal((1, 0), (files.Total, files.TotalRecovery));
            // Loading also links each child to its parent.
            Assert.Same(messages, messages.Nodes[0].Parent);
        }

        [Fact]
        public async Task ExportWritesTheReportAndItsHashes()
        {
            var result = await CreateExporter(true, settings =>
            {
                settings.CreateFileMD5 = true;
                settings.CreateFileSHA256 = true;
                settings.CreateSourceMD5 = true;
            }).ExportAsync();
            Assert.True(result.Succeed, result.Message);
            // The path is the export folder plus the report name plus .html.
            Assert.Equal(Path.Combine(dir, @"Case 7 report.html"), result.Path);
            var html = File.ReadAllText(result.Path);
            Assert.Contains(@"<tr><th>Case name</th><td>Case 7</td></tr>", html);
            Assert.Contains(@"<h2>Phone</h2><table><tr><th>Model</th><td>X1</td></tr></table>", html);
            Assert.Contains(@"<th>Deleted records</th>", html);
            // Leaves sit at depth 2, and with deleted data on, each row has three cells.
            Assert.Contains(@"<tr><td style=""padding-left:2em"">SMS</td><td>6</td><td>2</td></tr>", html);
            Assert.Contains(@"<tr><td style=""padding-left:2em"">Notes</td><td>0</td><td>2</td></tr>", html);
            // Tags appears nowhere, since the label node never enters the tree.
            Assert.DoesNotContain(@"Tags", html);
            // The key is relative to the package folder.
            Assert.Contains(@"<tr><th>a.txt</th><td>900150983cd24fb0d6963f7d28e17f72</td></tr>", html);
            var report = File.ReadAllBytes(result.Path);
            // Each hash file must match a hash of the bytes on disk, followed by two spaces and
            // the file name.
            Assert.Equal(Hex(MD5.Create().ComputeHash(report)) + @"  Case 7 report.html", File.ReadAllText(result.Path + @".md5"));
            Assert.Equal(Hex(SHA256.Create().ComputeHash(report)) + @"  Case 7 report.html", File.ReadAllText(result.Path + @".sha256"));
        }

        [Fact]
        public async Task ExportWithoutDeletedDataLeavesOutDeletedCountsAndDeletedOnlyNodes()
        {
            var result = await CreateExporter(false, settings => { }).ExportAsync();
            var html = File.ReadAllText(result.Path);
            Assert.Contains(@"<tr><td style=""padding-left:2em"">SMS</td><td>6</td></tr>", html);
            Assert.DoesNotContain(@"Deleted records", html);
            // Notes starts unselected, having no undeleted records and no children, so it gets no
            // row.
            Assert.DoesNotContain(@"Notes", html);
            // No hash file is written unless one is asked for.
            Assert.False(File.Exists(result.Path + @".md5"));
        }

        [Fact]
        public async Task ProgressItemsFollowTheExport()
        {
            var exporter = CreateExporter(true, settings => settings.CreateSourceMD5 = true);
            var main = new ProgressItem(exporter.Progress);
            var file = new ProgressItem(exporter.Progress.FileProgress);
            var modules = new List<ProgressItem>();
            // This is set before ExportAsync, since Export announces each module once, at its
            // start.
            exporter.Progress.ModuleProgressChange = progress => modules.Add(new ProgressItem(progress));
            // Three leaves (SMS, Notes and Photos) plus the writing step make 4; the folder's one
            // file makes 1.
            Assert.Equal(4, main.MaxValue);
            Assert.Equal(1, file.MaxValue);

            Assert.True((await exporter.ExportAsync()).Succeed);
            Assert.Equal((ProgressStatus.Completed, 4.0), (main.Status, main.Value));
            Assert.Equal((1.0, @"a.txt"), (file.Value, Path.GetFileName(file.Description)));
            // Modules come in depth-first order, each under its top-level category.
            Assert.Equal(new[] { @"SMS", @"Notes", @"Photos" }, modules.Select(o => o.ModuleProgress.Name));
            Assert.Equal(new[] { @"Messages", @"Messages", @"Files" }, modules.Select(o => o.ModuleProgress.SortNode.Name));
            Assert.All(modules, o => Assert.Equal((ProgressStatus.Completed, 1.0, @"Phone"), (o.Status, o.Value, o.ModuleProgress.Package.Name)));
        }

        [Fact]
        public async Task CancelAndErrorsEndInAnUnsucceededResult()
        {
            var canceled = CreateExporter(true, settings => { });
            var canceledProgress = new ProgressItem(canceled.Progress);
            // The export is cancelled before it starts, so Export throws at the first row and no
            // report is written.
            await canceled.CancelAsync();
            var result = await canceled.ExportAsync();
            Assert.False(result.Succeed);
            Assert.Equal(ProgressStatus.Canceled, canceledProgress.Status);
            Assert.False(File.Exists(Path.Combine(dir, @"Case 7 report.html")));

            // A null export folder makes Path.Combine throw an ArgumentNullException naming path1,
            // and that message becomes the result's message.
            var failed = CreateExporter(true, settings => settings.ExportDir = null);
            var failedProgress = new ProgressItem(failed.Progress);
            result = await failed.ExportAsync();
            Assert.False(result.Succeed);
            Assert.Contains(@"path1", result.Message);
            Assert.Equal(ProgressStatus.Failed, failedProgress.Status);
        }

        private ExportNode LoadData(bool containsDeleteData)
        {
            // Selects every package it can, which here is only Phone, so the loaded root has a
            // single child.
            wizard.BasicSettingViewModel.SelectEngineContextCommand.Execute(null);
            wizard.DataSettingViewModel.ContainsDeleteData = containsDeleteData;
            wizard.DataSelectViewModel.Load();
            return wizard.DataSelectViewModel.Root.Nodes.Single();
        }

        private Exporter CreateExporter(bool containsDeleteData, Action<ReportSettings> options)
        {
            var root = LoadData(containsDeleteData);
            var exporter = wizard.BasicSettingViewModel.Exporters.First(o => o.IsSelected).Exporter;
            // The test's own options run last, so they can override the defaults set here, such as
            // the export folder.
            exporter.SetOptions(settings =>
            {
                settings.ReportName = wizard.BasicSettingViewModel.ReportName;
                settings.ExportDir = dir;
                settings.CaseName = wizard.BasicSettingViewModel.CaseName;
                settings.ContainsDeleteData = containsDeleteData;
                // The package folder is the one holding a.txt, and the device info gives the Model
                // row.
                settings.Packages.Add(new ExportPackage { Name = root.Name, PackageDir = Path.Combine(dir, @"Phone"), Root = root, DeviceInfos = new Dictionary<string, string> { [@"Model"] = @"X1" } });
                options(settings);
            });
            return exporter;
        }

        /// <summary>
        /// Produces the same lowercase hex that the exporter writes into its hash files.
        /// </summary>
        private static string Hex(byte[] hash) => string.Concat(hash.Select(o => o.ToString(@"x2")));
    }
}
