/*
 * Builds the chart content for an affinity fit: the fitted curve across the included molar
 * concentrations, an optional curve for the opposite Rmax setting, and boundary lines for expected
 * Rmax and for displayed parameters. CreateFitCurves takes its x range from the included
 * concentrations, optionally widens it, and samples the model at both ends to set the curve
 * bounds. CreateBoundaryCurves adds a line per displayed parameter value, coloured by whether the
 * value lies inside the measured concentration range. Whether Rmax is constant decides line shapes
 * and label suffixes, so the active curve and the opposite-setting curve look different.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using SampleCurveCollection = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.SampleCurveCollection;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class FitModelAffinityViewModel : FitModelViewModelBase
    {
        /// <summary>
        /// The as cast yields null for any other FitModel type, and the members below dereference
        /// Model without checking it.
        /// </summary>
        public FitModelAffinity Model => FitModel as FitModelAffinity;
        private readonly IExpectedRmaxProvider _expectedRmaxProvider;
        private readonly IMachineLearningFitModelCreator _fitModelCreator;
        /// <summary>
        /// Null when no provider was passed, so the tooltip ratio and the expected-Rmax boundary
        /// line are then left out.
        /// </summary>
        private double? ExpectedRmax => _expectedRmaxProvider?.ExpectedRmax;

        public FitModelAffinityViewModel(FitModel modelAffinity,
            IExpectedRmaxProvider expectedRmaxProvider,
            IGxPFeature gxPFeature,
            IMachineLearningFitModelCreator fitModelCreator)
            : base(modelAffinity, gxPFeature)
        {
            _expectedRmaxProvider = expectedRmaxProvider;
            _fitModelCreator = fitModelCreator;
        }

        public override IEnumerable<ICalculatedCurve> CreateFitCurves(bool isLogarithmicScale, bool extrapolateAffinityCurves, bool showRmaxExpectedAndExtraCurves)
        {
            // Only concentrations of included points count; with none included there is no range,
            // so an empty list is returned rather than calling Min and Max on an empty array.
            var points = SampleCurveCollection.CreateAffinityPointCollection(Model.Series.SampleCurves.ToList()).CreateIncludedMolarConcentrationArray();
            if (points.Length == 0)
            {
                return new List<ICalculatedCurve>();
            }
            // A linear axis starts at zero so the curve begins at the origin, while a log axis
            // uses the smallest concentration; for concentrations 1e-7 and 5e-6 the range is
            // 0..5e-6 on a linear axis and 1e-7..5e-6 on a log axis.
            var minPoint = isLogarithmicScale ? points.Min() : 0;
            var maxPoint = points.Max();
            if (extrapolateAffinityCurves)
            {
                (minPoint, maxPoint) = FitModelAffinity.Extrapolate(minPoint, maxPoint, isLogarithmicScale);
            }
            
            // Only the two endpoints are evaluated to set the vertical bounds; a null or short
            // result is replaced by two zeros so that Min and Max below do not throw.
            var yArray = Model.CreateYArray(new[] { minPoint, maxPoint });
            if (yArray == null || yArray.Length < 2)
            {
                yArray = new double[2];
            }

            // The delegate lets the curve evaluate the model again at whatever x values it needs
            // when drawn; the bounds set here cover only the endpoints.
            var result = new List<ICalculatedCurve>
            {
                new FitCurveViewModel(v => Model.CreateYArray(v))
                {
                    Color = ChartColors.GetBrushFromColor(PresentationConstants.FitColor),
                    CurveDataBounds = new CurveDataBounds(minPoint, yArray.Min(), maxPoint, yArray.Max()),
                    Tooltip = GetActiveTooltip(),
                    Shape = ActiveCurveShape(showRmaxExpectedAndExtraCurves)
                }
            };
            if(showRmaxExpectedAndExtraCurves)
            {
                // The opposite-setting curve is added only when it gives exactly two y values for
                // the two endpoints, since its bounds come from those values.
                var expectedRmaxFitModel = new OppositeRmaxFitSettingCurveViewModel(Model, _expectedRmaxProvider, _fitModelCreator);
                yArray = expectedRmaxFitModel.CalculateYValues(new[] { minPoint, maxPoint });
                if(yArray != null && yArray.Length == 2)
                {
                    expectedRmaxFitModel.CurveDataBounds = new CurveDataBounds(minPoint, yArray.Min(), maxPoint, yArray.Max());
                    result.Add(expectedRmaxFitModel);
                }
            }

            return result;
        }

        /// <summary>
        /// Produces "Active fit: " followed by the model description and, only when an expected
        /// Rmax is known, the Rmax ratio text.
        /// </summary>
        private string GetActiveTooltip()
        {
            var extraText = FitModelDisplayTexts.GetCurrentExtraFitText(Model);
            var ratioText = ExpectedRmax.HasValue
                ? OppositeRmaxFitSettingCurveViewModel.RmaxDividedByExpectedRmaxPreText + AffinityScreenConstantRmaxCurveProvider.GetRmaxExpectedRatio(ExpectedRmax, Model)
                : string.Empty;

            return $"Active fit: {extraText}{ratioText}";
        }

        /// <summary>
        /// The active curve is dashed only when extra curves are shown and Rmax is constant;
        /// NonActiveCurveShape picks the other shape, so the two curves never share a shape.
        /// </summary>
        private ChartCurveShape ActiveCurveShape(bool showRmaxExpectedAndExtraCurves)
        {
            var isConstantRmax = AffinityScreenConstantRmaxCurveProvider.GetRmaxParameter(Model).IsConstant;
            return showRmaxExpectedAndExtraCurves & isConstantRmax ? ChartCurveShape.MediumDistanceDashed : ChartCurveShape.Line;
        }

        private ChartCurveShape NonActiveCurveShape()
        {
            return AffinityScreenConstantRmaxCurveProvider.GetRmaxParameter(Model).IsConstant ?
                ChartCurveShape.Line :
                ChartCurveShape.MediumDistanceDashed;
        }

        public override IEnumerable<IChartBoundary> CreateBoundaryCurves(bool isLogarithmicScale, bool createAffinityLines, bool showRmaxExpectedAndExtraCurves)
        {
            // Only parameters marked for curve display get a line; the expected-Rmax line is
            // independent of them.
            var displayedParameters = Model.Settings.TemplateParameters.Where(p => p.CurveDisplayed);
            var result = new List<IChartBoundary>();

            if (ExpectedRmax != null & showRmaxExpectedAndExtraCurves)
            {
                result.Add(new RmaxExpectedCurveViewModel(_expectedRmaxProvider));
            }

            foreach (var p in displayedParameters)
            {
                // This depends only on the model, so it is the same for every parameter in the
                // loop.
                var isConstant = AffinityScreenConstantRmaxCurveProvider.GetRmaxParameter(FitModel).IsConstant;
                var suffix = OppositeRmaxFitSettingCurveViewModel.CreateSuffix(showRmaxExpectedAndExtraCurves, isConstant);
                var text = FitModelDisplayTexts.GetGlobalParameterValueAsString(p.Name, suffix, p.Format, FitModel);
                var value = Model.GetGlobalParameterValue(p.Name, FittedParameterType.Value);
                // A parameter line needs both a fitted value and createAffinityLines; the
                // concentration array is rebuilt for each such parameter.
                if (value != null & createAffinityLines)
                {
                    var concentrations = SampleCurveCollection.CreateAffinityPointCollection(
                        Model.Series.SampleCurves.ToList()).CreateIncludedMolarConcentrationArray();
                    if (concentrations.Length > 0)
                    {
                        var kdColor = ChartColors.GetBrushFromColor(PresentationConstants.KDInsideColor);
                        // A value below the smallest or above the largest included concentration
                        // gets the outside colour; with concentrations 1e-8..1e-6, a value of 5e-6
                        // is drawn in the outside colour.
                        if (value.GetValueOrDefault() < concentrations.Min() || value.GetValueOrDefault() > concentrations.Max())
                        {
                            kdColor = ChartColors.GetBrushFromColor(PresentationConstants.KDOutsideColor);
                        }
                        result.Add(new AffinityKDCurveViewModel(text, value.Value, ActiveCurveShape(showRmaxExpectedAndExtraCurves)) { Color = kdColor });

                        // The opposite-setting KD line is added only when that model has a Kd and
                        // extra curves are shown, and it uses the non-active shape to stand apart
                        // from the active line.
                        var oppositeRmaxFitModel = new OppositeRmaxFitSettingCurveViewModel(Model, _expectedRmaxProvider, _fitModelCreator);
                        var kd = oppositeRmaxFitModel.Kd;
                        if (kd.HasValue & showRmaxExpectedAndExtraCurves)
                        {
                            result.Add(new AffinityKDCurveViewModel(oppositeRmaxFitModel.KdTooltip(p), kd.Value, NonActiveCurveShape()) { Color = oppositeRmaxFitModel.Color });
                        }
                    }
                }
            }
            return result;
        }

        public override FittedParameterItem GetGlobalParameter(KinCurveModel curve, TemplateParameterItem templateParameter)
        {
            return FitModel.GetGlobalParameter(curve, templateParameter);
        }

        public override FitsAndResidualCurves CreateFitsAndCurves(bool createResiduals, bool isLogarithmic)
        {
            // Fit curves are built without extrapolation or extra curves, and the residual list is
            // empty whatever createResiduals is.
            return new FitsAndResidualCurves(CreateFitCurves(isLogarithmic, false, false).ToList(), new List<IChartCurve>());
        }
    }
}
