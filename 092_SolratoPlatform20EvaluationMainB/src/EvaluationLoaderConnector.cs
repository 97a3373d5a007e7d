/*
 * Implements IEvaluationLoader by forwarding all three members unchanged to an implementation
 * supplied through Connect. Consumers can therefore hold this connector before the real loader is
 * built.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    public class EvaluationLoaderConnector : IEvaluationLoader
    {
        private IEvaluationLoader _evaluationLoaderImplementation;

        /// <summary>
        /// Connect must come before any other call, because the implementation starts unset.
        /// Calling Connect again redirects every later call to the new implementation.
        /// </summary>
        public void Connect(IEvaluationLoader evaluationLoaderImplementation)
        {
            _evaluationLoaderImplementation = evaluationLoaderImplementation;
        }

        public LoadEvaluationResponse LoadEvaluation(EvaluationEntity evaluationEntity, EvaluationEntity evaluationTemplateEntity)
        {
            // The implementation's response is returned as it is, with no result or logger changed
            // here.
            return _evaluationLoaderImplementation.LoadEvaluation(evaluationEntity, evaluationTemplateEntity);
        }

        public void PreviewEvaluationMethod(EvaluationEntity evaluationTemplateEntity, ReportPointDefinitionsModel reportPointDefinitionsModel, string name, string description)
        {
            _evaluationLoaderImplementation.PreviewEvaluationMethod(evaluationTemplateEntity, reportPointDefinitionsModel, name, description);
        }

        public IEnumerable<Feature> GetUsedFeaturesOfLoadedEvaluation()
        {
            return _evaluationLoaderImplementation.GetUsedFeaturesOfLoadedEvaluation();
        }
    }
}
