/*
 * Applies, clears and queries one fixed curve shape as an annotation on a set of keys. Writes go
 * to the machine-learning model and are followed by a call asking the view model to refresh its
 * annotations. The two queries ask the model whether all or any of the keys carry the shape.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsAnnotationProvider : IBlsSelectionProvider
    {
        private readonly BlsCurveShape _curveShape;

        private readonly BlsMachineLearningModel _model;
        private readonly BlsMachineLearningViewModel _callback;

        public BlsAnnotationProvider(BlsMachineLearningModel model, BlsCurveShape curveShape, BlsMachineLearningViewModel callback)
        {
            _curveShape = curveShape;
            _model = model;
            _callback = callback;
        }

        public string DisplayName => BlsAnnotationDisplayName.ToDisplayName(_curveShape);

        /// <summary>
        /// A false state passes BlsCurveShape.None to the model in place of this provider's shape
        /// for the given keys. A true state passes the shape itself.
        /// </summary>
        public void SetState(bool state, List<IKey> keys)
        {
            BlsCurveShape marker = _curveShape;
            if (!state)
            {
                marker = BlsCurveShape.None;
            }
            _model.SetAnnotations(marker, keys);
            // The model is updated first, so the view model's refresh reads the new annotations.
            _callback.UpdateAnnotations();
        }

        public bool AllHaveMarker(IReadOnlyList<IKey> keys)
        {
            return _model.AllHaveAnnotations(_curveShape, keys);
        }

        public bool SomeHaveMarker(IReadOnlyList<IKey> keys)
        {
            return _model.AnyHaveAnnotations(_curveShape, keys);
        }
    }
}
