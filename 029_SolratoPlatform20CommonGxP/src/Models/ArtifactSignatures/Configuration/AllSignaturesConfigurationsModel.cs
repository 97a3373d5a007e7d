/*
 * Pairs the evaluation and the procedure signature configurations in one read-only holder;
 * SignaturesPreferencesModel gets it from the data manager and passes it back when saving all
 * configurations.
 */
namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public class AllSignaturesConfigurationsModel
    {
        public AllSignaturesConfigurationsModel(EvaluationSignaturesConfigModel evaluationSignaturesConfigModel, ProcedureSignaturesConfigModel procedureSignaturesConfigModel)
        {
            EvaluationSignaturesConfigModel = evaluationSignaturesConfigModel;
            ProcedureSignaturesConfigModel = procedureSignaturesConfigModel;
        }

        public EvaluationSignaturesConfigModel EvaluationSignaturesConfigModel { get; }
        public ProcedureSignaturesConfigModel ProcedureSignaturesConfigModel { get; }

    }
}
