/*
 * Plain string holder for an evaluation's identity and origin: name, version, database server and
 * id, path, modifier and date, software name and version, status, and published procedure info.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportEvaluationInfo
    {
        public string Name { get; set; }

        public string Version { get; set; }

        public string DatabaseServerName { get; set; }

        public string DatabaseId { get; set; }

        public string Path { get; set; }

        public string ModifiedBy { get; set; }

        public string IdentityName { get; set; }

        public string DateModified { get; set; }

        public string SoftwareVersion { get; set; }

        public string SoftwareName { get; set; }

        public ReportPublishedProcedureInfo PublishedProcedureInfo { get; set; }
        public string Status { get; set; }
    }
}
