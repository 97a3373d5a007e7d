/*
 * Rescales report point responses against control points, so that the fitted negative control
 * level maps to 0 and the fitted positive control level maps to 100, separately for each table row
 * and each run. Setup first prepares the base model, then takes the given entity, gathers control
 * report points and builds the table model from them, and then applies the adjustments. For each
 * row, the active positive and negative controls are chosen by solution, concentration and report
 * point type. They are fitted as a linear or second-degree polynomial curve over cycle number, and
 * each point's AdjustedResponseIn becomes AdjustedResponseOut. The many "Before"/"After"
 * properties repeat the same extraction and adjustment for TableModel.SelectedRow only, to supply
 * display series. All of them share TableModel, ControlReportPoints, MaxCyclePerRun and the
 * entity.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl
{
	public class AdjustmentForControlModel : AdjustedModelBase
	{
		/// <summary>
		/// Copied from the entity during setup, before the table model is built, and then passed to
		/// every concentration comparison and to the table model.
		/// </summary>
		private bool _groupByConcentration;

		/// <summary>
		/// Forwards to the selected row, so reading or writing it with no row selected throws a
		/// NullReferenceException; CalculateAdjustmentForCycle falls back to this value when no
		/// positive fit expression is built.
		/// </summary>
		public double PositiveRefLineValue
		{
			get { return TableModel.SelectedRow.PositiveRefLineValue; }
			set { TableModel.SelectedRow.PositiveRefLineValue = value; }
		}

		/// <summary>
		/// Used by the adjustment as the 0% level whenever no negative fit expression is built for
		/// the row, for example when the negative control type is None.
		/// </summary>
		public double NegativeRefLineValue
		{
			get { return TableModel.SelectedRow.NegativeRefLineValue; }
			set { TableModel.SelectedRow.NegativeRefLineValue = value; }
		}

		/// <summary>
		/// Only sample points are required here; whether there are enough controls is decided per
		/// row and run when adjusting.
		/// </summary>
		public override bool AdjustmentPossible =>
			SampleReportPoints.Any();

		// this method makes sense if the whole report points will be adjusted,
		// concrete adjustment might be not possible
		public bool CanAdjustPositiveControlsOnSelectedRow =>
			UseFitForPositiveControlForRow(TableModel.SelectedRow);

		/// <summary>
		/// True only when the row has a fit and a real positive control, and the active positive
		/// controls satisfy IsPositiveAdjustmentPossible: at least 1 usable point for Linear, at
		/// least 3 for Polynomial.
		/// </summary>
		private bool UseFitForPositiveControlForRow(AdjustmentForControlTableRowModel row)
		{
			if (row?.SelectedPositiveFit == null)
			{
				return false;
			}
			if (row.SelectedPositiveControl == null || row.SelectedPositiveControl.ControlType == ReportPointControlType.None)
			{
				return false;
			}
			// Active controls are taken from all runs and the row's own selected report point
			// type, so this is a row-level check, not a per-run one.
			var activePositiveControls = ExtractActivePosControlReportPoints(ControlReportPoints, row);
			return IsPositiveAdjustmentPossible(activePositiveControls, row.SelectedPositiveFit);
		}

		// this method makes sense if the whole report points will be adjusted,
		// concrete adjustment might be not possible
		public bool CanAdjustNegativeControlsOnSelectedRow =>
			UseReferenceLineForNegativeControlOnSelectedRow || UseFitForNegativeControlForRow(TableModel.SelectedRow);

		/// <summary>
		/// With no row selected, the lifted comparison of null against None is false, so this
		/// yields false.
		/// </summary>
		public bool UseReferenceLineForNegativeControlOnSelectedRow =>
			TableModel.SelectedRow?.SelectedNegativeControl.ControlType == ReportPointControlType.None;

		/// <summary>
		/// Same gate as the positive side, but a Linear negative fit needs at least 2 usable
		/// points, not 1.
		/// </summary>
		private bool UseFitForNegativeControlForRow(AdjustmentForControlTableRowModel row)
		{
			if (row?.SelectedNegativeFit == null)
			{
				return false;
			}
			if (row.SelectedNegativeControl == null || row.SelectedNegativeControl.ControlType == ReportPointControlType.None)
			{
				return false;
			}
			var activeNegativeControls = ExtractActiveNegControlReportPoints(ControlReportPoints, row);
			return IsNegativeAdjustmentPossible(activeNegativeControls, row.SelectedNegativeFit);
		}

		public bool PositiveControlSelected =>
			TableModel.SelectedRow != null &&
			TableModel.SelectedRow.SelectedPositiveControl.ControlType != ReportPointControlType.None;

		/// <summary>
		/// The row's SelectedReportPoint is the type the controls are fitted on; the viewed type
		/// may differ from it, and then the display shows other points adjusted with the same
		/// controls.
		/// </summary>
		public bool ShowingCalculatedReportPoint =>
			SelectedReportPointTypeToView == TableModel.SelectedRow.SelectedReportPoint;

		public static AdjustmentForControlModel Create(IAdjustedDataProvider previousModel, AdjustmentForControlEntity entity, ReportPointDataModelKey reportPointForCalculation, bool createNew, MarkerModel markerModel, ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
		{
			var model = new AdjustmentForControlModel();
			model.Initialize(previousModel, entity, reportPointForCalculation, createNew, markerModel, curveTooltipInjectionDataProvider);
			return model;
		}

		/// <summary>
		/// The base is set up with a freshly made default entity, and only afterwards is Entity
		/// replaced by the given one in SetupAdjustmentForControl, so the control points, the table
		/// and the adjustments are built from the given entity's settings.
		/// </summary>
		protected void Initialize(IAdjustedDataProvider previousModel, AdjustmentForControlEntity entity, ReportPointDataModelKey reportPointForCalculation, bool createNew, MarkerModel markerModel, ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
		{
			SetupAdjustedModelBase(CreateDefaultEntity(), previousModel,
				markerModel, previousModel.AllAdjustedValues(), previousModel.FilteredAdjustedValues(),
				reportPointForCalculation);
			SetupAdjustmentForControl(entity, createNew);
			CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
		}

		private void SetupAdjustmentForControl(AdjustmentForControlEntity entity, bool createNew)
		{
			Entity = entity;
			// A new adjustment starts by viewing the report point type that is used for
			// calculation.
			if (createNew)
			{
				((AdjustmentForControlEntity)Entity).ReportPointForView = ReportPointForCalculation;
			}
			// Must be read before AssignLocalReportPoints, because the table model constructor and
			// the concentration filters both use it.
			_groupByConcentration = entity.GroupByConcentration;
			AssignLocalReportPoints();
			// Also writes the current state back into the entity, because ApplyAdjustments calls
			// WriteToEntity.
			ApplyAdjustments();
		}

		/// <summary>
		/// Rebuilds ControlReportPoints in the order negative controls, positive controls, then
		/// Conc0 points; the Conc0 points come from the filtered points only, the others from all
		/// points. A new TableModel replaces the previous one on each call, and ReadFromEntity then
		/// restores the table and the viewed type.
		/// </summary>
		public sealed override void AssignLocalReportPoints()
		{
			base.AssignLocalReportPoints();

			AssignControlReportPoints(ExtractControlReportPoints(AllReportPoints, ReportPointControlType.NegativeControl));
			ControlReportPoints.AddRange(ExtractControlReportPoints(AllReportPoints, ReportPointControlType.PositiveControl));
			ControlReportPoints.AddRange(ExtractControlReportPoints(FilteredReportPoints, ReportPointControlType.Conc0));

			TableModel = new AdjustmentForControlTableModel(((AdjustmentForControlEntity)Entity).AdjustmentForControlTableEntity, SampleReportPoints, ControlReportPoints, ReportPointForCalculation, _groupByConcentration);
			ReadFromEntity();
		}

		public AdjustmentForControlTableModel TableModel { get; private set; }

		/// <summary>
		/// Narrows to the row's points of the given type whose concentration matches the selected
		/// positive control, and EqualsConcentration receives the grouping flag.
		/// </summary>
		protected List<ReportPointModel> ExtractPosControlsForRowTypeAndConcentration(IEnumerable<ReportPointModel> reportPoints,
			AdjustmentForControlTableRowModel row, string reportPointType)
		{
			return ExtractReportPointsForRowAndType(reportPoints, row, reportPointType)
				.Where(r => ListItemControlType.EqualsConcentration(r.Concentration, row.SelectedPositiveControl.Concentration, _groupByConcentration))
				.ToList();
		}

		protected IEnumerable<ReportPointModel> ExtractNegControlsForRowTypeAndConcentration(IEnumerable<ReportPointModel> reportPoints,
			AdjustmentForControlTableRowModel row, string reportPointType)
		{
			return ExtractReportPointsForRowAndType(reportPoints, row, reportPointType)
			.Where(r => ListItemControlType.EqualsConcentration(r.Concentration, row.SelectedNegativeControl.Concentration, _groupByConcentration));
		}

		/// <summary>
		/// Drops any sample points that also appear among the negative control points of the viewed
		/// type, compared with ReportPointModelEqualityComparer, so one point does not show up in
		/// both the sample and the negative control series.
		/// </summary>
		public List<ReportPointModel> SampleReportPointsBeforeForSelectedRow
		{
			get
			{
				var row = TableModel.SelectedRow;
				var nc = NegativeControlPointsBeforeForSelectedRow;
				return ExtractReportPointsForRowAndType(SampleReportPoints, row, SelectedReportPointTypeToView)
					.ToList().Except(nc, new ReportPointModelEqualityComparer()).ToList();
			}
		}

		public List<ReportPointModel> SampleReportPointsAfterForSelectedRow
		{
			get
			{
				if (TableModel.SelectedRow == null)
				{
					return new List<ReportPointModel>();
				}
				// Points of the viewed type are adjusted with the active controls, which always
				// use the row's selected report point type. The returned points carry the new
				// AdjustedResponseOut values.
				var reportPoints = SampleReportPointsBeforeForSelectedRow;
				var positiveControls = ActivePositiveControlPointsBeforeForSelectedRow;
				var negativeControls = ActiveNegativeControlPointsBeforeForSelectedRow;
				PerformAdjustmentsForReportPointPerRun(reportPoints, positiveControls, negativeControls,
					TableModel.SelectedRow.SelectedPositiveFit, TableModel.SelectedRow.SelectedNegativeFit, TableModel.SelectedRow);
				return reportPoints;
			}
		}

		/// <summary>
		/// Positive or negative control points of the viewed type that are not the selected row's
		/// positive or negative controls, for example controls of another solution or
		/// concentration.
		/// </summary>
		public List<ReportPointModel> PassiveControlPointsBeforeForSelectedRow
		{
			get
			{
				return ExtractPassiveControlReportPoints(ControlReportPoints, TableModel.SelectedRow, SelectedReportPointTypeToView);
			}
		}

		public List<ReportPointModel> PassiveControlPointsAfterForSelectedRow
		{
			get
			{
				if (TableModel.SelectedRow == null)
				{
					return new List<ReportPointModel>();
				}
				var positiveControls = ActivePositiveControlPointsBeforeForSelectedRow;
				var negativeControls = ActiveNegativeControlPointsBeforeForSelectedRow;
				var reportPoints = PassiveControlPointsBeforeForSelectedRow;
				PerformAdjustmentsForReportPointPerRun(reportPoints, positiveControls, negativeControls,
					TableModel.SelectedRow.SelectedPositiveFit, TableModel.SelectedRow.SelectedNegativeFit, TableModel.SelectedRow);
				return reportPoints;
			}
		}

		/// <summary>
		/// Uses the row's selected report point type, not the viewed one, because these are the
		/// points the fits are built from.
		/// </summary>
		public List<ReportPointModel> ActivePositiveControlPointsBeforeForSelectedRow
		{
			get
			{
				return ExtractActivePosControlReportPoints(ControlReportPoints, TableModel.SelectedRow);
			}
		}

		public List<ReportPointModel> PositiveControlPointsBeforeForSelectedRow
		{
			get
			{
				var row = TableModel.SelectedRow;
				return row != null
					? ExtractPosControlReportPoints(ControlReportPoints, row, SelectedReportPointTypeToView)
					: new List<ReportPointModel>();
			}
		}

		/// <summary>
		/// Adjusting the positive controls themselves shows how closely they land on 100 once the
		/// scaling is applied.
		/// </summary>
		public List<ReportPointModel> PositiveControlPointsAfterForSelectedRow
		{
			get
			{
				if (TableModel.SelectedRow == null)
				{
					return new List<ReportPointModel>();
				}
				var positiveControls = ActivePositiveControlPointsBeforeForSelectedRow;
				var negativeControls = ActiveNegativeControlPointsBeforeForSelectedRow;
				var reportPoints = PositiveControlPointsBeforeForSelectedRow;
				PerformAdjustmentsForReportPointPerRun(reportPoints, positiveControls, negativeControls,
					TableModel.SelectedRow.SelectedPositiveFit, TableModel.SelectedRow.SelectedNegativeFit, TableModel.SelectedRow);
				return reportPoints;
			}
		}

		public List<ReportPointModel> ActiveNegativeControlPointsBeforeForSelectedRow
		{
			get
			{
				return ExtractActiveNegControlReportPoints(ControlReportPoints, TableModel.SelectedRow);
			}
		}

		public List<ReportPointModel> NegativeControlPointsBeforeForSelectedRow
		{
			get
			{
				var row = TableModel.SelectedRow;
				return row != null ? ExtractNegControlReportPointsForType(ControlReportPoints, row, SelectedReportPointTypeToView) : new List<ReportPointModel>();
			}
		}

		public List<ReportPointModel> NegativeControlPointsAfterForSelectedRow
		{
			get
			{
				if (TableModel.SelectedRow == null)
				{
					return new List<ReportPointModel>();
				}
				var positiveControls = ActivePositiveControlPointsBeforeForSelectedRow;
				var negativeControls = ActiveNegativeControlPointsBeforeForSelectedRow;
				// The negative controls of the viewed type are adjusted and returned. This shows
				// where the negative baseline lands after scaling.
				var reportPoints = NegativeControlPointsBeforeForSelectedRow;
				PerformAdjustmentsForReportPointPerRun(reportPoints, positiveControls, negativeControls, TableModel.SelectedRow.SelectedPositiveFit,
					TableModel.SelectedRow.SelectedNegativeFit, TableModel.SelectedRow);
				return reportPoints;
			}
		}

		/// <summary>
		/// The SuppressMessage attributes only take effect because CODE_ANALYSIS is defined at the
		/// top, since the attribute is conditional on that symbol. With fit set to true, this draws
		/// the fitted curve through the raw responses of the active positive controls, one polyline
		/// per run.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public List<List<Point>> PositiveControlFittedPointsBefore
		{
			get
			{
				if (TableModel.SelectedRow?.SelectedPositiveFit == null)
				{
					return new List<List<Point>>();
				}
				var row = TableModel.SelectedRow;
				return ExtractControlFittedPoints(ActivePositiveControlPointsBeforeForSelectedRow, true, row.SelectedPositiveFit, false);
			}
		}

		/// <summary>
		/// With fit set to false, this draws the 100-level reference line for each run whose
		/// adjusted positive control points give a fitted curve that is not entirely NaN.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public List<List<Point>> PositiveControlFittedPointsAfter
		{
			get
			{
				if (TableModel.SelectedRow?.SelectedPositiveFit == null)
				{
					return new List<List<Point>>();
				}
				var row = TableModel.SelectedRow;
				return ExtractControlFittedPoints(PositiveControlPointsAfterForSelectedRow, false, row.SelectedPositiveFit, true);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public List<List<Point>> NegativeControlFittedPointsBefore
		{
			get
			{
				if (TableModel.SelectedRow?.SelectedNegativeFit == null)
				{
					return new List<List<Point>>();
				}
				var row = TableModel.SelectedRow;
				return ExtractControlFittedPoints(ActiveNegativeControlPointsBeforeForSelectedRow, true, row.SelectedNegativeFit, false);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public List<List<Point>> NegativeControlFittedPointsAfter
		{
			get
			{
				if (TableModel.SelectedRow?.SelectedNegativeFit == null)
				{
					return new List<List<Point>>();
				}
				var row = TableModel.SelectedRow;
				return ExtractControlFittedPoints(NegativeControlPointsAfterForSelectedRow, false, row.SelectedNegativeFit, true);
			}
		}

		/// <summary>
		/// Only SelectedPositiveControl is checked for null here. The two Except calls use default
		/// equality, not ReportPointModelEqualityComparer.
		/// </summary>
		private List<ReportPointModel> ExtractPassiveControlReportPoints(IEnumerable<ReportPointModel> controlReportPoints, AdjustmentForControlTableRowModel row, string selectedReportPointTypeToView)
		{
			if (row?.SelectedPositiveControl == null)
			{
				return new List<ReportPointModel>();
			}
			return ExtractReportPointsForRowAndType(controlReportPoints, row, selectedReportPointTypeToView)
				.Where(r => r.ControlType == ReportPointControlType.PositiveControl || r.ControlType == ReportPointControlType.NegativeControl)
				.Except(PositiveControlPointsBeforeForSelectedRow)
				.Except(NegativeControlPointsBeforeForSelectedRow)
				.ToList();
		}

		/// <summary>
		/// Applies the row's selected report point type, the positive control's solution and a
		/// non-NaN input response, and then removes duplicates with Distinct.
		/// </summary>
		private List<ReportPointModel> ExtractActivePosControlReportPoints(IEnumerable<ReportPointModel> reportPoints, AdjustmentForControlTableRowModel row)
		{
			if (row?.SelectedPositiveControl == null)
			{
				return new List<ReportPointModel>();
			}
			//added filter to retrieve only unique report points
			return ExtractPosControlReportPointsForRow(reportPoints, row)
				.Where(r => r.Solution == row.SelectedPositiveControl.Solution &&
							!double.IsNaN(r.AdjustedResponseIn))
				.Distinct().ToList();
		}

		private IEnumerable<ReportPointModel> ExtractPosControlReportPointsForRow(IEnumerable<ReportPointModel> reportPoints, AdjustmentForControlTableRowModel row)
		{
			if (row?.SelectedPositiveControl == null)
			{
				return new List<ReportPointModel>();
			}
			var reportPointType = row.SelectedReportPoint;
			return ExtractPosControlReportPoints(reportPoints, row, reportPointType);
		}

		/// <summary>
		/// Keeps PositiveControl points of the given type that match the selected control's
		/// solution and concentration and have a non-NaN input response.
		/// </summary>
		private List<ReportPointModel> ExtractPosControlReportPoints(IEnumerable<ReportPointModel> reportPoints, AdjustmentForControlTableRowModel row, string reportPointType)
		{
			return ExtractPosControlsForRowTypeAndConcentration(reportPoints, row, reportPointType)
				.Where(r => r.ControlType == ReportPointControlType.PositiveControl &&
							r.Solution == row.SelectedPositiveControl.Solution &&
							!double.IsNaN(r.AdjustedResponseIn))
				.Distinct()
				.ToList();
		}

		/// <summary>
		/// The type comes from the row's SelectedReportPoint, so a row without one has no active
		/// negative controls.
		/// </summary>
		private List<ReportPointModel> ExtractActiveNegControlReportPoints(IEnumerable<ReportPointModel> reportPoints, AdjustmentForControlTableRowModel row)
		{
			if (row?.SelectedReportPoint == null)
			{
				return new List<ReportPointModel>();
			}
			return ExtractNegControlReportPointsForType(reportPoints, row, row.SelectedReportPoint);
		}

		/// <summary>
		/// For a NegativeControl or Blank selection, the solution must match and both
		/// NegativeControl and Blank points count. For a Conc0 selection, any Conc0 point at the
		/// matching concentration counts, whatever its solution.
		/// </summary>
		private List<ReportPointModel> ExtractNegControlReportPointsForType(IEnumerable<ReportPointModel> reportPoints, AdjustmentForControlTableRowModel row, string reportPointType)
		{
			if (row?.SelectedNegativeControl == null)
			{
				return new List<ReportPointModel>();
			}
			var negControlReportPoints = ExtractNegControlsForRowTypeAndConcentration(reportPoints, row, reportPointType).Where(r => !double.IsNaN(r.AdjustedResponseIn));
			if (row.SelectedNegativeControl.ControlType != ReportPointControlType.Conc0)
			{
				return negControlReportPoints
					.Where(r =>
							r.Solution == row.SelectedNegativeControl.Solution
								&& (r.ControlType == ReportPointControlType.NegativeControl || r.ControlType == ReportPointControlType.Blank))
					.ToList();
			}
			return negControlReportPoints
					.Where(r => r.ControlType == ReportPointControlType.Conc0)
					.ToList();
		}

		/// <summary>
		/// Keeps included points with a non-NaN AdjustedResponseOut when adjusted is true, or a
		/// non-NaN AdjustedResponseIn otherwise. It then yields one polyline per run in
		/// MaxCyclePerRun that still has points; runs without points add nothing.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public List<List<Point>> ExtractControlFittedPoints(List<ReportPointModel> controlReportPoints, bool fit, FitType selectedFit, bool adjusted)
		{
			controlReportPoints = controlReportPoints.Where(c => c.Included).ToList();
			controlReportPoints = adjusted ?
				controlReportPoints.Where(r => !double.IsNaN(r.AdjustedResponseOut)).ToList() :
				controlReportPoints.Where(r => !double.IsNaN(r.AdjustedResponseIn)).ToList();
			var fittedPointsList = new List<List<Point>>();
			foreach (var runId in MaxCyclePerRun.Keys.Distinct())
			{
				var reportPoints = controlReportPoints.Where(r => r.RunId == runId).ToList();
				if (!reportPoints.Any())
				{
					continue;
				}

				// The line spans the lowest to the highest control cycle in this run.
				var xStart = reportPoints.Min(c => c.CycleNumber);
				var xFinish = reportPoints.Max(c => c.CycleNumber);
				// Shifts cycles to plot positions. For example, if the first point has XPosition
				// 45 and CycleNumber 5, the offset is 40 and cycles 5..10 are drawn at 45..50.
				var xOffset = reportPoints.First().XPosition - reportPoints.First().CycleNumber;
				// A Polynomial fit with fewer than 3 points yields no expression, and
				// LineFromPolynom then uses zero coefficients, so the line lies flat at 0 rather
				// than at NaN.
				var points = selectedFit == FitType.Linear
					? LineFromLinear(CreateLinearExpression(reportPoints, adjusted), xStart, xFinish, xOffset)
					: LineFromPolynom(CreatePolynomExpression(reportPoints, adjusted), xStart, xFinish, xOffset);

				if (fit)
				{
					fittedPointsList.Add(points);
				}
				else
				{
					// In this mode the fitted points only decide whether the run is drawn at all;
					// what is drawn is the target reference line.
					if (points.All(p => double.IsNaN(p.Y)))
					{
						continue;
					}
					// The control type comes from the first point of the whole list, not of this
					// run; PositiveControl gives 100, and any other type gives 0.
					var type = controlReportPoints.Select(c => c.ControlType).FirstOrDefault();
					fittedPointsList.Add(HorizontalLine(type, xStart, xFinish, xOffset));
				}
			}
			return fittedPointsList;
		}

		/// <summary>
		/// Zero usable points gives an expression that is never fitted. One point gives a flat line
		/// through it. Two or more points are fitted over cycle numbers in ascending order, using
		/// AdjustedResponseOut when adjusted is true and AdjustedResponseIn otherwise.
		/// </summary>
		private static LinearRegressionExpression CreateLinearExpression(List<ReportPointModel> reportPoints, bool adjusted)
		{
			reportPoints = adjusted ?
				reportPoints.Where(r => !double.IsNaN(r.AdjustedResponseOut)).ToList() :
				reportPoints.Where(r => !double.IsNaN(r.AdjustedResponseIn)).ToList();
			var count = reportPoints.Count;
			switch (count)
			{
				case 0:
					return new LinearRegressionExpression();
				case 1:
					return CreateLinearExpressionForSinglePoint(reportPoints.Single(), adjusted);
				default:
					var xValues = new double[count];
					var yValues = new double[count];
					var index = 0;
					foreach (var reportPoint in reportPoints.OrderBy(r => r.CycleNumber))
					{ 
						xValues[index] = reportPoint.CycleNumber;
						yValues[index] = adjusted ? reportPoint.AdjustedResponseOut : reportPoint.AdjustedResponseIn;
						index++;
					}
					var linearExpression = new LinearRegressionExpression();
					if (index > 1) // needs at least 2 values to fit the linear expression
					{
						linearExpression.Fit(xValues, yValues);
					}
					return linearExpression;
			}
		}

		/// <summary>
		/// Builds two samples at the cycles just below and above the point, both with the point's
		/// response, so the line through them is flat at that response. For example, cycle 12 with
		/// 850 gives (11, 850) and (13, 850). A NaN response leaves the expression unfitted.
		/// </summary>
		private static LinearRegressionExpression CreateLinearExpressionForSinglePoint(ReportPointModel reportPoint, bool adjusted)
		{
			var linearExpression = new LinearRegressionExpression();
			var xValues = new double[] { reportPoint.CycleNumber - 1, reportPoint.CycleNumber + 1 };
			var yValue = adjusted ? reportPoint.AdjustedResponseOut : reportPoint.AdjustedResponseIn;
			if (double.IsNaN(yValue))
			{
				return linearExpression;
			}
			var yValues = new double[] { yValue, yValue };
			linearExpression.Fit(xValues, yValues);
			return linearExpression;
		}

		/// <summary>
		/// Returns null for fewer than 3 usable points. Callers handle that null: LineFromPolynom
		/// draws zeros, and the adjustment sets every output to NaN when the positive expression is
		/// null.
		/// </summary>
		private static SecondDegreePolynomial CreatePolynomExpression(List<ReportPointModel> reportPoints, bool adjusted)
		{
			reportPoints = adjusted ?
				reportPoints.Where(r => !double.IsNaN(r.AdjustedResponseOut)).ToList() :
				reportPoints.Where(r => !double.IsNaN(r.AdjustedResponseIn)).ToList();
			var count = reportPoints.Count;
			if (count < 3)
			{
				return null;
			}
			var xValues = new double[count];
			var yValues = new double[count];
			var index = 0;
			foreach (var reportPoint in reportPoints.OrderBy(r => r.CycleNumber))
			{
				xValues[index] = reportPoint.CycleNumber;
				yValues[index] = adjusted ? reportPoint.AdjustedResponseOut : reportPoint.AdjustedResponseIn;
				index++;
			}
			var polynomialExpression = new SecondDegreePolynomial();
			if (index > 2) // needs at least 3 values to make sense
			{
				polynomialExpression.Fit(xValues, yValues);
			}
			return polynomialExpression;
		}

		/// <summary>
		/// Two endpoints at the level the adjusted scale targets: 100 for PositiveControl and 0 for
		/// any other type.
		/// </summary>
		private static List<Point> HorizontalLine(ReportPointControlType type, double xStart, double xFinish, double xOffset)
		{
			var value = 0.0;
			if (type == ReportPointControlType.PositiveControl)
			{
				value = 100.0;
			}
			return new List<Point> { new Point(xStart + xOffset, value), new Point(xFinish + xOffset, value) };
		}

		/// <summary>
		/// One point per integer cycle from xStart to xFinish inclusive; cycles 5..10 give 10 - 5 +
		/// 1 = 6 points. A null expression leaves the slope and intercept at 0.
		/// </summary>
		private static List<Point> LineFromLinear(LinearRegressionExpression linearExpression, int xStart, int xFinish, int xOffset)
		{
			var linearA = 0.0;
			var linearB = 0.0;
			if (linearExpression != null)
			{
				linearB = linearExpression.Intercept;
				linearA = linearExpression.Slope;
			}
			return Enumerable.Range(xStart, xFinish - xStart + 1)
				.Select(i => new Point(xOffset + i, CalculateLinearValue(linearA, linearB, i))).ToList();
		}

		/// <summary>
		/// Slope times x plus intercept; for example, slope 2 and intercept 10 at x = 3 give 16.
		/// </summary>
		private static double CalculateLinearValue(double linearA, double linearB, double i)
		{
			return linearB + linearA * i;
		}

		/// <summary>
		/// Samples every integer cycle like LineFromLinear; a null expression, which means fewer
		/// than 3 points, yields all zeros.
		/// </summary>
		private static List<Point> LineFromPolynom(SecondDegreePolynomial polynomExpression, int xStart, int xFinish, int xOffset)
		{
			var polynomA = 0.0;
			var polynomB = 0.0;
			var polynomC = 0.0;
			if (polynomExpression != null)
			{
				polynomA = polynomExpression.GetParameter("a").Value;
				polynomB = polynomExpression.GetParameter("b").Value;
				polynomC = polynomExpression.GetParameter("c").Value;
			}
			return Enumerable.Range(xStart, xFinish - xStart + 1)
				.Select(i => new Point(xOffset + i, CalculatePolynomValue(polynomA, polynomB, polynomC, i))).ToList();
		}

		/// <summary>
		/// Evaluates a·j² + b·j + c; for example, a = 0.5, b = 2 and c = 10 at j = 4 give 8 + 8 +
		/// 10 = 26.
		/// </summary>
		private static double CalculatePolynomValue(double polynomA, double polynomB, double polynomC, double j)
		{
			return polynomA * (j * j) + polynomB * j + polynomC;
		}

		/// <summary>
		/// Adjusts each run in MaxCyclePerRun separately, using only that run's included controls;
		/// points whose run is not a key there are left unchanged.
		/// </summary>
		private void PerformAdjustmentsForReportPointPerRun(IEnumerable<ReportPointModel> reportPoints,
			IEnumerable<ReportPointModel> positiveControls, IEnumerable<ReportPointModel> negativeControls, FitType positiveFit,
			FitType negativeFit, AdjustmentForControlTableRowModel row)
		{
			if (reportPoints == null)
			{
				throw new ArgumentNullException(nameof(reportPoints));
			}
			MaxCyclePerRun.Keys.ToList().ForEach(k =>
				PerformAdjustmentsForReportPoints(reportPoints.Where(r => r.RunId == k).Distinct().ToList(),
					positiveControls.Where(r => r.RunId == k && r.Included).Distinct().ToList(),
					negativeControls.Where(r => r.RunId == k && r.Included).Distinct().ToList(), positiveFit, negativeFit, row)
			);
		}

		private void PerformAdjustmentsForReportPoints(IEnumerable<ReportPointModel> reportPoints, List<ReportPointModel> positiveControls,
			List<ReportPointModel> negativeControls, FitType positiveFit, FitType negativeFit, AdjustmentForControlTableRowModel row)
		{
			// When the controls are not sufficient, every point in this run is set to NaN, so
			// stale adjusted values do not remain.
			if (!IsAdjustmentPossible(positiveControls, negativeControls, positiveFit, negativeFit, row))
			{
				reportPoints.ToList().ForEach(r => r.AdjustedResponseOut = double.NaN);
				return;
			}

			ExpressionBase posExp = null;
			ExpressionBase negExp = null;
			// This gate re-extracts the row's controls across all runs, while the expression
			// itself is fitted only on this run's controls.
			if (UseFitForPositiveControlForRow(row))
			{
				posExp = CreateExpressionFromControls(positiveControls, positiveFit);
			}
			if (UseFitForNegativeControlForRow(row))
			{
				negExp = CreateExpressionFromControls(negativeControls, negativeFit);
			}
			PerformAdjustmentOnReportPointWithExpression(reportPoints, positiveFit, negativeFit, row, posExp, negExp);
		}

		/// <summary>
		/// Maps each point as 100 × (in − neg) / (pos − neg), with both control levels evaluated at
		/// the point's cycle. For example, pos 110, neg 10 and in 60 give 50. Equal levels give NaN
		/// instead of a division by zero, and a missing positive expression or a NaN input also
		/// gives NaN.
		/// </summary>
		private static void PerformAdjustmentOnReportPointWithExpression(IEnumerable<ReportPointModel> reportPoints,
			FitType positiveFit, FitType negativeFit, AdjustmentForControlTableRowModel row, ExpressionBase posExp, ExpressionBase negExp)
		{
			foreach (var rp in reportPoints.ToList())
			{
				if (double.IsNaN(rp.AdjustedResponseIn) || posExp == null)
				{
					rp.AdjustedResponseOut = double.NaN;
					continue;
				}

				var x = rp.CycleNumber;
				var positiveValue = CalcControlVal(x, posExp, positiveFit);
				// Without a negative expression, the row's negative reference line value serves as
				// the 0% level.
				var negativeValue = negExp != null ? CalcControlVal(x, negExp, negativeFit) : row.NegativeRefLineValue;
				var adjustedValue = Math.Abs(positiveValue - negativeValue) > 0
					? 100 * ((rp.AdjustedResponseIn - negativeValue) / (positiveValue - negativeValue))
					: double.NaN;
				rp.AdjustedResponseOut = adjustedValue;
			}
		}

		/// <summary>
		/// None yields null; Polynomial can also yield null when there are fewer than 3 points; any
		/// value outside the three listed cases throws.
		/// </summary>
		private static ExpressionBase CreateExpressionFromControls(List<ReportPointModel> controls, FitType fitType)
		{
			ExpressionBase expr = null;
			switch (fitType)
			{
				case FitType.Linear:
					expr = CreateLinearExpression(controls, false);
					break;
				case FitType.Polynomial:
					expr = CreatePolynomExpression(controls, false);
					break;
				case FitType.None:
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(fitType), fitType, null);
			}
			return expr;
		}

		/// <summary>
		/// A positive adjustment must always be possible. The negative side is only required when a
		/// negative control type other than None is selected; for example, Linear with one positive
		/// point and a None negative control passes.
		/// </summary>
		private static bool IsAdjustmentPossible(List<ReportPointModel> positiveControls, List<ReportPointModel> negativeControls,
			FitType positiveFit, FitType negativeFit, AdjustmentForControlTableRowModel row)
		{
			var isPositiveAdjustmentPossible = IsPositiveAdjustmentPossible(positiveControls, positiveFit);
			var isNegativeAdjustmentPossible = IsNegativeAdjustmentPossible(negativeControls, negativeFit);
			var useNegativeControls = row.SelectedNegativeControl.ControlType != ReportPointControlType.None;
			return isPositiveAdjustmentPossible && (useNegativeControls && isNegativeAdjustmentPossible || !useNegativeControls);
		}

		private static bool IsPositiveAdjustmentPossible(List<ReportPointModel> controls, FitType fitType)
		{
			var noPoints = CalculateNoOfReportPointsWithRealValues(controls);
			return fitType == FitType.Linear && noPoints > 0 ||
				   fitType == FitType.Polynomial && noPoints > 2;
		}

		private static bool IsNegativeAdjustmentPossible(List<ReportPointModel> controls, FitType fitType)
		{
			var noPoints = CalculateNoOfReportPointsWithRealValues(controls);
			return fitType == FitType.Linear && noPoints > 1 ||
				   fitType == FitType.Polynomial && noPoints > 2;
		}

		/// <summary>
		/// Only included points with a non-NaN input response count toward the minimums.
		/// </summary>
		private static int CalculateNoOfReportPointsWithRealValues(List<ReportPointModel> reportPoints)
		{
			return reportPoints.Count(r => !double.IsNaN(r.AdjustedResponseIn) && r.Included);
		}

		/// <summary>
		/// Returns the ratio of the positive control level at this cycle to the highest active
		/// positive control input response in the run. For example, a fitted 900 against a maximum
		/// of 1000 gives 0.9. The level is PositiveRefLineValue when no expression is built, such
		/// as for FitType.None. First throws InvalidOperationException if no row has this channel,
		/// and a run without active positive controls gives NaN.
		/// </summary>
		public double? CalculateAdjustmentForCycle(Guid runId, int cycleNumber, int channel)
		{
			var row = TableModel.Items.First(r => r.Channel == channel);
			var reportPoints = ExtractActivePosControlReportPoints(ControlReportPoints.Where(r => r.RunId == runId && r.Included), row).Distinct().ToList();
			if (reportPoints.Count == 0)
			{
				return double.NaN;
			}
			var fit = row.SelectedPositiveFit;
			ExpressionBase expression = null;
			if (row.SelectedPositiveControl.ControlType != ReportPointControlType.None)
			{
				switch (fit)
				{
					case FitType.Linear:
						if (reportPoints.Count < 1)
						{
							return double.NaN;
						}
						expression = CreateLinearExpression(reportPoints, false);
						break;
					case FitType.Polynomial:
						if (reportPoints.Count < 3)
						{
							return double.NaN;
						}
						expression = CreatePolynomExpression(reportPoints, false);
						break;
				}
			}
			return (expression == null
				? row.PositiveRefLineValue
				: CalcControlVal(cycleNumber, expression, fit)) / reportPoints.Max(p => p.AdjustedResponseIn);
		}

		/// <summary>
		/// Picks the expression's concrete type from the fit type; anything other than Linear is
		/// treated as a second-degree polynomial. Callers only pass expressions they have just
		/// built.
		/// </summary>
		private static double CalcControlVal(double x, ExpressionBase expression, FitType fitType)
		{
			double val;
			if (fitType == FitType.Linear)
			{
				var linearExpression = (LinearRegressionExpression)expression;
				var a = linearExpression.GetParameter("a").Value;
				var b = linearExpression.GetParameter("b").Value;
				val = CalculateLinearValue(a, b, x);
			}
			else
			{
				var poly = (SecondDegreePolynomial)expression;
				var a = poly.GetParameter("a").Value;
				var b = poly.GetParameter("b").Value;
				var c = poly.GetParameter("c").Value;
				val = CalculatePolynomValue(a, b, c, x);
			}
			return val;
		}

		/// <summary>
		/// The entity is written before the UseAdjustments check, so settings are stored even while
		/// adjustments are off.
		/// </summary>
		public sealed override void ApplyAdjustments()
		{
			base.ApplyAdjustments();
			WriteToEntity();
			if (!UseAdjustments)
			{
				return;
			}
			// Both lists are materialised once, and every row and every report point type is then
			// adjusted against them.
			var allReportPoints = AllReportPoints.ToList();
			var filteredReportPoints = FilteredReportPoints.ToList();
			foreach (var row in TableModel.Items)
			{
				var positiveControls = ExtractActivePosControlReportPoints(ControlReportPoints, row);
				var negativeControls = ExtractActiveNegControlReportPoints(ControlReportPoints, row);
				// Every report point type that FindAvailableReportPoints reports for this row's
				// control points is adjusted, always with controls fitted on the row's selected
				// type.
				var reportPointTypes = FindAvailableReportPoints(true, ExtractReportPointsForRow(ControlReportPoints, row), row.SelectedReportPoint);

				foreach (var reportPointType in reportPointTypes)
				{
					PerformAdjustmentsForReportPointPerRun(
						ExtractReportPointsForRowAndType(allReportPoints, row, reportPointType),
						positiveControls, negativeControls, row.SelectedPositiveFit, row.SelectedNegativeFit, row);
					PerformAdjustmentsForReportPointPerRun(
						ExtractReportPointsForRowAndType(filteredReportPoints, row, reportPointType),
						positiveControls, negativeControls, row.SelectedPositiveFit, row.SelectedNegativeFit, row);
				}
			}
		}

		/// <summary>
		/// True when adjustment is active and any given curve backs an active positive or negative
		/// control point of any row.
		/// </summary>
		public override bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels)
		{
			if (!AdjustmentActive)
			{
				return false;
			}
			var controlReportPoints = new List<ReportPointModel>();
			foreach (var row in TableModel.Items)
			{
				controlReportPoints.AddRange(ExtractActivePosControlReportPoints(ControlReportPoints, row));
				controlReportPoints.AddRange(ExtractActiveNegControlReportPoints(ControlReportPoints, row));
			}
			return curveModels.Any(curveModel => controlReportPoints.Any(r => r.CurveModel.Equals(curveModel)));
		}

		/// <summary>
		/// Writes the table first, and then stores the viewed type and the table's entity into this
		/// model's entity.
		/// </summary>
		public override void WriteToEntity()
		{
			base.WriteToEntity();
			TableModel.WriteToEntity();
			((AdjustmentForControlEntity)Entity).ReportPointForView = SelectedReportPointTypeToView;
			((AdjustmentForControlEntity)Entity).AdjustmentForControlTableEntity = TableModel.Entity;
		}

		/// <summary>
		/// The table is restored before the viewed report point type.
		/// </summary>
		public override void ReadFromEntity()
		{
			base.ReadFromEntity();
			TableModel.ReadFromEntity();
			SelectedReportPointTypeToView = ((AdjustmentForControlEntity)Entity).ReportPointForView;
		}

		public static AdjustmentForControlEntity CreateDefaultEntity()
		{
			var entity = new AdjustmentForControlEntity();
			ResetEntityToDefaultValues(entity);
			entity.AdjustmentForControlTableEntity = AdjustmentForControlTableModel.CreateDefaultEntity();
			return entity;
		}

		public override void ResetEntityToDefaultValues()
		{
			ResetEntityToDefaultValues(Entity);
			TableModel.ResetEntityToDefaultValues();
		}

		/// <summary>
		/// Entities of other types are left untouched. The defaults are adjustments off, no viewed
		/// type, and grouping by concentration on.
		/// </summary>
		public static void ResetEntityToDefaultValues(AdjustedModelBaseEntity entity)
		{
			if (!(entity is AdjustmentForControlEntity adjustmentForControlEntity))
			{
				return;
			}
			adjustmentForControlEntity.UseAdjustments = false;
			adjustmentForControlEntity.ReportPointForView = null;
			adjustmentForControlEntity.GroupByConcentration = true;
		}
	}
}
