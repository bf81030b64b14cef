/*
 * Backs the first page of the report export wizard. On this page the user names the report, picks
 * an output folder, chooses which engine contexts to include, fills in case details and selects an
 * exporter. The settings window model constructs it with a back reference to itself and calls
 * Load. Load fills the selectable lists from that model's EngineContextManage, the exporter
 * factory and an embedded case-type resource. Before the wizard moves on, Verification returns a
 * success flag and a localized message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using AnalyzeUI.Engine.Models;
using AnalyzeUI.Localization;
using AnalyzeUI.Reports;
using AnalyzeUI.Reports.Exporters;
using AnalyzeUI.Views.Report.Models;
using LUE;
using LUE.Binder;
using LUE.FileDialogs;
using LUE.IO;
using Lang = LUE.Localization.Lang;

namespace AnalyzeUI.Views.Report.Views.Panels
{
    /// <summary>
    /// BasicSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class BasicSettingView : UserControl
    {
        public BasicSettingView()
        {
            InitializeComponent();
        }
    }

    public class BasicSettingView_Model : ViewModel, IPanelViewModel
    {
        public BasicSettingView_Model(ReportSettingsView_Model reportSettingsViewModel)
        {
            ReportSettingsViewModel = reportSettingsViewModel;
        }

        public ReportSettingsView_Model ReportSettingsViewModel { get; }

        public Command SelectDirectoryCommand => GetCommand(() =>
        {
            var openFolder = new LightOpenFolder();
            // The dialog is shown modally over the settings window. ExportDir changes only when
            // the dialog returns true, so a cancelled dialog keeps the previous folder.
            if (openFolder.ShowModal(ReportSettingsViewModel.Window) == true)
            {
                ExportDir = openFolder.Path;
            }
        });

        public Command SelectEngineContextCommand => GetCommand(() =>
        {
            foreach (var engineContextSelectItem in EngineContexts)
            {
                // Selects every context whose IsWorking is false and clears the rest, so contexts
                // still marked as working are left out of a select-all.
                engineContextSelectItem.IsSelected = engineContextSelectItem.EngineContext.IsWorking == false;
            }
        });

        public Command NotSelectEngineContextCommand => GetCommand(() =>
        {
            foreach (var engineContextSelectItem in EngineContexts)
            {
                engineContextSelectItem.IsSelected = false;
            }
        });

        public string ReportName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string ExportDir
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public ObservableCollection<EngineContextSelectItem> EngineContexts
        {
            // Until Load assigns a collection, the getter returns a new empty collection that is
            // not stored. Loops over it then see nothing, and Verification's All check on it is
            // true.
            get => GetValue<ObservableCollection<EngineContextSelectItem>>() ?? new ObservableCollection<EngineContextSelectItem>();
            set => SetValue(value);
        }

        public string CaseName
        {
            // The factory given to GetValue reads the manager's name through null-conditional
            // access, so a missing manager or name yields null instead of throwing.
            get => GetValue(() => ReportSettingsViewModel?.EngineContextManage?.Name);
            set => SetValue(value);
        }

        public string CaseNumber
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public CaseType CaseType
        {
            get => GetValue<CaseType>();
            set => SetValue(value);
        }

        public string CollectionCompany
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Submitter
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public ObservableCollection<ExporterSelectItem> Exporters
        {
            get => GetValue<ObservableCollection<ExporterSelectItem>>();
            set => SetValue(value);
        }

        public ObservableCollection<CaseType> CaseTypes
        {
            get => GetValue<ObservableCollection<CaseType>>();
            set => SetValue(value);
        }

        /// <summary>
        /// Replaces every list, which drops any earlier selections. The settings model calls this
        /// only at construction, and Previous never reloads it, so choices survive stepping back to
        /// this page.
        /// </summary>
        public void Load()
        {
            ReportName = Lang.Get(LangKey.SuggestedReportName, ReportSettingsViewModel.EngineContextManage.Name);
            EngineContexts = new ObservableCollection<EngineContextSelectItem>(ReportSettingsViewModel.EngineContextManage.Contexts.Select(o => new EngineContextSelectItem(o)));
            Exporters = new ObservableCollection<ExporterSelectItem>(ReportExporterFactory.GetExporters().Select(o => new ExporterSelectItem(o)));
            CaseTypes = new ObservableCollection<CaseType>(LoadCaseTypes());
        }

        public (bool, string) Verification()
        {
            // Intersect removes duplicates, so a name such as a?b?c reports the question mark
            // once. An empty name passes this check.
            var chars = ReportName.ToCharArray().Intersect(Path.GetInvalidFileNameChars()).ToArray();
            if (chars.Any())
            {
                return (false, Lang.Get(LangKey.ReportName_InvalidCharsFmt, string.Join(@"", chars)));
            }

            // At least one context must be selected. With no contexts loaded, All returns true and
            // this check fails as well.
            if (EngineContexts.All(o => o.IsSelected == false))
            {
                return (false, Lang.Get(LangKey.PleaseSelectADumpPackage));
            }

            return (true, string.Empty);
        }

        private List<CaseType> LoadCaseTypes()
        {
            var text = Resource.AsString(@"Resources/CaseType.txt");
            var caseTypes = new List<CaseType>();
            foreach (var line in text.Split('\n'))
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // Each non-empty line is split into tokens on spaces and carriage returns, with
                // the first token as Id and the second as Name. For example, "03 Theft\r" gives Id
                // 03 and Name Theft. Any tokens after the second are ignored.
                var items = line.Split(new[] { " ", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                caseTypes.Add(new CaseType { Id = items[0], Name = items[1] });
            }

            return caseTypes;
        }
    }
}
