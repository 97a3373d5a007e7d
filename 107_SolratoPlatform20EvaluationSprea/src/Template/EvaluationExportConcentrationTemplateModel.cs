namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides a model to represent the <see cref="EvaluationExportConcentrationEntity"/>.
    /// </summary>
    public class EvaluationExportConcentrationTemplateModel : EvaluationExportEvaluationItemBaseTemplateModel
    {
        #region Instance Properties

        /// <summary>
        /// Whether concentration parameters go into the export.
        /// </summary>
        public bool IncludeParameters { get; set; }

        #endregion
    }
}
