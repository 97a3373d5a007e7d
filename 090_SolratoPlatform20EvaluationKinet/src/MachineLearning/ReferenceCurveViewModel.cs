/*
 * Builds a chart curve view model for a reference curve, taking its color, shape and lazily built
 * tooltip from the parent and child curve models, plus an optional curve range.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
	internal class ReferenceCurveViewModel : DefaultCurveViewModel
	{
		public ICurveModel ParentCurve { get; }

		internal IEnumerable<ICurveRange> CurveRange { get; }

		/// <summary>
		/// The tooltip is passed as a lambda, so the description is built only when the base asks
		/// for it, not at construction.
		/// </summary>
		public ReferenceCurveViewModel(ICurveModel parentCurve, ICurveModel curve, SolidColorBrush curveColor,
			Func<Point[]> xyValues, CurveTooltip curveTooltip) : base(true, () => curveTooltip.CreateCurveDescription(curve))
		{
			ParentCurve = parentCurve;
			Color = curveColor;
			// The line is dashed whenever the parent curve's markers are excluded, and solid
			// otherwise.
			Shape = parentCurve.Markers.Excluded ? ChartCurveShape.MediumDistanceDashed : ChartCurveShape.Line;
			Visible = true;
			Points = new PointData(xyValues);

			var newCurveRange = new ReferenceCurveRange();
			// The list gets one range only if the curve is a KinCurveModel and CreateCurveRange
			// succeeds. Otherwise it is empty, never null.
			if (curve is KinCurveModel kinCurveModel && newCurveRange.CreateCurveRange(kinCurveModel))
				CurveRange = new List<ICurveRange> { newCurveRange };
			else
				CurveRange = new List<ICurveRange>();
		}
	}
}
