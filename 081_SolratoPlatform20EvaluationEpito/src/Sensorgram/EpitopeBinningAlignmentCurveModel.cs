/*
 * Wraps an alignable curve so that alignment works on a trimmed set of injections and on
 * epitope-binning report points. When the curve has both x bounds, injections are limited to the
 * range from XStart to an end taken from RemoveInjectionsAfter, or to XEnd when that returns null.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	internal class EpitopeBinningAlignmentCurveModel : AggregatingCurveModelBase
	{
		internal EpitopeBinningAlignmentCurveModel(IAlignableCurveModel curveModel) : base(curveModel)
		{
			// Without both x bounds no range can be built, so the base injections and report
			// points are used unchanged.
			if (CurveModel.XyValues.XStart == null || CurveModel.XyValues.XEnd == null)
			{
				Injections = base.Injections;
				ReportPoints = base.ReportPoints;
				return;
			}

			float start = CurveModel.XyValues.XStart.Value;
			float? end = EpitopeBinningCurveModel.RemoveInjectionsAfter(curveModel);
			// A null end means nothing was cut off, so the curve's own XEnd closes the range.
			float endValue = end ?? CurveModel.XyValues.XEnd.Value;
			Injections = new InjectionsModel(CurveModel.Injections, start, endValue);
			ReportPoints = new ReportPoints(EpitopeBinningCurveModel.ReportPointsOfInterest(curveModel));
		}

		public override InjectionsModel Injections { get; }

		public override ReportPoints ReportPoints { get; }
	}
}
