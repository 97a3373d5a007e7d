/*
 * Declares three calibration enums, covering curve type, expression type and trend fit status,
 * each numbered from 0 in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public enum CalibrationCurveTypeDal
    {
        Preceding,
        Average,
        Trends
    }

    public enum CalibrationExpressionTypeDal
    {
        FourParameter,
        LinearRegression
    }

    public enum CalibrationTrendTypeDal
    {
        NoFitPerformed,
        SecondDegreePolynomialFitSuccessful,
        LinearRegressionFitSuccessful,
        CalculationError
    }
}
