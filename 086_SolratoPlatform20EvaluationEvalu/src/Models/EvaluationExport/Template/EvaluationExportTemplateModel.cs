/*
 * Holds a template's export items in order. The constructor creates the list and outside code
 * cannot replace it, so a new model starts with an empty, non-null list.
 */
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public class EvaluationExportTemplateModel
    {
        public List<EvaluationExportBaseTemplateModel> ExportItems { get; private set; }

        public EvaluationExportTemplateModel()
        {
            ExportItems = new List<EvaluationExportBaseTemplateModel>();
        }
    }
}
