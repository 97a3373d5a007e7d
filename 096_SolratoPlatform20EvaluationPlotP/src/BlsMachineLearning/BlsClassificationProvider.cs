/*
 * Adapts one classification type of the BLS machine learning model to the selection-provider
 * interface, so that a selection view model can set, clear and query that single classification
 * for a list of curve keys. Every call forwards to the model and passes along the type captured at
 * construction.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsClassificationProvider : IBlsSelectionProvider
    {
        private readonly BlsClassificationTypes _classificationType;
        private readonly BlsMachineLearningModel _model;

        public BlsClassificationProvider(BlsMachineLearningModel model, BlsClassificationTypes classificationType)
        {
            _classificationType = classificationType;
            _model = model;
        }

        public string DisplayName => BlsClassificationDisplayName.ToDisplayName(_classificationType);

        public void SetState(bool state, List<IKey> keys)
        {
            _model.SetClassification(state, _classificationType, keys);
        }

        /// <summary>
        /// AllHaveMarker and SomeHaveMarker map the generic marker queries onto the model's
        /// classification checks. The selection view model combines the two results into a checked,
        /// unchecked or mixed toggle state.
        /// </summary>
        public bool AllHaveMarker(IReadOnlyList<IKey> keys)
        {
            return _model.AllHaveClassification(_classificationType, keys);
        }

        public bool SomeHaveMarker(IReadOnlyList<IKey> keys)
        {
            return _model.AnyHaveClassification(_classificationType, keys);
        }
    }
}
