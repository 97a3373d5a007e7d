/*
 * Turns one series' model into chart content for the kinetics, residual, reference, blank and
 * affinity charts. The constructor wraps each fit model of the series in a kinetics or affinity
 * fit view model. The display methods later pick the wrapper whose fit model is the series'
 * current one, and use it to build fit curves and boundary lines. Sample, reference and blank
 * curves are built straight from the series model, filtered by the included marker unless excluded
 * data is shown, and coloured through a shared colour map. One tooltip object is created per
 * series and handed to the curves and kinetics fit view models built here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.CurveMath;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
	/// <summary>
	/// Callers pass chart view models in, and each display method assigns only the chart properties
	/// it names, leaving the others as they were.
	/// </summary>
	public class SeriesViewModel : ValidatingViewModel
	{
		/// <summary>
		/// Colour lookup per sample curve, shared with kinetics fit view models and affinity
		/// points, so a curve is coloured from one map in every chart.
		/// </summary>
		private readonly CurveColorMap _curveColors;
		/// <summary>
		/// Created once in the constructor from the series' injection data provider; its
		/// CurveTooltip is reused by kinetics fits and reference curves, and the whole object goes
		/// to the sample and blank curve factories.
		/// </summary>
		private readonly KinCurveTooltip _kinCurveTooltip;

		public SeriesModel Model { get; }

		/// <summary>
		/// Holds one wrapper per entry of Model.ModelCollection, in the same order; the selection
		/// properties and display methods search this list instead of creating wrappers on demand.
		/// </summary>
		private List<FitModelViewModelBase> FitModelViewModels { get; }

	    /// <summary>
	    /// Matches settings identifiers against both the selected kinetics and the selected
	    /// affinity identifier, so the result can mix both kinds of wrapper; it is empty when
	    /// neither matches.
	    /// </summary>
	    public List<FitModelViewModelBase> CurrentFitModelViewModels => FitModelViewModels.Where(fitModelViewModel =>
	        fitModelViewModel.FitModel.Settings.Identifier.Equals(Model.SelectedKineticsFittingModelIdentifier) ||
	        fitModelViewModel.FitModel.Settings.Identifier.Equals(Model.SelectedAffinityFittingModelIdentifier)).Select(vm => vm).ToList();

	    /// <summary>
	    /// Null when no kinetics wrapper carries the selected kinetics identifier; the first match
	    /// wins.
	    /// </summary>
	    public FitModelKineticsViewModel CurrentFitViewModelKinetics => FitModelViewModels.OfType<FitModelKineticsViewModel>().FirstOrDefault(vm =>
	        vm.FitModel.Settings.Identifier.Equals(Model.SelectedKineticsFittingModelIdentifier));

	    public FitModelAffinityViewModel CurrentFitViewModelAffinity => FitModelViewModels.OfType<FitModelAffinityViewModel>().FirstOrDefault(vm =>
	        vm.FitModel.Settings.Identifier.Equals(Model.SelectedAffinityFittingModelIdentifier));

	    internal SeriesViewModel(SeriesModel seriesModel, CurveColorMap curveColors, IGxPFeature gxPFeature, IMachineLearningFitModelCreator fitModelCreator)
		{
			Model = seriesModel;
			_curveColors = curveColors;

			FitModelViewModels = new List<FitModelViewModelBase>();
			_kinCurveTooltip = KinCurveTooltip.Create(Model.CurveTooltipInjectionDataProvider);

			// Only affinity and kinetics fit models are supported; any other type throws, so a new
			// fit model type needs its own branch here.
			foreach (var fitModel in Model.ModelCollection)
			{
				if (fitModel is FitModelAffinity fitModelAffinity)
				{
					// Affinity wrappers get the series' machine-learning data and the fit model
					// creator, but no colour map or tooltip.
					FitModelViewModels.Add(new FitModelAffinityViewModel(fitModelAffinity, seriesModel.MachineLearning, gxPFeature, fitModelCreator));
				}
				else if (fitModel is FitModelKinetics fitModelKinetics)
				{
					FitModelViewModels.Add(new FitModelKineticsViewModel(fitModelKinetics, _curveColors, gxPFeature, _kinCurveTooltip.CurveTooltip));
				}
				else
				{
					throw new InvalidOperationException("View model not available for type " + fitModel.GetType().Name);
				}
			}
		}

		/// <summary>
		/// Builds one reference curve per sample curve that has a reference, using the sample's
		/// colour; samples without a reference are skipped. The returned ranges are the
		/// concatenation of every reference curve's ranges.
		/// </summary>
		private (List<IChartCurve> Curves, List<ICurveRange> CurveRanges) GetReferencesCurvesAndRanges(bool isExcludedDataShow)
		{
			var referencesCurves = new List<IChartCurve>();
			var referencesCurveRanges = new List<ICurveRange>();
			var curves = isExcludedDataShow
				? Model.SampleCurves
				: Model.AllIncludedSampleCurves;

			foreach (var sampleCurve in curves)
			{
				var referenceCurve = Model.ReferenceCurve(sampleCurve);

				if (referenceCurve == null) continue;

				// Both sequences are captured lazily; the local DataPoints function rebuilds the
				// point array each time the reference curve view model invokes it.
				IEnumerable<double> xArray = referenceCurve.XyValues.XValues.Select(x => (double) x);
				ReadOnlyCollection<double> yArray = referenceCurve.XyValues.YValues;
				Point[] DataPoints() => CreateDataPoints(xArray, yArray).ToArray();
				var referenceCurveViewModel = new ReferenceCurveViewModel(sampleCurve, referenceCurve, ColorForCurve(sampleCurve), DataPoints, _kinCurveTooltip.CurveTooltip);
				referencesCurves.Add(referenceCurveViewModel);
				referencesCurveRanges.AddRange(referenceCurveViewModel.CurveRange);
			}

			return (referencesCurves, referencesCurveRanges);
		}

		/// <summary>
		/// Pairs the i-th x with the i-th y, so yDisplayArray needs at least as many entries as
		/// xDisplayArray; extra y values are ignored. Example: x {0,1} and y {5,6,7} give (0,5) and
		/// (1,6). Both inputs are read only when the result is enumerated.
		/// </summary>
		internal static IEnumerable<Point> CreateDataPoints(IEnumerable<double> xDisplayArray, IReadOnlyList<double> yDisplayArray)
		{
			return xDisplayArray.Select((t, i) => new Point(t, yDisplayArray[i]));
		}

		public void DisplayBlanks(IEnumerable<SubtractionKinCurveSet> blankCurveSets, EvaluationCurveChartViewModel chart, bool isAffinityRangeVisible, bool isExcludedDataShown, bool isCurveMarkersShown)
		{
			var curves = new List<IChartCurve>();
			// Materialised once because the sets are enumerated twice below.
			var curveSetArray = blankCurveSets as SubtractionKinCurveSet[] ?? blankCurveSets.ToArray();

			// Flattens all blank sets, drops excluded curves unless they are shown, removes
			// duplicates with the comparer and sorts by cycle number; the one list feeds both the
			// drawn curves and the affinity ranges.
			var subtractionCurves = curveSetArray
				.SelectMany(curveSet => curveSet.SubtractionCurvesWithExcluded)
				.Where(c => c.Markers.Included || isExcludedDataShown)
				.Distinct(new DistinctKinCurveComparer())
				.OrderBy(blankCurve => blankCurve.CurveOrigin.CycleNumber)
				.ToList();

			curves.AddRange(subtractionCurves.Select(c => c.CreateKinCurveViewModelForBlankCurve(BrushesAndCommon.ChartColor.DarkGray, isCurveMarkersShown, _kinCurveTooltip)));

			if(isAffinityRangeVisible)
			{
				// Blank ranges pass blankSubtraction false, unlike sample ranges; when ranges are
				// hidden, the chart's previous ranges stay in place.
				chart.CurveRanges = CreateAffinityRanges(subtractionCurves, false, isExcludedDataShown);
			}

			foreach(var curveSet in curveSetArray)
			{
				// Sets without median data are skipped; median curves are appended after all
				// individual blank curves.
				var medianCurveXyValues = curveSet.CreateMedianCurveXyData();

				if (medianCurveXyValues != null)
				{
					curves.Add(CreateMedianChartCurve(medianCurveXyValues, curveSet));
				}
			}

			// Assigned once at the end, so the chart receives the complete list.
			chart.Curves = curves;
		}

		/// <summary>
		/// The tooltip text is fixed when the curve is built. Example: a set on flow channel 2 with
		/// cycles 3 and 5 gives "Median Channel 2, Cycles 3, 5". First() requires the set to hold
		/// at least one subtraction curve.
		/// </summary>
		private static IChartCurve CreateMedianChartCurve(XyValues xyValues, SubtractionKinCurveSet curveSet)
		{
			var toolTipStringBuilder = new StringBuilder();
			toolTipStringBuilder.Append("Median Channel ").Append(curveSet.SubtractionCurves.First().CurveOrigin.FlowChannel);
			toolTipStringBuilder.Append(", Cycles ").Append(string.Join(", ", curveSet.SubtractionCurves.Select(c => c.CurveOrigin.CycleNumber)));

			var toolTip = toolTipStringBuilder.ToString();
			return new KinCurveForBlank(false, () => toolTip)
			{
				Points = new XyValuesSampleData(xyValues),
				Color = BrushesAndCommon.ChartColors.GetBrushFromColor(PresentationConstants.CurveBrushMedian)
			};
		}

		/// <summary>
		/// Fills the kinetics, residuals and references charts. The returned reason always comes
		/// from the sample curves, even when fits are shown.
		/// </summary>
		public ChartEmptyReason DisplaySamplesFitsAndResiduals(EvaluationCurveChartViewModel kineticsChart, EvaluationCurveChartViewModel residualsChart, EvaluationCurveChartViewModel referencesChart, bool isAffinityRangeVisible, bool isExcludedDataShown, bool isCurveMarkersShown, bool isLogarithmicScale)
		{
			if (kineticsChart == null)
			{
				throw new ArgumentNullException(nameof(kineticsChart));
			}

			if (residualsChart == null)
			{
				throw new ArgumentNullException(nameof(residualsChart));
			}

			var sampleCurves = new List<IChartCurve>();
			ChartEmptyReason kineticsChartEmptyReason;
			sampleCurves.AddRange(CreateSampleCurves(isExcludedDataShown, isCurveMarkersShown, out kineticsChartEmptyReason));

			var (referencesCurves, referencesChartCurveRanges) = GetReferencesCurvesAndRanges(isExcludedDataShown);

			if (isAffinityRangeVisible)
			{
				// Sample ranges start from all sample curves, are filtered inside
				// CreateAffinityRanges, and use blankSubtraction true.
				kineticsChart.CurveRanges = CreateAffinityRanges(Model.SampleCurves, true, isExcludedDataShown);
				referencesChart.CurveRanges = referencesChartCurveRanges;
			}

			// Without a valid current kinetics fit, only the sample curves are assigned; fit,
			// residual and reference curves and the residual boundaries keep their previous
			// values.
			if (IsMissingValidFit())
			{
				kineticsChart.Curves = sampleCurves;
				return kineticsChartEmptyReason;
			}

			var fitsAndResidualCurves = GetFitsAndResidualCurves(isLogarithmicScale);
			kineticsChart.CalculatedCurves = fitsAndResidualCurves.FitCurves;
			residualsChart.Curves = fitsAndResidualCurves.ResidualCurves;
			referencesChart.Curves = referencesCurves;
			kineticsChart.Curves = sampleCurves;
			// Boundaries depend on quality control results; when there are none, the residual
			// chart keeps its existing lines.
			DisplayResidualBoundaries(residualsChart);

			return kineticsChartEmptyReason;
		}

		private void DisplayResidualBoundaries(EvaluationCurveChartViewModel residualsChart)
		{
			var qualityControlResults = Model.CurrentQualityControlResults;

			if (qualityControlResults == null)
			{
				return;
			}

			// Mirrored pairs around zero: red at the high limit, green at the low limit. Example:
			// high 5 and low 2 give lines at +5 red, +2 green, -2 green and -5 red.
			residualsChart.BoundaryLines = new List<IChartBoundary>()
			{
				new QualityControlResidualBoundary(QualityControlResidualBoundaryColor.Red, qualityControlResults.ResidualLimitHigh),
				new QualityControlResidualBoundary(QualityControlResidualBoundaryColor.Green, qualityControlResults.ResidualLimitLow),
				new QualityControlResidualBoundary(QualityControlResidualBoundaryColor.Green, -qualityControlResults.ResidualLimitLow),
				new QualityControlResidualBoundary(QualityControlResidualBoundaryColor.Red, -qualityControlResults.ResidualLimitHigh)
			};
		}

		public FitsAndResidualCurves GetFitsAndResidualCurves(bool isLogarithmicScale)
		{
			// Single throws unless exactly one wrapper holds the current kinetics fit model, so
			// the display path calls IsMissingValidFit first.
			return FitModelViewModels.Single(v => v.FitModel == Model.CurrentFitModelKinetics).CreateFitsAndCurves(true, isLogarithmicScale);
		}

		public bool IsMissingValidFit()
		{
			// True when no kinetics fit is current or its results are flagged invalid.
			return Model.CurrentFitModelKinetics == null || !Model.CurrentFitModelKinetics.Results.IsValid;
		}

		/// <summary>
		/// Reports NoSensorgrams when the series has no samples, NoIncludedSensorgrams when
		/// filtering removes all of them, and otherwise None. Example: three samples, all excluded,
		/// with excluded data hidden, give NoIncludedSensorgrams.
		/// </summary>
		private IEnumerable<IChartCurve> CreateSampleCurves(bool isExcludedDataShown, bool isCurveMarkersShown, out ChartEmptyReason kineticsChartEmptyReason)
		{
			IEnumerable<KinCurveModel> curves = Model.SampleCurves;

			if (!curves.Any())
			{
				kineticsChartEmptyReason = ChartEmptyReason.NoSensorgrams;
				return Enumerable.Empty<IChartCurve>();
			}

			if (!isExcludedDataShown)
			{
				// A deferred filter; the Any check and the Select below each enumerate it.
				curves = curves.Where(c => c.Markers.Included);
			}

			if (!curves.Any())
			{
				kineticsChartEmptyReason = ChartEmptyReason.NoIncludedSensorgrams;
				return Enumerable.Empty<IChartCurve>();
			}

			var viewModelCurves = curves
				.Select(c => c.CreateKinCurveViewModelForSampleCurve(_curveColors.FindColor(c), isCurveMarkersShown, _kinCurveTooltip))
				.ToList();

			kineticsChartEmptyReason = ChartEmptyReason.None;

			return viewModelCurves;
		}

		/// <summary>
		/// blankSubtraction is passed through to each curve's range factory, and the single
		/// Model.AffinityRange applies to every curve.
		/// </summary>
		private List<ICurveRange> CreateAffinityRanges(IEnumerable<KinCurveModel> curves, bool blankSubtraction, bool isExcludedDataShown)
		{
			if (!isExcludedDataShown)
			{
				curves = curves.Where(c => c.Markers.Included);
			}

			return curves.SelectMany(c => AffinityRangeViewModel.CreateAffinityRanges(Model.AffinityRange, c, blankSubtraction)).ToList();
		}

		/// <summary>
		/// Sets points, fit curves and boundary lines on the affinity chart, and curves and ranges
		/// on the references chart, whether or not the fit is valid. A missing or invalid affinity
		/// fit yields empty curve and line lists. excludeCurves is passed on as the extrapolation
		/// switch.
		/// </summary>
		public ChartEmptyReason DisplayAffinitySamplesAndFits(EvaluationPointChartViewModel affinityChart, EvaluationCurveChartViewModel referencesChart, bool isExcludedDataShown, bool isCurveMarkersShown, bool isLogarithmic, bool displayAffinitySteadyStateLine, bool excludeCurves, bool showRmaxExpectedAndExtraCurves)
		{
			ChartEmptyReason affinityChartEmptyReason;
			affinityChart.Points = CreateAffinitySampleCurves(isExcludedDataShown, isCurveMarkersShown, out affinityChartEmptyReason).ToList();
			affinityChart.CalculatedCurves = CreateAffinityFitCurves(isLogarithmic, excludeCurves, showRmaxExpectedAndExtraCurves).ToList();
			affinityChart.BoundaryLines = CreateLines(isLogarithmic, displayAffinitySteadyStateLine, showRmaxExpectedAndExtraCurves).ToList();

			var (referencesCurves, referencesCurveRanges) = GetReferencesCurvesAndRanges(isExcludedDataShown);
			referencesChart.Curves = referencesCurves;
			referencesChart.CurveRanges = referencesCurveRanges;

			return affinityChartEmptyReason;
		}

		public IEnumerable<ICalculatedCurve> CreateAffinityFitCurves(bool isLogarithmic, bool extrapolateAffinityCurves, bool showRmaxExpectedAndExtraCurves)
		{
			// Returns empty without a valid current affinity fit, which also keeps the Single call
			// below from running on a null model.
			if (Model.CurrentFitModelAffinity == null || !Model.CurrentFitModelAffinity.Results.IsValid) return Enumerable.Empty<ICalculatedCurve>();
			return FitModelViewModels.Single(v => v.FitModel == Model.CurrentFitModelAffinity).CreateFitCurves(isLogarithmic, extrapolateAffinityCurves, showRmaxExpectedAndExtraCurves);
		}

		public IEnumerable<IChartBoundary> CreateLines(bool isLogarithmic, bool createAffinityLines, bool showRmaxExpectedAndExtraCurves)
		{
			if (Model.CurrentFitModelAffinity == null || !Model.CurrentFitModelAffinity.Results.IsValid) return Enumerable.Empty<IChartBoundary>();
			return FitModelViewModels.Single(v => v.FitModel == Model.CurrentFitModelAffinity).CreateBoundaryCurves(isLogarithmic, createAffinityLines, showRmaxExpectedAndExtraCurves);
		}

		/// <summary>
		/// Adds a third empty reason: included curves exist but none has a non-null affinity point,
		/// which gives NoIncludedSensorgramsWithConcentration.
		/// </summary>
		private IEnumerable<IChartPoint> CreateAffinitySampleCurves(bool isExcludedDataShown, bool isCurveMarkersShown, out ChartEmptyReason affinityChartEmptyReason)
		{
			IEnumerable<KinCurveModel> curves = Model.SampleCurves;

			if (!curves.Any())
			{
				affinityChartEmptyReason = ChartEmptyReason.NoSensorgrams;
				return Enumerable.Empty<IChartPoint>();
			}

			if (!isExcludedDataShown)
			{
				curves = curves.Where(c => c.Markers.Included);
			}

			if (!curves.Any())
			{
				affinityChartEmptyReason = ChartEmptyReason.NoIncludedSensorgrams;
				return Enumerable.Empty<IChartPoint>();
			}

			var viewModelCurves = new List<IChartPoint>();
			foreach(var curve in curves)
			{
				foreach(var affinityPoint in curve.AffinityPoints.Where(p => p != null))
				{
					var molarConcentration = affinityPoint.MolarConcentration;
					var response = affinityPoint.Response;
					var toolTip = CurveIdentifierStringProvider.CurveName(curve) + System.Environment.NewLine +
					              "Concentration \t" + Formatter.WithThreeSignificantDigitsScientific(molarConcentration) + System.Environment.NewLine +
					              "Response \t" + Formatter.WithOneDecimal(response);
					// X is the molar concentration and Y the response; the tooltip shows the same
					// values on separate tab-aligned lines.
					var point = new Point(molarConcentration, response);
					viewModelCurves.Add(new AffinityPointViewModel(curve, point, _curveColors, toolTip, isCurveMarkersShown));
				}
			}

			if (viewModelCurves.Any())
			{
				affinityChartEmptyReason = ChartEmptyReason.None;
				return viewModelCurves;
			}

			affinityChartEmptyReason = ChartEmptyReason.NoIncludedSensorgramsWithConcentration;
			return Enumerable.Empty<IChartPoint>();
		}

		/// <summary>
		/// Returns a list of ViewModels for all sample curves displayed in the kinetics chart.
		/// </summary>
		public List<IChartCurve> KineticsSampleCurves(bool isExcludedDataShown, bool isCurveMarkersShown)
		{
			IEnumerable<KinCurveModel> curves = Model.SampleCurves;

			if (!isExcludedDataShown)
			{
				curves = curves.Where(c => c.Markers.Included);
			}

			if (!curves.Any())
			{
				return new List<IChartCurve>();
			}

			// These curves get an empty tooltip and no shared tooltip object; colour comes from
			// ColorForCurve, so excluded curves use the excluded brush.
			return curves.Select(curveModel => new KineticsCurveViewModel(curveModel, false, () => "", isCurveMarkersShown)
			{
				Color = ColorForCurve(curveModel)
			}).Cast<IChartCurve>().ToList();
		}

		/// <summary>
		/// Returns a list of <see cref="ICurveRange"/> for all sample curves displayed in the affinity chart.
		/// </summary>
		public List<ICurveRange> AffinityRanges(bool isExcludedDataShown)
		{
			// Uses the model's own visibility flag rather than a parameter, and always passes
			// blankSubtraction true, matching the sample ranges in DisplaySamplesFitsAndResiduals.
			if (!Model.IsAffinityRangeVisible)
			{
				return new List<ICurveRange>();
			}

			IEnumerable<KinCurveModel> curves = Model.SampleCurves;

			if (!isExcludedDataShown)
			{
				curves = curves.Where(c => c.Markers.Included);
			}

			return curves.SelectMany(c => AffinityRangeViewModel.CreateAffinityRanges(Model.AffinityRange, c, true)).ToList();
		}

		/// <summary>
		/// Excluded curves get the fixed excluded brush whatever the colour map holds; other curves
		/// are looked up in the shared colour map.
		/// </summary>
		private SolidColorBrush ColorForCurve(KinCurveModel curveModel)
		{
			if (curveModel.Markers.Excluded)
			{
				return BrushesAndCommon.ChartColors.GetBrushFromColor(PresentationConstants.CurveBrushExcluded);
			}

			return BrushesAndCommon.ChartColors.GetBrushFromColor(_curveColors.FindColor(curveModel));
		}

		public IEnumerable<ICalculatedCurve> KineticsFitCurves(bool isLogarithmicScale)
		{
			if (Model.CurrentFitModelKinetics == null || !Model.CurrentFitModelKinetics.Results.IsValid) return Enumerable.Empty<ICalculatedCurve>();
			// Passes false for both extra switches that the affinity path sets.
			return FitModelViewModels.Single(v => v.FitModel == Model.CurrentFitModelKinetics).CreateFitCurves(isLogarithmicScale, false, false);
		}

		/// <summary>
		/// Returns a list of ViewModels for all sample curves displayed in the affinity chart.
		/// </summary>
		public List<IChartPoint> AffinitySampleCurves(bool isExcludedDataShown, bool isCurveMarkersShown)
		{
			IEnumerable<KinCurveModel> curves = Model.SampleCurves;

			if (!isExcludedDataShown)
			{
				curves = curves.Where(c => c.Markers.Included);
			}

			var viewModelPoints = new List<IChartPoint>();
			foreach (var curve in curves)
			{
				foreach (var affinityPoint in curve.AffinityPoints.Where(p => p != null))
				{
					var molarConcentration = affinityPoint.MolarConcentration;
					var response = affinityPoint.Response;
					// A single-line tooltip, unlike the multi-line one in
					// CreateAffinitySampleCurves. No empty reason is reported here, so an empty
					// list can mean no samples or no points.
					var toolTip = CurveIdentifierStringProvider.CurveName(curve) + " - Conc=" + Formatter.WithThreeSignificantDigitsScientific(molarConcentration) + " Resp=" + Formatter.WithOneDecimal(response);
					var point = new Point(molarConcentration, response);
					// Points built here are marked as not selectable.
					viewModelPoints.Add(new AffinityPointViewModel(curve, point, _curveColors, toolTip, isCurveMarkersShown)
					{
						IsSelectable = false
					});
				}
			}

			return viewModelPoints;
		}
	}
}
