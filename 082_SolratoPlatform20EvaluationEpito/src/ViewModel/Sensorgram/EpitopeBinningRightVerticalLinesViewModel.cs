/*
 * Drives the right vertical boundary line on the sensorgram from the right position of the
 * boundary model. It moves the line when the model changes and checks a drag before writing it
 * back.
 */
using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public class EpitopeBinningRightVerticalLinesViewModel : EpitopeBinningLinesViewModel
    {
        public EpitopeBinningRightVerticalLinesViewModel(EpitopeBinningBoundaryModel model, IEpitopeBinningSensorgramCallback callback, Func<bool> boundaryLinesVisible, string tooltip, IGxPFeature gxPFeature)
            : base(model, callback, boundaryLinesVisible, tooltip, gxPFeature)
        {
            Horizontal = false;
            SetPosition(Model.RightPosition);
        }

        public override void ModelUpdated()
        {
            SetPosition(Model.RightPosition);
        }

        /// <summary>
        /// Returns whether the new position was accepted. Null clears the right boundary to NaN. A
        /// value at or left of the left boundary is rejected, which keeps right strictly after
        /// left. The base class IsValidChange must also approve the move.
        /// </summary>
        public override bool SetResponseFromReferenceLine(double? value)
        {
            if (value == null)
            {
                Model.RightPosition = float.NaN;
                return true;
            }

            if (value <= Model.LeftPosition)
            {
                return false;
            }

            if (!IsValidChange(Model.RightPosition, value.Value))
            {
                return false;
            }

            Model.RightPosition = (float)value.Value;
            return true;
        }
    }
}
