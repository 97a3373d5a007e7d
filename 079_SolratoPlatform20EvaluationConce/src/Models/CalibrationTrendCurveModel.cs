using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    /// <summary>
    /// Wraps a stored trend curve entity as a calibration curve for one sample point. Both
    /// expression models are built from the entity up front, and the entity's expression type
    /// chooses which one Fit, Calculate and EstimateConcentration use. Fit uses the trend points'
    /// expected concentrations as x and their interpolated measured values as y. Estimation returns
    /// not available until the chosen expression reports a successful fit.
    /// </summary>
    public sealed class CalibrationTrendCurveModel : ICurveCalculator, ICalibrationCurve
    {
        private readonly CalibrationTrendCurveEntity _calibrationTrendCurveEntity;
        private readonly IReadOnlyCollection<TrendPointModel> _trendPoints;
        private readonly FourParameterExpressionModel _fourParameterExpressionModel;
        private readonly LinearRegressionExpressionModel _linearRegressionExpressionModel;

        /// <summary>
        /// Fixed value, not read from the entity; every trend curve reports -2.
        /// </summary>
        public int Number => -2;
        public IEnumerable<short> FlowChannels { get; }
        public IEnumerable<short> ChannelNormalizationFlowChannels { get; }
        public int CumulativeCycleNumber { get; }
        public int FirstCumulativeCycleNumber { get; }
        public IEnumerable<TrendPointModel> TrendPoints => _trendPoints;

        public PointModel SamplePoint { get; }

        private ExpressionModel CurrentExpressionModel
        {
            get
            {
                switch (_calibrationTrendCurveEntity.CalibrationExpressionType)
                {
                    case CalibrationExpressionTypeDal.FourParameter:
                        return _fourParameterExpressionModel;
                    // Any type other than FourParameter falls through to the linear regression
                    // model.
                    default: // LinearRegression
                        return _linearRegressionExpressionModel;
                }
            }
        }

        public CalibrationTrendCurveModel(
            CalibrationTrendCurveEntity calibrationTrendCurveEntity,
            IReadOnlyCollection<TrendPointModel> trendPoints,
            PointModel samplePoint)
        {
            _calibrationTrendCurveEntity = calibrationTrendCurveEntity;
            _trendPoints = trendPoints;
            _fourParameterExpressionModel = new FourParameterExpressionModel(calibrationTrendCurveEntity.FourParameterExpression);
            _linearRegressionExpressionModel = new LinearRegressionExpressionModel(calibrationTrendCurveEntity.LinearRegressionExpression);
            SamplePoint = samplePoint;
            // A trend curve covers a single flow channel, taken from its sample point, and
            // normalization uses that same channel.
            FlowChannels = new[] { SamplePoint.FlowChannel };
            ChannelNormalizationFlowChannels = FlowChannels;
            CumulativeCycleNumber = SamplePoint.CumulativeCycleNumber;
            // With only one sample point, the first and the current cumulative cycle are the same.
            FirstCumulativeCycleNumber = CumulativeCycleNumber;
        }

        public void Fit()
        {
            // The float expected concentrations are widened to double so both arrays have the type
            // Fit takes, with one x and one y per trend point in the same order.
            var xArray = _trendPoints.Select(p => (double)p.ExpectedConcentration).ToArray();
            var yArray = _trendPoints.Select(p => p.InterpolatedMeasuredValue).ToArray();
            CurrentExpressionModel.Fit(xArray, yArray);
        }

        double[] ICurveCalculator.Calculate(ChannelNormalizationMode channelNormalizationMode, double[] xArray)
        {
            // Only positive x values reach the expression, and a NaN is placed back at each
            // non-positive position; for x = [-1, 2, 0, 5] the expression sees [2, 5] and the
            // result is [NaN, y(2), NaN, y(5)].
            var yArrayForPositiveX = CurrentExpressionModel
                .Calculate(xArray.Where(x => x > 0).ToArray());
            var index = 0;
            // The shared index walks the positive results in order, which relies on the expression
            // returning one y per x in input order and on this Select running only once.
            return xArray
                .Select(x => x <= 0 ? double.NaN : yArrayForPositiveX[index++])
                .ToArray();
        }

        public ConcentrationValueModel EstimateConcentration(
            ChannelNormalizationMode channelNormalizationMode,
            double? y,
            bool allowExtrapolation)
        {
            var expressionModel = CurrentExpressionModel;
            // A missing y or any fit message other than FitSuccessful gives not available without
            // calling the estimator.
            if (!y.HasValue || expressionModel.Message != ExpressionMessage.FitSuccessful)
                return ConcentrationValueModel.CreateNotAvailable();

            return ConcentrationEstimator.EstimateConcentration(
                expressionModel,
                y.Value,
                allowExtrapolation);
        }

        /// <summary>
        /// Adds this model's own entity object, not a copy, so the collection and this model share
        /// it.
        /// </summary>
        public void AddTo(ICollection<CalibrationTrendCurveEntity> curves)
        {
            curves.Add(_calibrationTrendCurveEntity);
        }

        /// <summary>
        /// Builds a new entity with no trend points, default settings for both expressions, and the
        /// given type mapped by name onto the DAL enum.
        /// </summary>
        public static CalibrationTrendCurveEntity CreateDefaultEntity(string curveKey, CalibrationExpressionType calibrationExpressionType)
        {
            return new CalibrationTrendCurveEntity
            {
                CurveKey = curveKey,
                TrendPoints = new List<TrendPointEntity>(),
                CalibrationExpressionType = calibrationExpressionType.MapByName<CalibrationExpressionTypeDal>(),
                LinearRegressionExpression = LinearRegressionExpressionModel.CreateDefaultEntity(),
                FourParameterExpression = FourParameterExpressionModel.CreateDefaultEntity()
            };
        }

    }
}
