/*
 * Plain holder for a published procedure's name, version number, path, creator's full and identity
 * names, and effective date as a string.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportPublishedProcedureInfo
    {
        public string Name { get; set; }

        public int VersionNumber { get; set; }

        public string Path { get; set; }

        public string CreatedByFullName { get; set; }

        public string CreatedByIdentityName { get; set; }

        public string EffectiveDate { get; set; }
    }
}
