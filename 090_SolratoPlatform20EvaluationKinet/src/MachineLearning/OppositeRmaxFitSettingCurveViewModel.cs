/*
 * Draws an extra affinity fit curve whose style depends on whether the model's Rmax parameter is
 * constant: a solid line if it is, a long-dashed line if it is fitted. All the work happens once,
 * in the constructor. It reads the constant flag and sets the shape, then fits a new
 * AffinityScreenConstantRmaxCurveProvider with the negated flag and the expected Rmax, and builds
 * the tooltip. After that, CalculateYValues, Kd and KdTooltip all read from the provider's fitted
 * model rather than from the original model.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;
using JetBrains.Annotations;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public class OppositeRmaxFitSettingCurveViewModel : PropertyChangedNotifier, ICalculatedCurve
    {
        internal static string ConstantRmaxText = "with constant Rmax";
        internal static string FittedRmaxText = "with fitted Rmax";
        private readonly FitModelAffinity _model;
        private readonly IExpectedRmaxProvider _expectedRmaxProvider;
        /// <summary>
        /// Assigned only in CreateCurve during construction. Kd guards it with ?., but
        /// CalculateYValues and KdTooltip use it directly.
        /// </summary>
        private AffinityScreenConstantRmaxCurveProvider _constantRmaxCurveProvider;
        private readonly IMachineLearningFitModelCreator _fitModelCreator;

        public Brush Color => ChartColors.GetBrushFromColor(PresentationConstants.FitColor);

        private string _toolTip;
        public string Tooltip => _toolTip;

        public bool IsSelectable { get; }
        public bool Visible => true;
        public bool AffectsAutoScale => true;

        public ChartCurveShape Shape { get; private set; }
        public CurveDataBounds CurveDataBounds { get; set; }
        /// <summary>
        /// The ?. yields null when the provider is null; otherwise the value comes from the
        /// provider's own fit.
        /// </summary>
        public double? Kd => _constantRmaxCurveProvider?.GetKd();

        /// <summary>
        /// Null when either the provider is missing or it reports no expected Rmax; CreateCurve
        /// then leaves the ratio text out.
        /// </summary>
        private double? ExpectedRmax => _expectedRmaxProvider?.ExpectedRmax;

        public OppositeRmaxFitSettingCurveViewModel(FitModelAffinity model,
            IExpectedRmaxProvider expectedRmaxProvider, IMachineLearningFitModelCreator fitModelCreator)
        {
            _model = model;
            IsSelectable = false;
            _expectedRmaxProvider = expectedRmaxProvider;
            _fitModelCreator = fitModelCreator;
            // Shape, tooltip and the fitted provider exist only after this call, so nothing else
            // may run before it.
            CreateCurve();
        }

        private void CreateCurve()
        {
            // The flag is read from the original model. KdTooltip later reads the same flag from
            // the refitted model instead.
            var isConstantRmaxActive =
                AffinityScreenConstantRmaxCurveProvider.GetRmaxParameter(_model).IsConstant;

            // Example: a constant Rmax in the source model gives ChartCurveShape.Line; a
            // non-constant Rmax gives LargeDistanceDashed.
            Shape = isConstantRmaxActive
                ? ChartCurveShape.Line
                : ChartCurveShape.LargeDistanceDashed;

            _constantRmaxCurveProvider = new AffinityScreenConstantRmaxCurveProvider(_fitModelCreator);

            // The negation of the source model's flag is what gets passed. ExpectedRmax may be
            // null here.
            _constantRmaxCurveProvider.Fit(_model.Series, ExpectedRmax, !isConstantRmaxActive);
            // With an expected Rmax this yields "; " + column name + " = " + ratio; with none it
            // yields an empty string, so the tooltip is just the extra fit text.
            string rmaxDividedByExpectedRmaxText = ExpectedRmax.HasValue
                ? RmaxDividedByExpectedRmaxPreText + _constantRmaxCurveProvider.GetRmaxExpectedRatio(ExpectedRmax)
                : string.Empty;
            var currentExtraFitText =
                FitModelDisplayTexts.GetCurrentExtraFitText(_constantRmaxCurveProvider.FitModel);

            _toolTip = currentExtraFitText + rmaxDividedByExpectedRmaxText;
        }

        internal static string RmaxDividedByExpectedRmaxPreText =>
            "; " + ResultTableColumnDisplayStrings.RmaxDividedByExpectedRmaxName + " = ";

        [NotNull]
        public double[] CalculateYValues([NotNull] double[] xValues)
        {
            return _constantRmaxCurveProvider.CalculateYValues(xValues);
        }

        internal string KdTooltip(TemplateParameterItem parameter)
        {
            // The flag comes from the provider's refitted model, so the suffix describes the curve
            // that is actually drawn rather than the source model.
            var isConstantRmaxActivated = AffinityScreenConstantRmaxCurveProvider
                .GetRmaxParameter(_constantRmaxCurveProvider.FitModel).IsConstant;
            // Because the first argument is always true, the suffix returned here is never empty.
            var suffix = CreateSuffix(true, isConstantRmaxActivated);

            return FitModelDisplayTexts.GetGlobalParameterValueAsString(parameter.Name, suffix, parameter.Format,
                _constantRmaxCurveProvider.FitModel);
        }

        /// <summary>
        /// The result depends on two flags: false first flag gives "", true with non-constant Rmax
        /// gives " (fitted Rmax)", and true with constant Rmax gives " (constant Rmax)".
        /// </summary>
        internal static string CreateSuffix(bool showRmaxExpectedAndExtraCurves, bool isConstantRmaxActivated)
        {
            if (!showRmaxExpectedAndExtraCurves)
                return string.Empty;
            if (!isConstantRmaxActivated)
                return " (fitted Rmax)";
            return " (constant Rmax)";
        }
    }
}
