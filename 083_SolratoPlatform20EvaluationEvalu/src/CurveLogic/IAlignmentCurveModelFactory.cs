using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// Builds alignable curve models that apply an alignment in the given mode.
    /// </summary>
    public interface IAlignmentCurveModelFactory
    {
        /// <summary>
        /// Creates curveModel with AlignmentModel from provided sensorgram, alignmentsModel and curveAlignmentMode.
        /// </summary>
        /// <param name="curveModel"></param>
        /// <param name="alignmentsModel"></param>
        /// <param name="curveAlignmentMode"></param>
        /// <returns>Alignable curve model.</returns>
        AlignmentCurveModel CreateAlignmentCurveModel(IAlignableCurveModel curveModel, AlignmentsModel alignmentsModel, CurveAlignmentMode curveAlignmentMode);
    }
}
