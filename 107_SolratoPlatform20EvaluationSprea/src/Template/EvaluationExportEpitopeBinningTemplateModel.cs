namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides a model to represent the <see cref="EvaluationExportEpitopeBinningEntity"/>.
    /// </summary>
    public class EvaluationExportEpitopeBinningTemplateModel : EvaluationExportEvaluationItemBaseTemplateModel
    {
    }
}
