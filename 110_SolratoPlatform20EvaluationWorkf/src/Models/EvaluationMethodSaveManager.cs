/*
 * Saves an evaluation method in two steps that must run in order.
 * RequestEvaluationTemplateLocation shows a save dialog with a name derived from the current
 * evaluation and keeps the chosen location. SaveEvaluationMethod maps the template to an entity
 * and lets the feature checker hold the template while the feature manager collects used features.
 * It then saves the entity, location details and features together and clears the location, so
 * every save needs its own request.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class EvaluationMethodSaveManager : IEvaluationMethodSaveManager
    {
        private readonly AssayManager _assayManager;
        private readonly IEvaluationDataManager _evaluationDataManager;
        private readonly IFeatureManager _featureManager;
        /// <summary>
        /// Set only by a successful dialog or the test setter; while it is null, saving throws.
        /// </summary>
        private EvaluationLocation _evaluationTemplateLocation;

        public EvaluationMethodFeatureChecker EvaluationMethodFeatureChecker { get; }

        public EvaluationMethodSaveManager(AssayManager assayManager, IEvaluationDataManager evaluationDataManager,
            IFeatureManager featureManager, EvaluationMethodFeatureChecker evaluationMethodFeatureChecker)
        {
            _assayManager = assayManager;
            _evaluationDataManager = evaluationDataManager;
            _featureManager = featureManager;
            EvaluationMethodFeatureChecker = evaluationMethodFeatureChecker;
        }

        public bool RequestEvaluationTemplateLocation()
        {
            // Cleared first so that a cancelled dialog leaves no location from an earlier request
            // behind.
            _evaluationTemplateLocation = null;
            
            // ' - Evaluation method' is added to the name as suggestion since the suggested name is the name of the evaluation
            // since the length of evaluation name at the time the evaluation method is save could be longer than 80 characters
            // the evaluation name for the suggested method name is shorten if necessary
            int availableNameLength = 100 - " - Evaluation method".Length;
            var suggestedMethodName = _evaluationDataManager.EvaluationName.Length > availableNameLength
                ? _evaluationDataManager.EvaluationName.Substring(0, availableNameLength)
                : _evaluationDataManager.EvaluationName;
            var result = _assayManager.SaveEvaluationMethodDialog(suggestedMethodName + " - Evaluation method");

            if (result.Successful)
            {
                _evaluationTemplateLocation = result.Location;
            }

            return result.Successful;
        }

        public void SaveEvaluationMethod(EvaluationTemplateModel evaluationTemplateModel)
        {
            if (_evaluationTemplateLocation == null)
            {
                throw new InvalidOperationException("The location of the evaluation method has to be set before saving.");
            }
            
            var evaluationEntity =
                evaluationTemplateModel != null ? EvaluationTemplateMapper.MapToEntity(evaluationTemplateModel) : null;

            // Must precede the feature manager call, because the checker reads the template only
            // when it is asked for used features and throws if none is held.
            EvaluationMethodFeatureChecker.SetEvaluationTemplateForNextUsedFeaturesRequest(evaluationTemplateModel);
            
            IEnumerable<Feature> usedFeatures =_featureManager.UsedFeatures(EvaluationMethodFeatureChecker);
            
            _evaluationDataManager.EvaluationTemplateDataManager.SaveEvaluationTemplate(evaluationEntity,
                _evaluationTemplateLocation.Name,
                _evaluationTemplateLocation.FolderId, _evaluationTemplateLocation.Description, usedFeatures);
            
            // Clearing the location makes the next save require a new dialog request.
            _evaluationTemplateLocation = null;
        }

        /// <summary>
        /// Sets the evaluation template location for test purpose.
        /// </summary>
        public void SetLocationForTestPurpose(EvaluationLocation evaluationTemplatelocation)
        {
            // Bypasses the dialog so that SaveEvaluationMethod can run without user interaction.
            _evaluationTemplateLocation = evaluationTemplatelocation;
        }
    }
}
