namespace AnalyzeUI.Localization
{
    /// <summary>
    /// Keys of the texts in Resources/Lang.txt.
    /// </summary>
    public enum LangKey
    {
        ExportTask,
        SuggestedReportName,
        ReportName_InvalidCharsFmt,
        PleaseSelectADumpPackage,
        CaseName,
        CaseNumber,
        CaseType,
        CollectionCompany,
        Submitter,
        Total,
        Deleted,
        SourceMD5,
    }
}
