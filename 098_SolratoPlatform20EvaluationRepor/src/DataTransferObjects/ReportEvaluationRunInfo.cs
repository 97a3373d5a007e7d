/*
 * Plain holder for a run used by an evaluation: name, path, creator, creation time, identity name,
 * and run number with a flag for showing it.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportEvaluationRunInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public int RunNumber { get; set; }

        public bool RunNumberVisible { get; set; }

        public string CreatedBy { get; set; }

        public string CreatedOn { get; set; }

        public string IdentityName { get; set; }
    }
}
