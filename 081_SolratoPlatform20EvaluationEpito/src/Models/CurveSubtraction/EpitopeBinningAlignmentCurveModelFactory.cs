/*
 * Connects epitope binning to the shared alignment code by wrapping each alignable curve in an
 * EpitopeBinningCurveModel that carries the alignments model and the alignment mode.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction
{
    public class EpitopeBinningAlignmentCurveModelFactory : IAlignmentCurveModelFactory
    {
        public AlignmentCurveModel CreateAlignmentCurveModel(
            IAlignableCurveModel curveModel,
            AlignmentsModel alignmentsModel,
            CurveAlignmentMode curveAlignmentMode)
        {
            // Each call creates a new wrapper, and nothing is cached.
            return new EpitopeBinningCurveModel(curveModel, alignmentsModel, curveAlignmentMode);
        }
    }
}
