/*
 * Presents a kinetics fit model on the chart. For each included sample curve it builds a fitted
 * curve from a CurveCalculatorKinetics, clipped to the curve's time limits and to the range of its
 * measured data. It can also build a residual curve of measured minus fitted values.
 * CreateFitCurves and CreateFitsAndCurves both go through CreateFitCurveX, which also returns the
 * aligned x and y arrays, so residuals are computed on the same points the bounds came from. A
 * curve whose calculation throws an ArithmeticException is left out, and the rest of the set is
 * still built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class FitModelKineticsViewModel : FitModelViewModelBase
    {
        private readonly LocalKineticsParameterTableCreator _localParameterTableCreator;
        private readonly CurveColorMap _curveColors;
        private readonly CurveTooltip _curveTooltip;

        public FitModelKineticsViewModel(FitModel modelKinetics, CurveColorMap curveColors, IGxPFeature gxPFeature,
            CurveTooltip curveTooltip)  : base(modelKinetics, gxPFeature)
        {
            _curveColors = curveColors;
            _curveTooltip = curveTooltip;
            // Built from the base class's FitModel, which the base constructor has already
            // received, so the creator and this view model share one model.
            _localParameterTableCreator = new LocalKineticsParameterTableCreator(FitModel);
        }

        /// <summary>
        /// An 'as' cast, so this yields null instead of throwing when FitModel is not a
        /// FitModelKinetics.
        /// </summary>
        public FitModelKinetics Model => FitModel as FitModelKinetics;

        public override FittedParameterItem GetGlobalParameter(KinCurveModel curve, TemplateParameterItem templateParameter)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }
            if (templateParameter == null)
            {
                throw new ArgumentNullException(nameof(templateParameter));
            }
            // Parameters not injected Always are stored in the results under the name with a "#1"
            // suffix. A template named "P" is therefore looked up as "P#1", while an Always
            // parameter is looked up as plain "P".
            if (templateParameter.Injection != ParameterInjection.Always)
            {
                return FitModel.Results.GetParameter(curve.CurveKey.AsString(), $"{templateParameter.Name}#1");
            }
            return FitModel.Results.GetParameter(curve.CurveKey.AsString(), templateParameter.Name);
        }
       
        public SeriesParameterTableViewModel CreateLocalParameterTable(string topHeaderText,
            SelectableCurves curves)
        {
            return _localParameterTableCreator.Create(topHeaderText, curves);
        }


        public override IEnumerable<ICalculatedCurve> CreateFitCurves(bool isLogarithmicScale, bool extrapolateAffinityCurves, bool showRmaxExpectedAndExtraCurves)
        {
            var fitCurves = new List<ICalculatedCurve>();
            // The calculator and time limits are created per curve, so an ArithmeticException
            // skips only the current curve and the loop continues.
            foreach (var curve in Model.Series.AllIncludedSampleCurves)
            {
                try
                {
                    var curveCalculator = new CurveCalculatorKinetics(Model, curve);
                    var limits = Model.Settings.GetTimeLimits(curve);
                    double[] xArrayHide;
                    double[] yArrayHide;
                    // Only the fit curve is kept here; the aligned arrays returned through the out
                    // parameters are not used.
                    var fitCurve = CreateFitCurveX(curve, curveCalculator, limits, out xArrayHide, out yArrayHide);
                    fitCurves.Add(fitCurve);
                }
                catch (System.ArithmeticException)
                {
                    //no fit curve if for example downloaded control or something else strange
                }
            }
            return fitCurves;
        }

        public override IEnumerable<IChartBoundary> CreateBoundaryCurves(bool isLogarithmicScale, bool createAffinityLines, bool showRmaxExpectedAndExtraCurves)
        {
            // Kinetics fits have no boundary curves, so an empty sequence is returned whatever the
            // flags are.
            return Enumerable.Empty<IChartBoundary>();
        }

        private static ICalculatedCurve CreateFitCurveX(KinCurveModel curve, CurveCalculatorKinetics curveCalculator, StartStopTimes limits, out double[] xArray, out double[] yArray)
        {
            // Needs at least one aligned point, because xArray[0], xArray[Length-1] and
            // yArray.Min() all read from the arrays.
            var alignedData = GetAlignedData(curve, limits);
            xArray = alignedData.xArray;
            yArray = alignedData.yArray;
            // The drawn range is the overlap of the configured limits and the measured data. For
            // example, limits 0 to 300 and data spanning 5 to 250 give a start of 5 and a stop of
            // 250.
            var startTime = Math.Max(limits.StartTime, xArray[0]);
            var stopTime = Math.Min(limits.StopTime, xArray[xArray.Length -1]);
            // The fit values are produced on demand by the calculator's Calculate method, while
            // the vertical bounds come from the measured y values, not from the fit.
            var fitCurveViewModel = new FitCurveViewModel(curveCalculator.Calculate)
            {
                Color = ChartColors.GetBrushFromColor(PresentationConstants.FitColor),
                CurveDataBounds = new CurveDataBounds(startTime, yArray.Min(), stopTime, yArray.Max())
            };
            return fitCurveViewModel;
        }

        private static (double[] xArray, double[] yArray) GetAlignedData(ICurveModel curve,
            StartStopTimes limits)
        {
            // Bad data is trimmed from both ends first, and only then are the arrays cut to the
            // start and stop times. As a result, xArray[0] may lie after the configured start
            // time.
            var arrayResults = curve.XyValues.CreateXyValuesWithLeadingAndTrailingBadDataRemoved().CreateArrays(limits.StartTime, limits.StopTime, true);
            var xArray = arrayResults.XValues();
            var yArray = arrayResults.YValues();
            return (xArray, yArray);
        }

        public override FitsAndResidualCurves CreateFitsAndCurves(bool createResiduals, bool isLogarithmic)
        {
            var fitCurves = new List<Solrato.Platform20.Common.JalviRo.Api.ICalculatedCurve>();
            var residualCurves = new List<Solrato.Platform20.Common.JalviRo.Api.IChartCurve>();
            foreach (var curve in Model.Series.AllIncludedSampleCurves)
            {
                try
                {
                    var curveCalculator = new CurveCalculatorKinetics(Model, curve);
                    var limits = Model.Settings.GetTimeLimits(curve);
                    double[] xArray;
                    double[] yArray;
                    var fitCurve = CreateFitCurveX(curve, curveCalculator, limits, out xArray, out yArray);
                    fitCurves.Add(fitCurve);
                    // The fit curve is always added for the current curve, even when residuals are
                    // not requested.
                    if (createResiduals)
                    {
                        // The colour comes from the shared colour map, so each residual is drawn
                        // in the same colour as its curve.
                        var color = _curveColors.FindColor(curve);
                        var residualCurve = CreateResidualCurve(curve, curveCalculator, color, xArray, yArray, _curveTooltip);
                        residualCurves.Add(residualCurve);
                    }
                }
                catch (System.ArithmeticException)
                {
                    //no fit curve if for example downloaded control or something else strange
                }
            }
            return new FitsAndResidualCurves(fitCurves, residualCurves);
        }

        private static IChartCurve CreateResidualCurve(ICurveModel curveModel, CurveCalculatorKinetics curveCalculator, ChartColor color,
double[] xArray, IReadOnlyList<double> yArray, CurveTooltip curveTooltip)
        {
            // The fitted values are evaluated at the measured x positions, and the returned array
            // is then overwritten in place with residuals. For example, a measured 10.5 against a
            // fit of 10.2 stores 0.3. The loop relies on yArray being at least as long as xArray,
            // which holds because both come from the same aligned data.
            var yFitArray = curveCalculator.Calculate(xArray);
            for (var i = 0; i <= xArray.Length - 1; i++)
            {
                yFitArray[i] = yArray[i] - yFitArray[i];
            }
            // The factory captures the residual array and builds the points only when it is
            // invoked.
            Func<Point[]> pointsFactory = () => SeriesViewModel.CreateDataPoints(xArray, yFitArray).ToArray();
            return new ResidualCurveViewModel(curveModel, color, pointsFactory, curveTooltip);
        }
    }
}
