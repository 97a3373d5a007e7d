/*
 * Chooses which chart curves the response ruler should select: none when the ruler is hidden or no
 * curves are visible, else the previous selection where it still matches, else, if asked, one
 * default curve. Chart curves and visible curves are matched by comparing IXyCurve.Tooltip with
 * Curve.CurveName.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
	internal sealed class CurveSelector
	{
		internal static IEnumerable<IXyCurve> GetCurvesToSelect(bool isResponseRulerVisible, IEnumerable<Curve> visibleSensorgramCurves, IEnumerable<IXyCurve> currentChartCurves, bool isApplyDefaultSelectionIfNoCurveSelected, IEnumerable<IXyCurve> lastSelectedCurves = null)
		{
			if (!isResponseRulerVisible)
			{
				return EmptyCurveSelection();
			}
			// A null or empty visible list gives an empty selection.
			List<Curve> visibleCurves = visibleSensorgramCurves?.ToList();
			if (!(visibleCurves?.Any() ?? false))
			{
				return EmptyCurveSelection();
			}
			List<IXyCurve> source = currentChartCurves.ToList();
			List<IXyCurve> selectedCurves = new List<IXyCurve>();
			// The last selection wins when any of it survives. The default applies only when
			// nothing does and the caller asked for it.
			if (lastSelectedCurves != null)
			{
				selectedCurves = PreserveLastCurveSelectionIfPossible(visibleCurves, source, lastSelectedCurves).ToList();
			}
			if (isApplyDefaultSelectionIfNoCurveSelected && !selectedCurves.Any())
			{
				selectedCurves = DefaultCurveSelection(visibleCurves, source).ToList();
			}
			return selectedCurves;
		}

		/// <summary>
		/// Keeps each last-selected curve whose Tooltip still names a visible curve, then maps
		/// those back to current chart curves by name, in the order of the last selection. Curves
		/// no longer visible or charted drop out.
		/// </summary>
		private static IEnumerable<IXyCurve> PreserveLastCurveSelectionIfPossible(IEnumerable<Curve> visibleSensorgramCurves, IEnumerable<IXyCurve> currentChartCurves, IEnumerable<IXyCurve> lastSelectedCurves)
		{
			List<Curve> visibleCurves = visibleSensorgramCurves.ToList();
			List<Curve> list = (from lastSelectedCurve in lastSelectedCurves
				select visibleCurves.FirstOrDefault((Curve c) => c.CurveName == lastSelectedCurve.Tooltip) into curveToSelect
				where curveToSelect != null
				select curveToSelect).ToList();
			return ChartCurvesToSelect(currentChartCurves, list);
		}

		/// <summary>
		/// Prefers the Sensorgram curve that sorts first by name, else the first name of any type.
		/// Example: visible "A" (not Sensorgram) and "B" (Sensorgram) select "B".
		/// </summary>
		private static IEnumerable<IXyCurve> DefaultCurveSelection(IEnumerable<Curve> visibleSensorgramCurves, IEnumerable<IXyCurve> currentChartCurves)
		{
			List<Curve> curvesByName = visibleSensorgramCurves.OrderBy((Curve c) => c.CurveName).ToList();
			List<Curve> sensorgramCurves = curvesByName.Where((Curve c) => c.CurveType == CurveType.Sensorgram).ToList();
			if (sensorgramCurves.Any())
			{
				return ChartCurvesToSelect(currentChartCurves, sensorgramCurves.FirstOrDefault());
			}
			if (curvesByName.Any())
			{
				return ChartCurvesToSelect(currentChartCurves, curvesByName.FirstOrDefault());
			}
			return EmptyCurveSelection();
		}

		private static List<IXyCurve> ChartCurvesToSelect(IEnumerable<IXyCurve> currentChartCurves, Curve curveToSelect)
		{
			if (curveToSelect == null)
			{
				return EmptyCurveSelection().ToList();
			}
			return ChartCurvesToSelect(currentChartCurves, new List<Curve> { curveToSelect });
		}

		/// <summary>
		/// Each wanted curve yields the first chart curve whose Tooltip equals its CurveName.
		/// Curves with no chart match are skipped.
		/// </summary>
		private static List<IXyCurve> ChartCurvesToSelect(IEnumerable<IXyCurve> currentChartCurves, IEnumerable<Curve> curvesToSelect)
		{
			return (from curve in curvesToSelect
				select currentChartCurves.FirstOrDefault((IXyCurve xyCurve) => xyCurve.Tooltip == curve?.CurveName) into chartCurve
				where chartCurve != null
				select chartCurve).ToList();
		}

		private static IEnumerable<IXyCurve> EmptyCurveSelection()
		{
			return Enumerable.Empty<IXyCurve>();
		}
	}
}
