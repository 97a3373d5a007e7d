/*
 * One stored key-value row of a method preview section.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.Template
{
    public class ReportToolMethodPreviewParameterModel
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
