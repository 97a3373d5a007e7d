/*
 * Saves the current evaluation as an evaluation method in two steps.
 * RequestEvaluationTemplateLocation shows the assay manager's save dialog and stores the chosen
 * location. SaveEvaluationMethod then maps the template to an entity, collects its used features
 * through the feature checker and feature manager, and passes both to the template data manager.
 * The stored location links the two calls: saving without a pending location throws, and a
 * successful save clears it, so each save needs a fresh dialog or test location.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    /// <summary>
    /// Evaluation Method Save implementation.
    /// </summary>
    public class EvaluationMethodSaveManager : IEvaluationMethodSaveManager
    {
        private readonly AssayManager _assayManager;
        private readonly IEvaluationDataManager _evaluationDataManager;
        /// <summary>
        /// Set by a successful dialog or by the test setter; cleared when a dialog starts and after
        /// each successful save.
        /// </summary>
        private EvaluationLocation _evaluationTemplateLocation;

        /// <summary>Gets the checker for used evaluation method features.</summary>
        /// <value>The evaluation method feature checker.</value>
        public EvaluationMethodFeatureChecker EvaluationMethodFeatureChecker { get; }

        private readonly IFeatureManager _featureManager;

        public EvaluationMethodSaveManager(
            AssayManager assayManager,
            IEvaluationDataManager evaluationDataManager,
            IFeatureManager featureManager,
            EvaluationMethodFeatureChecker evaluationMethodFeatureChecker)
        {
            _assayManager = assayManager;
            _evaluationDataManager = evaluationDataManager;
            _featureManager = featureManager;
            EvaluationMethodFeatureChecker = evaluationMethodFeatureChecker;
        }

        /// <summary>
        /// Save dialog to ask for name, description and location
        /// </summary>
        /// <returns></returns>
        public bool RequestEvaluationTemplateLocation()
        {
            // Cleared first so that a cancelled or failed dialog leaves no stale location from an
            // earlier request.
            _evaluationTemplateLocation = null;

            string prefix = "Evaluation method";
            // Leaves room for the " - " separator and the prefix in a 100-character title: 100 - 3
            // - 17 = 80. A 95-character evaluation name is therefore cut to its first 80
            // characters, and the title is exactly 100 long.
            int maxNameLength = 100 - " - " .Length - prefix.Length;
            string evaluationName = (_evaluationDataManager.EvaluationName.Length > maxNameLength)
                ? _evaluationDataManager.EvaluationName.Substring(0, maxNameLength)
                : _evaluationDataManager.EvaluationName;

            var saveResult = _assayManager.SaveEvaluationMethodDialog($"{evaluationName} - {prefix}");
            if (saveResult.Successful)
            {
                _evaluationTemplateLocation = saveResult.Location;
            }

            return saveResult.Successful;
        }

        /// <summary>Saves the evaluation method.</summary>
        /// <param name="evaluationTemplateModel">The evaluation template model.</param>
        /// <exception cref="InvalidOperationException">The location of the evaluation method has to be set before saving.</exception>
        public void SaveEvaluationMethod(EvaluationTemplateModel evaluationTemplateModel)
        {
            if (null == _evaluationTemplateLocation)
            {
                throw new InvalidOperationException("The location of the evaluation method has to be set before saving.");
            }
            
            // A null template maps to a null entity instead of being passed to the mapper.
            var templateModel = evaluationTemplateModel != null ? EvaluationTemplateMapper.MapToEntity(evaluationTemplateModel) : null;

            // Must come before the UsedFeatures call, because the checker reads the template only
            // from this pending field.
            EvaluationMethodFeatureChecker.SetEvaluationTemplateForNextUsedFeaturesRequest(evaluationTemplateModel);

            var usedFeatures = _featureManager.UsedFeatures(this.EvaluationMethodFeatureChecker);

            _evaluationDataManager.EvaluationTemplateDataManager.SaveEvaluationTemplate(
                templateModel,
                _evaluationTemplateLocation.Name,
                _evaluationTemplateLocation.FolderId,
                _evaluationTemplateLocation.Description,
                usedFeatures);

            // Reset only after the data manager returns, so a failure leaves the location set for
            // a retry.
            _evaluationTemplateLocation = null;
        }

        /// <summary>
        /// used for testing purpose to set a desired save location
        /// </summary>
        /// <param name="evaluationTemplatelocation"></param>
        public void SetLocationForTestPurpose(EvaluationLocation evaluationTemplatelocation)
        {
            _evaluationTemplateLocation = evaluationTemplatelocation;
        }
    }
}
