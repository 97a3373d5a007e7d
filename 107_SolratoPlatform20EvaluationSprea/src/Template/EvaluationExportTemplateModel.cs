/*
 * Holds an export template as an ordered list of export items.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    public class EvaluationExportTemplateModel
    {
        /// <summary>
        /// Created in the constructor behind a private setter, so callers fill this list rather
        /// than replace it.
        /// </summary>
        public List<EvaluationExportBaseTemplateModel> ExportItems { get; private set; }

        public EvaluationExportTemplateModel()
        {
            ExportItems = new List<EvaluationExportBaseTemplateModel>();
        }
    }
}
