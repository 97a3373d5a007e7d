/*
 * Creates AlignmentCurveModel objects behind the IAlignmentCurveModelFactory interface, passing
 * the curve, the alignments model and the alignment mode through unchanged; each call returns a
 * new instance.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
	public class AlignmentCurveModelFactory : IAlignmentCurveModelFactory
	{
		public AlignmentCurveModel CreateAlignmentCurveModel(
			IAlignableCurveModel curveModel,
            AlignmentsModel alignmentsModel,
			CurveAlignmentMode curveAlignmentMode)
		{
			return new AlignmentCurveModel(
			    curveModel,
                alignmentsModel,
				curveAlignmentMode);
		}
	}
}
