/*
 * Trend fit outcomes numbered from 0; NoFitPerformed is the default and CalculationError is last
 * at 3.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    public enum CalibrationTrendTypeDal
    {
        NoFitPerformed,
        SecondDegreePolynomialFitSuccessful,
        LinearRegressionFitSuccessful,
        CalculationError
    }
}
