/*
 * Holds a template model, its report point definitions, and an optional name and description for
 * previewing an evaluation method; the values are set only through the constructors. The
 * two-argument constructor fills name and description with empty strings.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog
{
    public class EvaluationMethodPreviewModel
    {
        public EvaluationMethodPreviewModel(EvaluationTemplateModel evaluationTemplateModel,
            IEnumerable<ReportPointDefinitionModel> reportPointDefinitions, string name, string description)
        {
            EvaluationTemplateModel = evaluationTemplateModel;
            ReportPointDefinitions = reportPointDefinitions;
            Name = name;
            Description = description;
        }

        public EvaluationMethodPreviewModel(EvaluationTemplateModel evaluationTemplateModel,
            IEnumerable<ReportPointDefinitionModel> reportPointDefinitions)
            : this(evaluationTemplateModel, reportPointDefinitions, string.Empty, string.Empty) { }

        public EvaluationTemplateModel EvaluationTemplateModel { get; private set; }

        public IEnumerable<ReportPointDefinitionModel> ReportPointDefinitions { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Only a null template model counts as empty; empty definitions, names or descriptions do
        /// not.
        /// </summary>
        public bool IsEmpty()
        {
            return EvaluationTemplateModel == null;
        }
    }
}
