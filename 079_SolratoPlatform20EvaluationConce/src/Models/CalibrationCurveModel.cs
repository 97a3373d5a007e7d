/*
 * Wraps a stored calibration curve entity together with four expression models: four-parameter and
 * linear regression, each before and after channel normalization. Which of the four is used
 * depends on the entity's expression type and the requested normalization mode. The constructor
 * derives sorted distinct cycle numbers and flow channels from the supplied points, and a single
 * solution when all points agree on one. Fit fits both modes from the included points that have
 * both an expected concentration and a measured value. The fit status, parameter values, curve
 * evaluation and concentration estimation then all read the model chosen by that same selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public sealed class CalibrationCurveModel : ICurveCalculator, ICalibrationCurve
    {
        private readonly CalibrationCurveEntity _calibrationCurveEntity;

        /// <summary>
        /// One model per combination of expression type and normalization mode; only the pair that
        /// matches CalibrationExpressionType is ever selected.
        /// </summary>
        private readonly FourParameterExpressionModel _fourParameterExpressionBeforeNormalizationModel;
        private readonly FourParameterExpressionModel _fourParameterExpressionAfterNormalizationModel;
        private readonly LinearRegressionExpressionModel _linearRegressionExpressionBeforeNormalizationModel;
        private readonly LinearRegressionExpressionModel _linearRegressionExpressionAfterNormalizationModel;

        public int Number => _calibrationCurveEntity.Number;

        /// <summary>
        /// Filters on Included and builds a new list on every read, so the value reflects the
        /// points' current Included flags.
        /// </summary>
        public IReadOnlyCollection<PointModel> IncludedCalibrationPoints => IncludedAndExcludedCalibrationPoints.Where(p => p.Included).ToList();

        public IReadOnlyCollection<PointModel> IncludedAndExcludedCalibrationPoints { get; }

        public IReadOnlyCollection<PointModel> CalibrationWithoutExpectedConcentrationPoints { get; }

        public IEnumerable<int> CumulativeCycleNumbers { get; }
        public int FirstCumulativeCycleNumber { get; }
        public IEnumerable<short> FlowChannels { get; }
        public IEnumerable<short> ChannelNormalizationFlowChannels { get; }

        /// <summary>
        /// Mapped by name from the entity on every read, so the model selection follows the
        /// entity's current value.
        /// </summary>
        public CalibrationExpressionType CalibrationExpressionType => EnumConverter.MapByName<CalibrationExpressionType>(_calibrationCurveEntity.CalibrationExpressionType);

        public string Solution { get; }

        /// <summary>
        /// Any mode other than Before selects an After model.
        /// </summary>
        private ExpressionModel GetCurrentExpressionModel(ChannelNormalizationMode channelNormalizationMode)
        {
            if (channelNormalizationMode == ChannelNormalizationMode.Before)
            {
                return CalibrationExpressionType == CalibrationExpressionType.FourParameter ? _fourParameterExpressionBeforeNormalizationModel : _linearRegressionExpressionBeforeNormalizationModel;
            }
            return CalibrationExpressionType == CalibrationExpressionType.FourParameter ? _fourParameterExpressionAfterNormalizationModel : _linearRegressionExpressionAfterNormalizationModel;
        }

        public CalibrationCurveModel(CalibrationCurveEntity calibrationCurveEntity, IReadOnlyCollection<PointModel> includedAndExcludedCalibrationPoints, IReadOnlyCollection<PointModel> calibrationWithoutExpectedConcentrationPoints)
        {
            _calibrationCurveEntity = calibrationCurveEntity;
            IncludedAndExcludedCalibrationPoints = includedAndExcludedCalibrationPoints;
            CalibrationWithoutExpectedConcentrationPoints = calibrationWithoutExpectedConcentrationPoints;
            _fourParameterExpressionBeforeNormalizationModel = new FourParameterExpressionModel(_calibrationCurveEntity.FourParameterExpressionBeforeNormalization);
            _fourParameterExpressionAfterNormalizationModel = new FourParameterExpressionModel(_calibrationCurveEntity.FourParameterExpressionAfterNormalization);
            _linearRegressionExpressionBeforeNormalizationModel = new LinearRegressionExpressionModel(_calibrationCurveEntity.LinearRegressionExpressionBeforeNormalization);
            _linearRegressionExpressionAfterNormalizationModel = new LinearRegressionExpressionModel(_calibrationCurveEntity.LinearRegressionExpressionAfterNormalization);

            // Sorted ascending, so FirstCumulativeCycleNumber below is the smallest cycle number.
            CumulativeCycleNumbers = includedAndExcludedCalibrationPoints
                                     .Select(p => p.CumulativeCycleNumber)
                                     .Distinct()
                                     .OrderBy(c => c).ToList();
            // First throws InvalidOperationException when includedAndExcludedCalibrationPoints is
            // empty, so the constructor needs at least one point.
            FirstCumulativeCycleNumber = CumulativeCycleNumbers.First();
            FlowChannels = GetDistinctFlowChannels(includedAndExcludedCalibrationPoints);
            // Also takes in points without an expected concentration. For example, included points
            // on channels 1 and 2 plus such a point on channel 3 give FlowChannels {1,2} but
            // ChannelNormalizationFlowChannels {1,2,3}.
            IEnumerable<PointModel> allPoints = includedAndExcludedCalibrationPoints.Concat(calibrationWithoutExpectedConcentrationPoints);
            ChannelNormalizationFlowChannels = GetDistinctFlowChannels(allPoints);

            // Solution is set only when every point carries the same value: "A","A" gives "A",
            // while "A","B" gives null.
            string[] solutions = includedAndExcludedCalibrationPoints.Select(p => p.Solution).Distinct().ToArray();
            Solution = solutions.Length == 1 ? solutions[0] : null;
        }

        private static IEnumerable<short> GetDistinctFlowChannels(IEnumerable<PointModel> points)
        {
            return points
                .Select(p => p.FlowChannel)
                .Distinct()
                .OrderBy(c => c).ToList();
        }

        /// <summary>
        /// Fits the Before models first, then the After models, each from its own measured values.
        /// </summary>
        public void Fit()
        {
            Fit(ChannelNormalizationMode.Before);
            Fit(ChannelNormalizationMode.After);
        }

        /// <summary>
        /// True only when the selected model's message equals FitSuccessful, so it is false before
        /// Fit has run or after a failed fit.
        /// </summary>
        public bool IsFitSuccessful(ChannelNormalizationMode channelNormalizationMode)
        {
            return GetCurrentExpressionModel(channelNormalizationMode).Message == ExpressionMessage.FitSuccessful;
        }

        /// <summary>
        /// Uses the same selection rule as GetCurrentExpressionModel, but calls the typed
        /// constructor overload for the four-parameter or the linear regression model.
        /// </summary>
        public CalibrationCurveParameterValues GetParameterValues(ChannelNormalizationMode channelNormalizationMode)
        {
            return CalibrationExpressionType == CalibrationExpressionType.FourParameter 
                ? new CalibrationCurveParameterValues(channelNormalizationMode == ChannelNormalizationMode.Before ? _fourParameterExpressionBeforeNormalizationModel : _fourParameterExpressionAfterNormalizationModel)
                : new CalibrationCurveParameterValues(channelNormalizationMode == ChannelNormalizationMode.Before ? _linearRegressionExpressionBeforeNormalizationModel : _linearRegressionExpressionAfterNormalizationModel);
        }

        private void Fit(ChannelNormalizationMode channelNormalizationMode)
        {
            // The x and y arrays are built from the same included list, so entries at the same
            // index belong to the same point.
            float?[] xArray = IncludedCalibrationPoints.Select(p => p.ExpectedConcentration).ToArray();
            double?[] yArray = IncludedCalibrationPoints.Select(p => p.GetMeasuredValue(channelNormalizationMode)).ToArray();

            // Drops any pair with a missing value. For example, x {1,null,3} and y {0.5,0.7,null}
            // keep only index 0, giving xValues {1} and yValues {0.5}.
            int[] filteredIndices = Enumerable.Range(0, xArray.Length).Where(i => xArray[i].HasValue && yArray[i].HasValue).ToArray();
            double[] xValues = filteredIndices.Select(i => (double)xArray[i].GetValueOrDefault()).ToArray();
            double[] yValues = filteredIndices.Select(i => yArray[i].GetValueOrDefault()).ToArray();

            GetCurrentExpressionModel(channelNormalizationMode).Fit(xValues, yValues);
        }

        public void AddTo(ICollection<CalibrationCurveEntity> calibrationGroups)
        {
            calibrationGroups.Add(_calibrationCurveEntity);
        }

        /// <summary>
        /// Evaluates the curve only for positive x and returns NaN elsewhere. For example, x
        /// {-1,2,0,5} sends {2,5} to the model and returns {NaN,f(2),NaN,f(5)}.
        /// </summary>
        double[] ICurveCalculator.Calculate(ChannelNormalizationMode channelNormalizationMode, double[] xArray)
        {
            double[] yArrayForPositiveX = GetCurrentExpressionModel(channelNormalizationMode).Calculate(xArray.Where(x => x > 0).ToArray());
            int index = 0;
            // The captured index advances only on positive x, which keeps the results aligned
            // because ToArray enumerates in order and the model returns one y per input.
            return xArray.Select(x => x > 0 ? yArrayForPositiveX[index++] : double.NaN).ToArray();
        }

        /// <summary>
        /// Returns a not-available value when y is missing or the selected model's fit did not
        /// succeed; otherwise ConcentrationEstimator does the estimate.
        /// </summary>
        public ConcentrationValueModel EstimateConcentration(ChannelNormalizationMode channelNormalizationMode, double? y, bool allowExtrapolation)
        {
            ExpressionModel expressionModel = GetCurrentExpressionModel(channelNormalizationMode);
            if (!y.HasValue || expressionModel.Message != ExpressionMessage.FitSuccessful)
            {
                return ConcentrationValueModel.CreateNotAvailable();
            }
            return ConcentrationEstimator.EstimateConcentration(expressionModel, y.Value, allowExtrapolation);
        }

        /// <summary>
        /// Builds an entity with number 0, empty point lists and default entities for all four
        /// expressions, so a model can be constructed for any expression type.
        /// </summary>
        public static CalibrationCurveEntity CreateDefaultEntity(CalibrationExpressionType calibrationExpressionType)
        {
            return new CalibrationCurveEntity
                   {
                       Number = 0,
                       CalibrationPoints = new List<PointEntity>(),
                       CalibrationWithoutExpectedConcentrationPoints = new List<PointEntity>(),
                       FourParameterExpressionBeforeNormalization = FourParameterExpressionModel.CreateDefaultEntity(),
                       FourParameterExpressionAfterNormalization = FourParameterExpressionModel.CreateDefaultEntity(),
                       LinearRegressionExpressionBeforeNormalization = LinearRegressionExpressionModel.CreateDefaultEntity(),
                       LinearRegressionExpressionAfterNormalization = LinearRegressionExpressionModel.CreateDefaultEntity(),
                       CalibrationExpressionType = EnumConverter.MapByName<CalibrationExpressionTypeDal>(calibrationExpressionType)
                   };
        }
    }
}
