/*
 * Draggable horizontal boundary lines tied to the boundary model's upper and lower limits. Each
 * takes its position from its limit at construction and in `ModelUpdated`, and checks a dragged
 * value before writing it back to the model as a float.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public class EpitopeBinningUpperHorizontalLinesViewModel : EpitopeBinningLinesViewModel
    {
        public EpitopeBinningUpperHorizontalLinesViewModel(
            EpitopeBinningBoundaryModel model, IEpitopeBinningSensorgramCallback callback,
            Func<bool> boundaryLinesVisible, string tooltip, IGxPFeature? gxPFeature)
            : base(model, callback, boundaryLinesVisible, tooltip, gxPFeature)
        {
            Horizontal = true;
            SetPosition(Model.UpperLimit);
        }

        public override void ModelUpdated()
        {
            SetPosition(Model.UpperLimit);
        }

        public override bool SetResponseFromReferenceLine(double? value)
        {
            // A null value clears the upper limit to NaN and is accepted.
            if (value == null)
            {
                Model.UpperLimit = float.NaN;
                return true;
            }

            // The upper limit must stay strictly above the lower limit: with a lower limit of 10,
            // the value 10 is refused. If the lower limit is NaN, the comparison is false and the
            // check passes.
            if (value <= Model.LowerLimit)
            {
                return false;
            }

            // Moves of 0.01 or less are refused, so a tiny drag does not rewrite the model. For
            // example, 5.0 to 5.005 returns false.
            if (!IsValidChange(Model.UpperLimit, value.Value))
            {
                return false;
            }

            // Stored as float, so the double from the chart loses precision here.
            Model.UpperLimit = (float)value.Value;
            return true;
        }
    }

    public class EpitopeBinningLowerHorizontalLinesViewModel : EpitopeBinningLinesViewModel
    {
        public EpitopeBinningLowerHorizontalLinesViewModel(
            EpitopeBinningBoundaryModel model, IEpitopeBinningSensorgramCallback callback,
            Func<bool> boundaryLinesVisible, string tooltip, IGxPFeature? gxPFeature)
            : base(model, callback, boundaryLinesVisible, tooltip, gxPFeature)
        {
            Horizontal = true;
            SetPosition(Model.LowerLimit);
        }

        public override void ModelUpdated()
        {
            SetPosition(Model.LowerLimit);
        }

        public override bool SetResponseFromReferenceLine(double? value)
        {
            if (value == null)
            {
                Model.LowerLimit = float.NaN;
                return true;
            }

            // The lower limit must stay strictly below the upper limit. A NaN upper limit lets any
            // value through this check.
            if (value >= Model.UpperLimit)
            {
                return false;
            }

            if (!IsValidChange(Model.LowerLimit, value.Value))
            {
                return false;
            }

            Model.LowerLimit = (float)value.Value;
            return true;
        }
    }
}
