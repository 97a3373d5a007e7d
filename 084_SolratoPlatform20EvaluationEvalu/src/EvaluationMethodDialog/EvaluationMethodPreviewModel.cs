/*
 * Immutable holder for what the evaluation method preview shows: a template, its report point
 * definitions, and a name and description. A constructor sets every value once, and the shorter
 * constructor fills name and description with empty strings.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog
{
    public class EvaluationMethodPreviewModel
    {
        public EvaluationMethodPreviewModel(EvaluationTemplateModel evaluationTemplateModel,
            IEnumerable<ReportPointDefinitionModel> reportPointDefinitions,
            string name, string description)
        {
            EvaluationTemplateModel = evaluationTemplateModel;

            ReportPointDefinitions = reportPointDefinitions;

            Name = name;
            Description = description;
        }

        public EvaluationMethodPreviewModel(EvaluationTemplateModel evaluationTemplateModel,
            IEnumerable<ReportPointDefinitionModel> reportPointDefinitions)
            : this(evaluationTemplateModel, reportPointDefinitions, string.Empty, string.Empty)
        {
        }

        public EvaluationTemplateModel EvaluationTemplateModel { get; private set; }

        public IEnumerable<ReportPointDefinitionModel> ReportPointDefinitions { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Only the template is checked. A preview with a null template counts as empty even when
        /// report point definitions are present. An EmptyEvaluationTemplateModel instance is not
        /// null, so it does not count as empty.
        /// </summary>
        public bool IsEmpty()
        {
            return EvaluationTemplateModel == null;
        }
    }
}
