using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies a Evaluation loader.
    /// </summary>
    public interface IEvaluationLoader
    {
        /// <summary>
        /// Apply the evaluation-template onto the previously given data.
        /// </summary>
        LoadEvaluationResponse LoadEvaluation(
            EvaluationEntity evaluationEntity,
            EvaluationEntity evaluationTemplateEntity);

        /// <summary>
        /// Preview the evaluation-method on the previously given data.
        /// </summary>
        void PreviewEvaluationMethod(
            EvaluationEntity evaluationTemplateEntity,
            ReportPointDefinitionsModel reportPointDefinitionsModel,
            string name,
            string description);

        /// <summary>
        /// Gets the features that would have been used for the currently loaded evaluation template.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Call may take some time.")]
        IEnumerable<Feature> GetUsedFeaturesOfLoadedEvaluation();
    }
}
