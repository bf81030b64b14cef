/*
 * Plain pair of an Id string and a display Name.
 */
namespace AnalyzeUI.Views.Report.Models
{
    public class CaseType
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
