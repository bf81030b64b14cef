/*
 * Drives a three-step export wizard made of a basic-settings page, a data-settings page and a
 * data-selection page. Each page is an IPanelViewModel that must pass Verification before the
 * wizard moves forward. Tab headers are made unclickable, so pages change only through the
 * Previous and Next commands, which keep TabSelectedIndex and CurrentViewModel in step. Export
 * copies every page's choices into the selected exporter's settings, opens the progress window,
 * closes this one and starts the export. The close action is passed along so it fires once, when
 * the progress window closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using AnalyzeUI.Engine.Models;
using AnalyzeUI.Localization;
using AnalyzeUI.Reports;
using AnalyzeUI.Reports.Exporters;
using AnalyzeUI.Reports.Models;
using AnalyzeUI.Views.Report.Models;
using AnalyzeUI.Views.Report.Views.Panels;
using LUE.Binder;
using LUE.Controls;
using LUE.Dialogs;
using LUE.FileDialogs;
using LUE.IO;
using Newtonsoft.Json;
using Lang = LUE.Localization.Lang;

namespace AnalyzeUI.Views.Report.Views
{
    /// <summary>
    /// ReportSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class ReportSettingsView : UserControl
    {
        public ReportSettingsView()
        {
            InitializeComponent();
            Tab.Loaded += TabOnLoaded;
        }

        private void TabOnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unsubscribes on the first load so the header change is applied once. With
            // hit-testing turned off, clicks on the tab headers do nothing.
            Tab.Loaded -= TabOnLoaded;
            if (Tab.Header != null)
            {
                Tab.Header.IsHitTestVisible = false;
            }
        }
    }


    public class ReportSettingsView_Model : WindowModel
    {
        public ReportSettingsView_Model(EngineContextManager engineContextManage)
        {
            EngineContextManage = engineContextManage;
            // Each page gets this model as a back reference. Only the first page is loaded here;
            // the others load when Next reaches them.
            BasicSettingViewModel = new BasicSettingView_Model(this);
            DataSettingViewModel = new DataSettingView_Model(this);
            DataSelectViewModel = new DataSelectView_Model(this);
            CurrentViewModel = BasicSettingViewModel;
            CurrentViewModel.Load();
        }

        public override string Title { get; set; } = Lang.Get(LangKey.ExportTask);
        public override double Width { get; set; } = 800;
        public override double Height { get; set; } = 600;
        public EngineContextManager EngineContextManage
        {
            get => GetValue<EngineContextManager>();
            set => SetValue(value);
        }

        public IPanelViewModel CurrentViewModel { get; private set; }
        public BasicSettingView_Model BasicSettingViewModel { get; }
        public DataSettingView_Model DataSettingViewModel { get; }
        public DataSelectView_Model DataSelectViewModel { get; }

        public Action<ReportSettings> SettingsCallback { get; set; }
        public Func<EngineContext, Dictionary<string, string[]>, Dictionary<string, string>> DeviceInfoCallback { get; set; }
        
        public int TabSelectedIndex
        {
            // The factory makes index 0, the basic-settings page, the starting tab.
            get => GetValue(() => 0);
            set => SetValue(value);
        }

        public Command PreviousCommand => GetCommand(() =>
        {
            // Going back does not call Load, so the earlier page keeps what the user entered.
            TabSelectedIndex--;
            SwitchCurrentViewModel();
        });
        public AsyncCommand NextStepCommand => GetAsyncCommand(async () =>
        {
            var (isSuccess, message) = CurrentViewModel.Verification();
            if (isSuccess == false)
            {
                await LightAlert.ShowModalAsync(Window?.DialogHost, message).ConfigureAwait(false);
                return;
            }

            // The index moves only after the current page passes Verification. The page reached is
            // then loaded, so leaving a page with Previous and returning with Next rebuilds its
            // state.
            TabSelectedIndex++;
            SwitchCurrentViewModel();
            CurrentViewModel.Load();
        });

        public Command ExportCommand => GetCommand(() =>
        {
            // Only the first selected exporter is used. With none selected, the command returns
            // without any message.
            var exporter = BasicSettingViewModel.Exporters.FirstOrDefault(o => o.IsSelected)?.Exporter;
            if (exporter == null)
            {
                return;
            }

            exporter.SetOptions((settings) =>
            {
                settings.ReportName = BasicSettingViewModel.ReportName;
                settings.ExportDir = BasicSettingViewModel.ExportDir;
                // A package is built only for contexts that are selected and also have a root node
                // in the data-selection page's EngineContextNodes. A selected context with no
                // entry there is left out.
                settings.Packages = new List<ExportPackage>(BasicSettingViewModel.EngineContexts.Where(o => o.IsSelected && DataSelectViewModel.EngineContextNodes.ContainsKey(o.EngineContext)).Select(o =>
                    new ExportPackage()
                    {
                        EngineContext = o.EngineContext,
                        Name = o.EngineContext.Name,
                        PackageDir = o.EngineContext.PackagePath,
                        Root = DataSelectViewModel.EngineContextNodes[o.EngineContext],
                        DeviceInfos = GetDeviceInfos(o.EngineContext),
                    }));

                settings.CaseName = BasicSettingViewModel.CaseName;
                settings.CaseNumber = BasicSettingViewModel.CaseNumber;
                settings.CaseType = BasicSettingViewModel.CaseType?.Name;
                settings.CollectionCompany = BasicSettingViewModel.CollectionCompany;
                settings.Submitter = BasicSettingViewModel.Submitter;

                settings.ContainsDeleteData = DataSettingViewModel.ContainsDeleteData;
                settings.CreateFileMD5 = DataSettingViewModel.CreateFileMD5;
                settings.CreateFileSHA256 = DataSettingViewModel.CreateFileSHA256;
                settings.CreateSourceMD5 = DataSettingViewModel.CreateSourceMD5;
                // The callback runs after every page value has been copied, so it receives the
                // complete settings.
                SettingsCallback?.Invoke(settings);
            });

            var model = new ReportExportView_Model(exporter, CloseAction) { OwnerWindow = OwnerWindow };
            // Ownership of the close action passes to the progress window. Clearing it before
            // Close keeps OnWindowClosed here from running it, so it runs once, when the progress
            // window closes.
            CloseAction = null;
            model.Show();
            // The progress window is shown before this window closes, and Export starts only after
            // both steps.
            Close();
            model.Export();
        });

        public Action CloseAction { get; set; }

        private void SwitchCurrentViewModel()
        {
            // Indices outside 0 to 2 leave CurrentViewModel unchanged.
            switch (TabSelectedIndex)
            {
                case 0:
                    CurrentViewModel = BasicSettingViewModel;
                    break;
                case 1:
                    CurrentViewModel = DataSettingViewModel;
                    break;
                case 2:
                    CurrentViewModel = DataSelectViewModel;
                    break;
            }
        }

        private Dictionary<string, string> GetDeviceInfos(EngineContext engineContext)
        {
            // Reads Data/device.json inside the package folder. If the file is missing, or its
            // JSON deserializes to null, an empty dictionary is returned.
            var deviceFile = PathExtensions.Combine(PathExtensions.Combine(engineContext.PackagePath, "Data"), @"device.json");
            if (File.Exists(deviceFile) == false)
            {
                return new Dictionary<string, string>();
            }
        
            var infos = new Dictionary<string, string>();
            var deviceInfos = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(deviceFile));
            if (deviceInfos != null)
            {
                if (DeviceInfoCallback != null)
                {
                    // When a callback is set, its result replaces the default conversion entirely.
                    return DeviceInfoCallback(engineContext, deviceInfos);
                }
                foreach (var keyValuePair in deviceInfos)
                {
                    // The default conversion joins each value array with commas, so Model: [A, B]
                    // becomes Model: A,B.
                    infos.Add(keyValuePair.Key, string.Join(@",", keyValuePair.Value));
                }
            }
        
            return infos;
        }

        protected override void OnWindowClosed()
        {
            base.OnWindowClosed();
            CloseAction?.Invoke();
        }
    }
}
