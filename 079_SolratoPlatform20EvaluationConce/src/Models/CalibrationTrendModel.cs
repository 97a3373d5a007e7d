/*
 * Fits a calibration trend over cumulative cycle number and evaluates it. The fit state lives
 * inside a CalibrationTrendEntity, which CreateDefaultEntity builds empty and AddTo hands back to
 * a collection. The constructor wraps the entity's polynomial and linear-regression parts and
 * takes the shared expected concentration and unit from the supplied points. Fit reads the
 * included points, drops those without a measured value, tries the second-degree polynomial and
 * falls back to linear regression, then records the outcome in CalibrationTrendType. Calculate
 * must follow a successful Fit, because it dispatches on that recorded type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class CalibrationTrendModel : ICurveCalculator
    {
        private readonly CalibrationTrendEntity _calibrationTrendEntity;

        private readonly SecondDegreePolynomialModel _secondDegreePolynomial;
        private readonly LinearRegressionExpressionModel _linearRegressionExpression;

        public int Number
        {
            get { return _calibrationTrendEntity.Number; }
        }

        public IReadOnlyCollection<PointModel> IncludedAndExcludedCalibrationPoints { get; }

        public IReadOnlyCollection<PointModel> IncludedCalibrationPoints
        {
            // Rebuilt from the Included flags on each read, so changing a point's inclusion
            // affects the next Fit and the cycle range without rebuilding the model.
            get { return IncludedAndExcludedCalibrationPoints.Where(p => p.Included).ToList(); }
        }

        public float ExpectedConcentration { get; }

        public ConcentrationUnitDataModelType ConcentrationUnit { get; }

        public int MinCumulativeCycleNumber
        {
            // Enumerable.Min and Max throw InvalidOperationException when no point is included.
            get { return IncludedCalibrationPoints.Min(p => p.CumulativeCycleNumber); }
        }

        public int MaxCumulativeCycleNumber
        {
            get { return IncludedCalibrationPoints.Max(p => p.CumulativeCycleNumber); }
        }

        public bool IsFitSuccessful
        {
            get
            {
                // Only these two outcomes leave Calculate usable; NoFitPerformed and
                // CalculationError do not.
                return CalibrationTrendType == CalibrationTrendType.SecondDegreePolynomialFitSuccessful ||
                    CalibrationTrendType == CalibrationTrendType.LinearRegressionFitSuccessful;
            }
        }

        public CalibrationTrendType CalibrationTrendType
        {
            // The type is kept in the entity and converted by enum name in both directions, so the
            // setter used by Fit writes straight into the entity that AddTo passes on.
            get { return EnumConverter.MapByName<CalibrationTrendType>(_calibrationTrendEntity.CalibrationTrendType); }
            set
            {
                _calibrationTrendEntity.CalibrationTrendType = EnumConverter.MapByName<CalibrationTrendTypeDal>(value);
            }
        }

        public CalibrationTrendModel(CalibrationTrendEntity calibrationTrendEntity, IReadOnlyCollection<PointModel> includedAndExcludedCalibrationPoints)
        {
            _calibrationTrendEntity = calibrationTrendEntity;
            IncludedAndExcludedCalibrationPoints = includedAndExcludedCalibrationPoints;

            _secondDegreePolynomial = new SecondDegreePolynomialModel(calibrationTrendEntity.SecondDegreePolynomial);
            _linearRegressionExpression = new LinearRegressionExpressionModel(calibrationTrendEntity.LinearRegressionExpression);

            // Distinct then Single requires every point to carry the same value, with a missing
            // concentration counted as 0; an empty collection or two different values, for example
            // 2.0 and 4.0, make Single throw.
            ExpectedConcentration =
                includedAndExcludedCalibrationPoints.Select(p => p.ExpectedConcentration.GetValueOrDefault()).Distinct().Single();

            // The same rule holds for the unit: all points must share one.
            ConcentrationUnit =
                includedAndExcludedCalibrationPoints.Select(p => p.ConcentrationUnit).Distinct().Single();
        }

        public void Fit()
        {
            var xArray = IncludedCalibrationPoints.Select(p => p.CumulativeCycleNumber).ToArray();
            var yArray = IncludedCalibrationPoints.Select(p => p.GetMeasuredValue(ChannelNormalizationMode.Before)).ToArray();

            // Keeps the positions whose measured value exists, so x and y stay paired: x [1, 2, 3]
            // with y [5, null, 7] gives indices [0, 2] and fits x [1, 3] against y [5, 7].
            var indices = Enumerable.Range(0, xArray.Length).Where(i => yArray[i].HasValue).ToArray();

            var xArrayNonNull = indices.Select(i => (double)xArray[i]).ToArray();
            var yArrayNonNull = indices.Select(i => yArray[i].GetValueOrDefault()).ToArray();

            Fit(xArrayNonNull, yArrayNonNull);
        }

        private void Fit(double[] xArray, double[] yArray)
        {
            _secondDegreePolynomial.Fit(xArray, yArray);

            // The polynomial is tried first, and only its ThreeUniqueValuesRequired message leads
            // to the linear fit on the same arrays; any message not listed here throws.
            switch (_secondDegreePolynomial.Message)
            {
                case ExpressionMessage.FitSuccessful:
                    CalibrationTrendType = CalibrationTrendType.SecondDegreePolynomialFitSuccessful;
                    break;
                case ExpressionMessage.ThreeUniqueValuesRequired:
                    _linearRegressionExpression.Fit(xArray, yArray);
                    if (_linearRegressionExpression.Message == ExpressionMessage.FitSuccessful)
                    {
                        CalibrationTrendType = CalibrationTrendType.LinearRegressionFitSuccessful;
                    }
                    else
                    {
                        CalibrationTrendType = CalibrationTrendType.CalculationError;
                    }
                    break;
                case ExpressionMessage.CalculationError:
                    CalibrationTrendType = CalibrationTrendType.CalculationError;
                    break;
                default:
                    throw new InvalidOperationException("Invalid expression message.");
            }
        }

        public double[] Calculate(ChannelNormalizationMode channelNormalizationMode, double[] xArray)
        {
            // Only the Before mode is accepted, matching the Before values that Fit uses.
            if (channelNormalizationMode == ChannelNormalizationMode.After)
            {
                throw new InvalidOperationException("Calibration trends cannot be combined with channel normalization.");
            }

            // NoFitPerformed and CalculationError fall to the default branch and throw.
            switch (CalibrationTrendType)
            {
                case CalibrationTrendType.SecondDegreePolynomialFitSuccessful:
                    return _secondDegreePolynomial.Calculate(xArray);
                case CalibrationTrendType.LinearRegressionFitSuccessful:
                    return _linearRegressionExpression.Calculate(xArray);
                default:
                    throw new InvalidOperationException("No valid fit is available.");
            }
        }

        public void AddTo(ICollection<CalibrationTrendEntity> calibrationTrends)
        {
            calibrationTrends.Add(_calibrationTrendEntity);
        }

        public static CalibrationTrendEntity CreateDefaultEntity(int number)
        {
            // New trends start as NoFitPerformed with empty curve keys, so Calculate throws until
            // Fit has succeeded.
            return new CalibrationTrendEntity
            {
                Number = number,
                CurveKeys = new List<string>(),
                SecondDegreePolynomial = SecondDegreePolynomialModel.CreateDefaultEntity(),
                LinearRegressionExpression = LinearRegressionExpressionModel.CreateDefaultEntity(),
                CalibrationTrendType = CalibrationTrendTypeDal.NoFitPerformed
            };
        }
    }
}
