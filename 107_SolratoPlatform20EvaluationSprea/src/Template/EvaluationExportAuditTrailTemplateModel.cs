namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides a model to represent the <see cref="EvaluationExportAuditTrailEntity"/>.
    /// </summary>
    public class EvaluationExportAuditTrailTemplateModel : EvaluationExportBaseTemplateModel
    {
    }
}
