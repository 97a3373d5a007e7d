/*
 * Lets an evaluation-method dialog work through an EvaluationMethodCreator. The preview pairs the
 * initial template model with the creator's report point definitions. Saving first asks for a
 * location: if that request returns false, nothing is saved and false is returned; otherwise the
 * method is built from the given settings, saved, and true is returned.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog
{
    public class EvaluationMethodDialogModel
    {
        private EvaluationMethodCreator EvaluationMethodCreator { get; set; }

        public EvaluationMethodDialogModel(EvaluationMethodCreator evaluationMethodCreator)
        {
            EvaluationMethodCreator = evaluationMethodCreator;
        }

        internal EvaluationMethodPreviewModel CreatEvaluationMethodPreviewModel()
        {
            var methodPreviewModel = new EvaluationMethodPreviewModel(CreateInitialEvaluationTemplateModel(), CreateReportPointDefinitions());
            return methodPreviewModel;
        }

        private IEnumerable<ReportPointDefinitionModel> CreateReportPointDefinitions()
        {
            // Returns the creator's read-only snapshot, so the preview's list does not follow
            // later changes to the definitions model.
            return EvaluationMethodCreator.ReportPointDefinitions;
        }

        private EvaluationTemplateModel CreateInitialEvaluationTemplateModel()
        {
            return EvaluationMethodCreator.CreateInitialEvaluationTemplateModel();
        }

        internal bool SaveEvaluationMethod(EvaluationMethodCreatorSettings settings)
        {
            if (!EvaluationMethodCreator.RequestEvaluationMethodLocation()) return false;
            EvaluationMethodCreator.SaveEvaluationMethod(settings);
            return true;
        }
    }
}
