/*
 * Backs the dialog for creating an evaluation method by delegating every call to the
 * EvaluationMethodCreator given at construction. The preview combines the creator's initial
 * template with its report point definitions. Saving first asks the creator for a storage location
 * and writes only when one is given.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog
{
    public class EvaluationMethodDialogModel
    {
        private EvaluationMethodCreator EvaluationMethodCreator { get; set; }

        public EvaluationMethodDialogModel(EvaluationMethodCreator evaluationMethodCreator)
        {
            EvaluationMethodCreator = evaluationMethodCreator;
        }

        /// <summary>
        /// Uses the two-argument preview constructor, so Name and Description are empty strings
        /// rather than null.
        /// </summary>
        public EvaluationMethodPreviewModel CreatEvaluationMethodPreviewModel()
        {
            return new EvaluationMethodPreviewModel(CreateInitialEvaluationTemplateModel(),
                CreateReportPointDefinitions());
        }

        private IEnumerable<ReportPointDefinitionModel> CreateReportPointDefinitions()
        {
            return EvaluationMethodCreator.ReportPointDefinitions;
        }

        private EvaluationTemplateModel CreateInitialEvaluationTemplateModel()
        {
            return EvaluationMethodCreator.CreateInitialEvaluationTemplateModel();
        }

        /// <summary>
        /// If RequestEvaluationMethodLocation returns false, SaveEvaluationMethod is never called
        /// and nothing is written. True is returned only after the save call has returned.
        /// </summary>
        public bool SaveEvaluationMethod(EvaluationMethodCreatorSettings settings)
        {
            if (!EvaluationMethodCreator.RequestEvaluationMethodLocation())
            {
                return false;
            }

            EvaluationMethodCreator.SaveEvaluationMethod(settings);
            return true;
        }
    }
}
