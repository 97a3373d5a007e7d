/*
 * Enums for concentration settings: which calibration curve is used, its fitting expression and
 * trend result, result table columns, serial or parallel grouping, the qualifier of a
 * concentration value, and which measured quantity feeds the calculation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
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

    public enum ConcentrationColumnTypeDal
    {
        CalibrationCurve,
        CalculatedConcentration,
        MeasuredConcentration,
        MeasuredResponse,
        AverageCalculatedConcentration,
        CV,
        ComparedToExpected,
        NormalizationFactor,
        NormalizationRun,
        NormalizationCycle,
        AverageComparedToExpected
    }

    public enum ConcentrationGroupingModeDal
    {
        Serial,
        Parallel
    }

    /// <summary>
    /// NotAvailable is 0, so an unset qualifier means no value rather than EqualTo.
    /// </summary>
    public enum ConcentrationValueTypeDal
    {
        NotAvailable,
        EqualTo,
        GreaterThan,
        LessThan
    }

    public enum MeasuredValueTypeDal
    {
        RelativeResponse,
        Slope
    }
}
