namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
	using System.Linq;

	using Solrato.Platform20.Common.CurveMath;
	using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
	using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

	/// <summary>
	/// Wraps an existing curve
	/// </summary>
	public class AdjustmentCurveModel : AggregatingCurveModelBase, IAlignableCurveModel
	{
		private XyValues xyValues;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdjustmentCurveModel"/> class
		/// </summary>
		/// <param name="curve">The curve to wrap</param>
		/// <param name="reportPointKey">Should identify the control point</param>
		/// <param name="relativeValue">True if this point wants the relative</param>
		/// <param name="adjustedValue">The new value</param>
		public AdjustmentCurveModel(ICurveModel curve, ReportPointDataModelKey reportPointKey, bool relativeValue, double? adjustedValue)
			: base(curve)
		{
			// The scaled values are computed once here, so later changes to the wrapped curve are
			// not reflected in XyValues.
			this.CalculateXyValues(reportPointKey, relativeValue, adjustedValue);
		}

		/// <summary>
		/// Gets the curve as a stream of X and Y values without units
		/// </summary>
		public override XyValues XyValues
		{
			get { return this.xyValues; }
		}

		private void CalculateXyValues(ReportPointDataModelKey reportPointKey, bool relativeValue, double? adjustedValue)
		{
			// The flag picks whether the report point's relative or absolute response is the level
			// that gets moved to adjustedValue.
			if (relativeValue)
			{
				this.xyValues = this.CalculateForRelative(reportPointKey, adjustedValue);
			}
			else
			{
				this.xyValues = this.CalculateForAbsolute(reportPointKey, adjustedValue);
			}
		}

		private XyValues CalculateForAbsolute(ReportPointDataModelKey reportPointKey, double? adjustedValue)
		{
			double? curveLevel = this.CurveModel.ReportPoints.AbsoluteResponse(reportPointKey);

			return this.ScaleLinear(adjustedValue, curveLevel);
		}

		private XyValues ScaleLinear(double? adjustedValue, double? curveLevel)
		{
			// A missing or zero curve level cannot be divided by, and a missing target gives no
			// scale, so the wrapped curve's values are returned as they are.
			if ((!curveLevel.HasValue || curveLevel == 0.0) || !adjustedValue.HasValue)
			{
				return this.CurveModel.XyValues;
			}

			// Every Y value is multiplied by adjustedValue / curveLevel, so the report point lands
			// on adjustedValue. Example: curveLevel 50 and adjustedValue 100 double each Y, so 20
			// becomes 40.
			var newYValues = this.CurveModel.XyValues.YValues.Select(yValue => yValue * adjustedValue.Value / curveLevel.Value).ToList();

			// X values are copied unchanged, so only the vertical scale differs from the wrapped
			// curve.
			return new XyValues(this.CurveModel.XyValues.XValues.ToArray(), newYValues.ToArray());
		}

		private XyValues CalculateForRelative(ReportPointDataModelKey reportPointKey, double? adjustedValue)
		{
			double? curveLevel = this.CurveModel.ReportPoints.RelativeResponse(reportPointKey);

			return this.ScaleLinear(adjustedValue, curveLevel);
		}
	}
}
