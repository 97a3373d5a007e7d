/*
 * Drives the left vertical boundary line on the sensorgram from the left position of the boundary
 * model. It moves the line when the model changes and checks a drag before writing it back.
 */
using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public class EpitopeBinningLeftVerticalLinesViewModel : EpitopeBinningLinesViewModel
    {
        public EpitopeBinningLeftVerticalLinesViewModel(EpitopeBinningBoundaryModel model, IEpitopeBinningSensorgramCallback callback, Func<bool> boundaryLinesVisible, string tooltip, IGxPFeature gxPFeature)
            : base(model, callback, boundaryLinesVisible, tooltip, gxPFeature)
        {
            Horizontal = false;
            SetPosition(Model.LeftPosition);
        }

        public override void ModelUpdated()
        {
            SetPosition(Model.LeftPosition);
        }

        /// <summary>
        /// Returns whether the new position was accepted. Null clears the left boundary to NaN. A
        /// value at or right of the right boundary is rejected, which keeps left strictly before
        /// right. The base class IsValidChange must also approve the move.
        /// </summary>
        public override bool SetResponseFromReferenceLine(double? value)
        {
            if (value == null)
            {
                Model.LeftPosition = float.NaN;
                return true;
            }

            if (value >= Model.RightPosition)
            {
                return false;
            }

            if (!IsValidChange(Model.LeftPosition, value.Value))
            {
                return false;
            }

            Model.LeftPosition = (float)value.Value;
            return true;
        }
    }
}
